namespace CleanMyPC
{
    /// <summary>
    /// Where a tool page (or the My Computer slider) is in its scan/clean cycle.
    /// </summary>
    public enum CleanMyPCItemsControlState
    {
        Normal,
        Scanning,
        ScanningPaused,
        ScanningComplete,
        Cleaning,
        CleaningPaused,
        CleaningComplete
    }
}
