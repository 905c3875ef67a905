namespace CleanMyPC.Windows
{
    /// <summary>
    /// The panel the limitation window shows: the purchase offer or the trial's like-us offer.
    /// </summary>
    public enum LimitationTypes
    {
        OnlyPurchased,
        OnlyTrial
    }
}
