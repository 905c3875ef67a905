/*
 * Plain settable fields with no logic. One group takes an analytics category, action, label and
 * value, and another takes an event with up to three Mixpanel property and value pairs. Unset
 * fields keep their type defaults.
 */
namespace Alvario.Infrastructure.GoogleAnalytics
{
    /// <summary>
    /// One analytics hit as the screens build it and the analytics module sends it.
    /// </summary>
    public class AnalyticsEvent : IAnalyticsEvent
    {
        public StartAppType StartApp { get; set; }

        public HitType Hit { get; set; }

        public ScreensAnalytics Screens { get; set; }

        public CategoryAnalytics Category { get; set; }

        public ActionAnalytics Action { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Nullable, so a hit can carry no value at all rather than 0.
        /// </summary>
        public long? Value { get; set; }

        public string EventName { get; set; }

        public MixpanelPropertyAnalytics MixpanelProperty { get; set; }

        /// <summary>
        /// Held as object, so a value of any type can pair with its property.
        /// </summary>
        public object MixpanelValue { get; set; }

        public MixpanelPropertyAnalytics MixpanelSecondProperty { get; set; }

        public object MixpanelSecondValue { get; set; }

        public MixpanelPropertyAnalytics MixpanelThirdProperty { get; set; }

        public object MixpanelThirdValue { get; set; }

        public MixpanelEventAnalytics MixpanelEvent { get; set; }

        public bool IsMixPanelOnly { get; set; }
    }
}
