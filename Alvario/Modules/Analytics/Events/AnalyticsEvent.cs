using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Alvario.Modules.Analytics.Events
{
    /// <summary>
    /// One event as a tracker sends it: its name and the fields that go with it.
    /// </summary>
    public class AnalyticsEvent
    {
        public AnalyticsEvent(string @event, IDictionary<string, object> properties)
        {
            Event = @event;
            Properties = properties;
        }

        public string Event { get; private set; }

        public IDictionary<string, object> Properties { get; private set; }
    }

    public static class AnalyticsExtension
    {
        /// <summary>
        /// Base64 of the text's UTF-8 bytes.
        /// </summary>
        public static string Base64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// An object as an event: its type name is the event, its public properties the fields.
        /// Unless literal, names written together are split into words ("ScreenName" gives
        /// "Screen Name").
        /// </summary>
        public static AnalyticsEvent ToAnalyticsEvent(this object obj, bool literalSerialization)
        {
            Func<string, string> name = n => literalSerialization ? n : Regex.Replace(n, "(?<=[a-z0-9])(?=[A-Z])", " ");

            return new AnalyticsEvent(name(obj.GetType().Name),
                obj.GetType().GetProperties().ToDictionary(p => name(p.Name), p => p.GetValue(obj, null)));
        }
    }
}
