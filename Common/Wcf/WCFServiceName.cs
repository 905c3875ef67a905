namespace Common.Wcf
{
    /// <summary>
    /// The services a running copy of the program hosts for the others.
    /// </summary>
    public enum WCFServiceName
    {
        SingleInstance
    }
}
