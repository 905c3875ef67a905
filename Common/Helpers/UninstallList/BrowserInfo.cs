namespace Common.Helpers.UninstallList
{
    /// <summary>
    /// Holds what the constructor fixes for one browser: its kind and the display name used to
    /// match it among installed programs; location, version and presence stay empty until set by
    /// the caller.
    /// </summary>
    public class BrowserInfo
    {
        /// <summary>
        /// Creates an instance of the browser info object based on the browser you want
        /// information on. Supported browsers are: Firefox, Chrome, Opera, Safari, IE and MSEdge.
        /// </summary>
        /// <param name="browser">Browser name</param>
        public BrowserInfo(BrowserName browser)
        {
            BrowserName = browser;

            switch (browser)
            {
                case BrowserName.Firefox:
                    AppName = "Mozilla Firefox";
                    break;

                case BrowserName.Chrome:
                    AppName = "Google Chrome";
                    break;

                case BrowserName.Opera:
                    AppName = "Opera Stable";
                    break;

                // Shares the "Opera Stable" name with Opera, so both kinds match the same
                // installed-program entry.
                case BrowserName.OperaDeveloper:
                    AppName = "Opera Stable";
                    break;

                case BrowserName.Safari:
                    AppName = "Safari";
                    break;

                // No display name is set for these two, so AppName stays null and callers must not
                // rely on it.
                case BrowserName.InternetExplorer:
                case BrowserName.MicrosoftEdge:
                    break;

                // Any other enum value, including a cast integer, is rejected here.
                default:
                    throw new System.ArgumentOutOfRangeException("browser", browser,
                                                                 null);
            }
        }

        /// <summary>
        /// The name of the browser.
        /// This is a string value which can be used to identify the browser.
        /// </summary>
        public string AppName { get; }
        public BrowserName BrowserName { get; set; }
        public string InstallLocation { get; set; }
        public bool IsInstalled { get; set; }
        public string Version { get; set; }
    }
}
