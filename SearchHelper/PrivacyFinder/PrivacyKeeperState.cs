namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// The stages of the privacy guard screen.
    /// </summary>
    public enum PrivacyKeeperState
    {
        Scanning,
        ScanCompleted,
        Cleaning
    }
}
