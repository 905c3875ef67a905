using System.Threading;
using Alvario.Infrastructure;
using Alvario.Infrastructure.GoogleAnalytics;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Common.GoogleAnalytics
{
    /// <summary>
    /// The one place the screens send analytics through. The analytics module publishes its
    /// controller here (AnalyticsOperation) when it runs; until then events are dropped. Each event
    /// is handed to the controller on a thread-pool thread, so a screen never waits for the network.
    /// </summary>
    public class AnalyticsTracker
    {
        private static readonly AnalyticsTracker _current = new AnalyticsTracker();

        private ScreensAnalytics _currentScreen = ScreensAnalytics.None;

        public static AnalyticsTracker Current
        {
            get { return _current; }
        }

        public IAnalyticsOperation AnalyticsOperation { get; set; }

        /// <summary>
        /// Whether the user agreed to share system information (the installed-application list).
        /// UserSettings sets it from its own value.
        /// </summary>
        public bool PrivacyShareSystemInfo { get; set; }

        /// <summary>
        /// Where the program was started from; Mixpanel events carry it as their Source.
        /// </summary>
        public MixpanelSourceAnalytics SourceApplication { get; set; }

        public bool IsMainWindowsLoad { get; set; }

        /// <summary>
        /// Paid only when the module's activation check passes; Trial otherwise, also before the
        /// module runs.
        /// </summary>
        public MixpanelValueAnalytics ActivationStatus
        {
            get
            {
                var operation = AnalyticsOperation;
                return operation != null && operation.CheckActivation() ? MixpanelValueAnalytics.Paid : MixpanelValueAnalytics.Trial;
            }
        }

        public void SendEvent(IAnalyticsEvent analyticsEvent)
        {
            var operation = AnalyticsOperation;
            if (operation == null)
                return;

            ThreadPool.QueueUserWorkItem(state => operation.SendAnalytics(analyticsEvent));
        }

        /// <summary>
        /// An event on the screen last shown (see SendScreen).
        /// </summary>
        public void SendEvent(CategoryAnalytics category, ActionAnalytics action, string label = "", long? value = null,
            StartAppType startApp = StartAppType.None)
        {
            SendEvent(new AnalyticsEvent
            {
                Hit = HitType.@event, EventName = HitType.@event.ToString(), Screens = _currentScreen,
                Category = category, Action = action, Label = label, Value = value, StartApp = startApp
            });
        }

        public void SendEvent(ScreensAnalytics screen, CategoryAnalytics category, ActionAnalytics action, string label = "",
            long? value = null)
        {
            SendEvent(new AnalyticsEvent
            {
                Hit = HitType.@event, EventName = HitType.@event.ToString(), Screens = screen,
                Category = category, Action = action, Label = label, Value = value
            });
        }

        /// <summary>
        /// A screen view. None reports the screen last saved again; with saveScreen false the
        /// screen is reported without becoming the current one (a dialog over it).
        /// </summary>
        public void SendScreen(ScreensAnalytics screen, bool saveScreen = true)
        {
            if (screen == ScreensAnalytics.None)
                screen = _currentScreen;
            else if (saveScreen)
                _currentScreen = screen;

            SendEvent(new AnalyticsEvent { Hit = HitType.screenview, EventName = HitType.screenview.ToString(), Screens = screen });
        }
    }
}
