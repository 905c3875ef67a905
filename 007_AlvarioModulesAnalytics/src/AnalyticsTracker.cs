namespace Alvario.Common.GoogleAnalytics
{
    /// <summary>
    /// The tracker every screen sends its analytics through. Minimal form: the settings set
    /// whether the user shares system information.
    /// </summary>
    public class AnalyticsTracker
    {
        private static readonly AnalyticsTracker current = new AnalyticsTracker();

        public static AnalyticsTracker Current
        {
            get { return current; }
        }

        public bool PrivacyShareSystemInfo { get; set; }
    }
}
