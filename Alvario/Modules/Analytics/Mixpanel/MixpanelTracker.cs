/*
 * Builds Mixpanel track requests. Properties are copied, given the token and, when SetEventTime is
 * on, a time field, then wrapped with the event name as JSON. The JSON is Base64-encoded,
 * URL-encoded and sent as a data= form field through the inherited HTTP transport. A call counts
 * as successful only when the response is exactly "1". The AnalyticsEvent and generic Track
 * overloads funnel into the dictionary version, and Engage builds a profile update with $set and
 * $add sections the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using Alvario.Common.Helper;
using Alvario.Modules.Analytics.Events;

namespace Alvario.Modules.Analytics.Mixpanel
{
    public class MixpanelTracker : MixpanelClientBase, IEventTracker
    {
        private readonly TrackerOptions _options;
        private bool _isFirst;

        public MixpanelTracker(string token, IAnalyticsHttp http = null, TrackerOptions options = null)
            : base(token, http)
        {
            _options = options ?? new TrackerOptions();
            _isFirst = true;
        }

        /// <summary>
        /// Copies the properties so the caller's dictionary is never modified; null properties
        /// throw from the Dictionary constructor.
        /// </summary>
        public bool Track(string @event, IDictionary<string, object> properties, out object sendData)
        {
            var jsonProps = new Dictionary<string, object>(properties);

            if (_isFirst)
            {
                _isFirst = false;

                var ipAddress = string.Empty;
                if (properties.ContainsKey("ip_address"))
                {
                    ipAddress = (string) properties["ip_address"];
                }

                var ipResolver = new Dictionary<string, object>
                {
                    {"ip", ipAddress}
                };
            }
            
            // Overwrites any caller-supplied "token" key.
            jsonProps["token"] = token;

            if (_options.SetEventTime)
            {
                // Reuses the first existing key equal to "time" in any case, otherwise the current
                // epoch. Example: {"Time": 100} gains "time" = 100 and keeps "Time". "event_time"
                // is removed from the copy.
                jsonProps["time"] = jsonProps.Where(x => x.Key.ToLower() == "time").Select(x => x.Value).FirstOrDefault() ??
                                    UnixTimestampConverter.ToEpochTime(DateTime.UtcNow);

                jsonProps.Remove("event_time");
            }


            var json = new JavaScriptSerializer().Serialize(new Dictionary<string, object>
            {
                {"event", @event},
                {"properties", jsonProps}
            });



            var data = json;
            // Base64 comes before URL encoding because Base64 output can contain '+', '/' and '=',
            // which are not safe in a form field.
            data = HttpUtility.UrlEncode(AnalyticsExtension.Base64Encode(data));

            var body = "data=" + data;

            // In test mode "&test=1" is appended after the data field.
            if (_options.Test)
            {
                body += "&test=1";
            }

            // Both methods target the same track URL; with GET, the body becomes the query string.
            var response = _options.UseGet ? http.Get(MixpanelResources.Track(_options.ProxyUrl), body) : http.Post(MixpanelResources.Track(_options.ProxyUrl), body);

            // Returns the JSON before encoding, which the controller writes to its log.
            sendData = json;

            return response == "1";
        }

        public bool Track(AnalyticsEvent @event, out object sendData)
        {
            return Track(@event.Event, @event.Properties, out sendData);
        }

        public bool Track<T>(T @event, out object sendData)
        {
            return Track(@event.ToAnalyticsEvent(_options.LiteralSerialization), out sendData);
        }

        /// <summary>
        /// Reverses the body encoding. The first 5 characters are dropped because they are the
        /// "data=" prefix, then the rest is URL-decoded, Base64-decoded and read as UTF-8, turning
        /// a track body back into its JSON.
        /// </summary>
        public string FromBase64String(string value)
        {
            value = value.Substring(5);
            var buff = Convert.FromBase64String(HttpUtility.UrlDecode(value));
            return Encoding.UTF8.GetString(buff);
        }

        /// <summary>
        /// Only the sections that are not null are added, so a call with neither sends just the
        /// token and distinct id.
        /// </summary>
        private bool Engage(string distinctId, IDictionary<string, object> setProperties = null, IDictionary<string, object> incrementProperties = null)
        {
            var dict = new Dictionary<string, object>
            {
                {"$token", token},
                {"$distinct_id", distinctId}
            };

            if (setProperties != null)
            {
                dict.Add("$set", setProperties);
            }

            if (incrementProperties != null)
            {
                dict.Add("$add", incrementProperties);
            }

            var json = new JavaScriptSerializer().Serialize(dict);

            var data = json;

            data = HttpUtility.UrlEncode(AnalyticsExtension.Base64Encode(data));

            var body = "data=" + data;

            var response = _options.UseGet ? http.Get(MixpanelResources.Engage(_options.ProxyUrl), body) : http.Post(MixpanelResources.Engage(_options.ProxyUrl), body);
            return response == "1";
        }
    }
}
