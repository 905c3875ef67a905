/*
 * Defines one analytics event as settable properties. These are start type, hit type, screen,
 * category and action enums, a label, an optional numeric value, an event name, and three Mixpanel
 * property/value pairs with untyped values. A Mixpanel event and an IsMixPanelOnly flag complete
 * it.
 */
namespace Alvario.Infrastructure
{
    public interface IAnalyticsEvent
    {
        StartAppType StartApp { get; set; }

        HitType Hit { get; set; }

        ScreensAnalytics Screens { get; set; }

        CategoryAnalytics Category { get; set; }

        ActionAnalytics Action { get; set; }

        string Label { get; set; }

        long? Value { get; set; }

        string EventName { get; set; }

        MixpanelPropertyAnalytics MixpanelProperty { get; set; }

        object MixpanelValue { get; set; }

        MixpanelPropertyAnalytics MixpanelSecondProperty { get; set; }

        object MixpanelSecondValue { get; set; }

        MixpanelPropertyAnalytics MixpanelThirdProperty { get; set; }

        object MixpanelThirdValue { get; set; }

        MixpanelEventAnalytics MixpanelEvent { get; set; }

        bool IsMixPanelOnly { get; set; }
    }
}
