namespace CleanMyPC
{
    /// <summary>
    /// What a screen's list is doing.
    /// </summary>
    public enum CleanMyPCItemsControlState
    {
        Normal,
        Scanning,
        Cleaning
    }
}
