namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// The part of the My Computer screen its view shows: the welcome, a scan or clean in
    /// progress, a finished scan or clean, or the found items (ShowDetailsView, for which the
    /// special offer's banners are hidden).
    /// </summary>
    public enum MyComputerModuleView
    {
        ShowDetailsView,
        WelcomeView,
        ProgressScanView,
        ScanCompletedView,
        ProgressCleanView,
        CleanCompletedView
    }
}
