using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using Alvario.Common.GoogleAnalytics;
using Alvario.Modules.Analytics.Events;
using Alvario.Modules.Analytics.Mixpanel;

namespace Alvario.Modules.Analytics.DataHub
{
    /// <summary>
    /// Sends events to the DataHub collector, keyed with the Google Analytics code ("tid"): the
    /// JSON {event, properties} as base64 in a "data" form field, like Mixpanel.
    /// </summary>
    public class DataHubTracker : MixpanelClientBase, IEventTracker
    {
        private readonly AnalyticsClientOptions _options;

        public DataHubTracker(string trackingId, IAnalyticsHttp http = null, AnalyticsClientOptions options = null)
            : base(trackingId, http)
        {
            _options = options ?? new AnalyticsClientOptions();
        }

        /// <summary>
        /// sendData receives the JSON before encoding.
        /// </summary>
        public bool Track(AnalyticsEvent @event, out object sendData)
        {
            var properties = new Dictionary<string, object>(@event.Properties);
            properties["tid"] = token;

            var json = new JavaScriptSerializer().Serialize(new Dictionary<string, object>
            {
                {"event", @event.Event},
                {"properties", properties}
            });

            sendData = json;
            return http.Post(_options.ProxyUrl + "/datahub/", "data=" + HttpUtility.UrlEncode(AnalyticsExtension.Base64Encode(json))) == "1";
        }
    }
}
