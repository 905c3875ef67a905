using System.Configuration;

namespace Alvario.Common.GoogleAnalytics
{
    /// <summary>
    /// How a tracker sends. ProxyUrl replaces the service's own address: it starts as the
    /// "AnalyticsUrl" application setting, or this machine's stand-in endpoint when none is set,
    /// so nothing goes to the services' own addresses unless the setting names them.
    /// </summary>
    public class AnalyticsClientOptions
    {
        private static string _defaultProxyUrl = ConfigurationManager.AppSettings["AnalyticsUrl"] ?? "http://127.0.0.1:8127";

        public AnalyticsClientOptions()
        {
            ProxyUrl = DefaultProxyUrl;
        }

        public static string DefaultProxyUrl
        {
            get { return _defaultProxyUrl; }
            set { _defaultProxyUrl = value; }
        }

        public string ProxyUrl { get; set; }

        /// <summary>
        /// Sends the body as the query of a GET instead of a POST.
        /// </summary>
        public bool UseGet { get; set; }

        /// <summary>
        /// Keeps type and property names as written when an object becomes an event.
        /// </summary>
        public bool LiteralSerialization { get; set; }
    }
}
