using System;
using System.Collections.Generic;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Modules.Logging.EnumUtilsTools;

namespace Alvario.Common.GoogleAnalytics
{
    /// <summary>
    /// Turns one analytics event into the fields each service takes: Measurement Protocol fields
    /// for Google Analytics, the same with the time for DataHub, and the event's property/value
    /// pairs for Mixpanel. Enum values go out as their description text.
    /// </summary>
    public class AnalyticsConverter
    {
        private static readonly AnalyticsConverter _current = new AnalyticsConverter();

        private string _language = "en";
        private string _cid;

        public static AnalyticsConverter Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The client id of this user on this machine.
        /// </summary>
        public string Cid
        {
            get { return _cid ?? (_cid = InfoAboutUser.TryGetCid()); }
        }

        /// <summary>
        /// The interface language, sent as "ul".
        /// </summary>
        public void SetLanguage(string language)
        {
            _language = language;
        }

        public IDictionary<string, object> ConvertToGoogleAnalytics(IAnalyticsEvent analyticsEvent)
        {
            var data = new Dictionary<string, object>
            {
                {"v", "1"},
                {"cid", Cid},
                {"t", analyticsEvent.Hit.ToString()},
                {"cd", analyticsEvent.Screens.stringValueOf()},
                {"ul", _language},
                {"an", "Alvario"},
                {"av", InfoAboutUser.GetVersion()}
            };

            if (analyticsEvent.Hit == HitType.@event)
            {
                data.Add("ec", analyticsEvent.Category.stringValueOf());
                data.Add("ea", analyticsEvent.Action.stringValueOf());
                if (analyticsEvent.Label != null)
                    data.Add("el", analyticsEvent.Label);
                if (analyticsEvent.Value != null)
                    data.Add("ev", analyticsEvent.Value.Value);
            }

            // Session control: a start opens a session, a stop ends it.
            if (analyticsEvent.StartApp == StartAppType.Start || analyticsEvent.StartApp == StartAppType.start)
                data.Add("sc", "start");
            else if (analyticsEvent.StartApp == StartAppType.Stop || analyticsEvent.StartApp == StartAppType.end)
                data.Add("sc", "end");

            return data;
        }

        public IDictionary<string, object> ConvertToDataHub(IAnalyticsEvent analyticsEvent)
        {
            var data = ConvertToGoogleAnalytics(analyticsEvent);
            data["time"] = UnixTimestampConverter.ToEpochTime(DateTime.UtcNow);
            return data;
        }

        public IDictionary<string, object> ConvertToMixPanel(IAnalyticsEvent analyticsEvent)
        {
            var data = new Dictionary<string, object> {{"distinct_id", Cid}};

            AddProperty(data, analyticsEvent.MixpanelProperty, analyticsEvent.MixpanelValue);
            AddProperty(data, analyticsEvent.MixpanelSecondProperty, analyticsEvent.MixpanelSecondValue);
            AddProperty(data, analyticsEvent.MixpanelThirdProperty, analyticsEvent.MixpanelThirdValue);
            AddProperty(data, MixpanelPropertyAnalytics.Source, AnalyticsTracker.Current.SourceApplication);

            return data;
        }

        /// <summary>
        /// A None property, or a None source, adds nothing.
        /// </summary>
        private static void AddProperty(IDictionary<string, object> data, MixpanelPropertyAnalytics property, object value)
        {
            if (property == MixpanelPropertyAnalytics.None || MixpanelSourceAnalytics.None.Equals(value))
                return;

            var enumValue = value as Enum;
            data[property.stringValueOf()] = enumValue != null ? enumValue.stringValueOf() : value;
        }
    }
}
