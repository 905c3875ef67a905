namespace Common.Helpers.UninstallList
{
    /// <summary>
    /// The browsers BrowserInfo knows.
    /// </summary>
    public enum BrowserName
    {
        Firefox,
        Chrome,
        Opera,
        OperaDeveloper,
        Safari,
        InternetExplorer,
        MicrosoftEdge
    }
}
