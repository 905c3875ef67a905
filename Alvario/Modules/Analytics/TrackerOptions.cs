/*
 * Adds Mixpanel-specific switches to the shared client options and builds the track and engage
 * endpoint URLs, using a proxy base when one is set.
 */
using Alvario.Common.GoogleAnalytics;

namespace Alvario.Modules.Analytics
{
    public class TrackerOptions : AnalyticsClientOptions
    {
        /// <summary>
        /// On by default, so every tracked event carries a time.
        /// </summary>
        public bool SetEventTime = true;

        public bool Test { get; set; }
    }

    public static class MixpanelResources
    {
        public static string MixpanelUrl
        {
            get
            {
                return "http://api.mixpanel.com";
            }
        }

        /// <summary>
        /// A null proxy falls back to the default Mixpanel host; a proxy base P yields P +
        /// "/track/".
        /// </summary>
        public static string Track(string proxy = null)
        {
            proxy = proxy ?? MixpanelUrl;
            return proxy + "/track/";
        }

        public static string Engage(string proxy = null)
        {
            proxy = proxy ?? MixpanelUrl;
            return proxy + "/engage/";
        }
    }
}
