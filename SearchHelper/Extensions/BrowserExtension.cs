using Common.Helpers.UninstallList;

namespace SearchHelper.Extensions
{
    /// <summary>
    /// One extension installed in a browser profile.
    /// </summary>
    public class BrowserExtension
    {
        public BrowserName Browser { get; set; }

        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The extension's folder (Chromium browsers) or package file (Firefox) in the profile.
        /// </summary>
        public string Path { get; set; }
    }
}
