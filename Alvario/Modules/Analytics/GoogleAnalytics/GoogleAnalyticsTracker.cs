/*
 * Turns an event's fields plus the tracking code into a form body and sends it through the
 * injected IAnalyticsHttp, by GET or POST as the options choose; a reply of "1" counts as taken.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using Alvario.Common.GoogleAnalytics;
using Alvario.Modules.Analytics.Events;
using Alvario.Modules.Analytics.Mixpanel;

namespace Alvario.Modules.Analytics.GoogleAnalytics
{
    /// <summary>
    /// Sends hits to the Measurement Protocol collect endpoint as form data, with the tracking
    /// code as "tid".
    /// </summary>
    public class GoogleAnalyticsTracker : MixpanelClientBase, IEventTracker
    {
        private readonly AnalyticsClientOptions _options;

        public GoogleAnalyticsTracker(string trackingId, IAnalyticsHttp http = null, AnalyticsClientOptions options = null)
            : base(trackingId, http)
        {
            _options = options ?? new AnalyticsClientOptions();
        }

        /// <summary>
        /// sendData receives the form body.
        /// </summary>
        public bool Track(AnalyticsEvent @event, out object sendData)
        {
            // A copy, so setting tid leaves the caller's event unchanged; a tid among the event's
            // fields is overwritten.
            var fields = new Dictionary<string, object>(@event.Properties);
            fields["tid"] = token;

            // Values are formatted with the invariant culture, so 1.5 stays "1.5"; only values are
            // URL-encoded, and a null value becomes empty.
            var body = string.Join("&", fields.Select(x =>
                x.Key + "=" + HttpUtility.UrlEncode(Convert.ToString(x.Value, CultureInfo.InvariantCulture))).ToArray());
            // With no proxy set, the hit goes to the public host.
            var url = (_options.ProxyUrl ?? "http://www.google-analytics.com") + "/collect";

            sendData = body;
            return (_options.UseGet ? http.Get(url, body) : http.Post(url, body)) == "1";
        }
    }
}
