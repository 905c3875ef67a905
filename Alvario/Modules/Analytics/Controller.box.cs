/*
 * Routes application analytics events to Google Analytics, DataHub and Mixpanel trackers and logs
 * what each tracker returns. The constructor resolves logging and debug-mode services from the
 * Unity container and sets default tracking codes. Initialize may swap in debug codes and then
 * builds the three shared static trackers, so it must run before any event is sent. Run registers
 * this instance with the common AnalyticsTracker so events reach SendAnalytics, which maps each
 * event for Mixpanel through GetEventNameForMixPanel. CheckActivation separately asks the
 * DevMateKit activation framework for a status value.
 */
using System;
using Microsoft.Practices.Unity;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Analytics.DataHub;
using Alvario.Modules.Analytics.Events;
using Alvario.Modules.Analytics.GoogleAnalytics;
using Alvario.Modules.Analytics.Mixpanel;
using Alvario.Modules.Logging.EnumUtilsTools;
using System.Security.Cryptography;
using System.Management;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common;
using DevMateKit;

namespace Alvario.Modules.Analytics
{
    /// <summary>
    /// Acts both as the analytics sink (IAnalyticsOperation) and as a module controller whose
    /// Initialize and Run are called in that order.
    /// </summary>
    internal class Controller :  IAnalyticsOperation, IController
    {
        #region Constructors

        /// <summary>
        /// Resolve throws if ILoggingOperation or the IDebugModeOperation registered under the name
        /// "debugTag" is missing, so both must be registered before this controller is built.
        /// </summary>
        public Controller(IUnityContainer container)
        {
            this.container = container;
            _loggingOperation = container.Resolve<ILoggingOperation>();
            _debugModeOperation = container.Resolve<IDebugModeOperation>("debugTag");

            // These defaults stay in effect unless Initialize replaces them in debug mode.
            GaCode = "UA-00000000-0";
            MixpanelCode = "MIXPANEL_TOKEN_PLACEHOLDER";
        }

        #endregion

        #region Fields

        private readonly IUnityContainer container;
        private readonly ILoggingOperation _loggingOperation;
        private IDebugModeOperation _debugModeOperation;

        /// <summary>
        /// Static, so every Controller instance shares the trackers built by the most recent
        /// Initialize call; until then they are null.
        /// </summary>
        protected static MixpanelTracker MixpanelTracker;
        protected static GoogleAnalyticsTracker GoogleAnalyticsTracker;
        protected static DataHubTracker DataHubTracker;

        private bool _isAppLaunch;

        private int _countAppLaunch = -1;

        #endregion

        #region Methods

        /// <summary>
        /// Must be called before SendAnalytics; otherwise each Send method hits a null tracker and
        /// only logs the resulting exception.
        /// </summary>
        public void Initialize()
        {
            // A debug code replaces a default only when debug mode is on and that code's own Load
            // flag is set, so GaCode and MixpanelCode can be overridden independently.
            if (_debugModeOperation.IsDebugMode)
            {
                if (_debugModeOperation.LoadIsUseGaCode)
                {
                    GaCode = _debugModeOperation.LoadGaCode;
                }
                if (_debugModeOperation.LoadIsUseMixPanelCode)
                {
                    MixpanelCode = _debugModeOperation.LoadMixPanelCode;
                }

            }

            MixpanelTracker = new MixpanelTracker(MixpanelCode, null, null);
            GoogleAnalyticsTracker = new GoogleAnalyticsTracker(GaCode, null, null);
            // DataHub is keyed with the same GaCode as Google Analytics, not with a code of its
            // own.
            DataHubTracker = new DataHubTracker(GaCode, null, null);
        }

        /// <summary>
        /// After this assignment, events raised through AnalyticsTracker.Current are delivered to
        /// this instance's SendAnalytics.
        /// </summary>
        public void Run()
        {
            // A dependency Analytics service of Common module.
            AnalyticsTracker.Current.AnalyticsOperation = this;
        }

        /// <summary>
        /// Each Send method catches and logs its own exceptions, so a failure in one tracker never
        /// stops the others or reaches the caller.
        /// </summary>
        public void SendAnalytics(IAnalyticsEvent eventAnalytic)
        {
            // Mixpanel-only events skip Google Analytics and DataHub entirely.
            if (eventAnalytic.IsMixPanelOnly)
            {
                SendMixPanel(eventAnalytic);
                return;
            }

            // Otherwise the order is Google Analytics, then DataHub, then Mixpanel, and Mixpanel
            // still sends only if GetEventNameForMixPanel maps the event.
            SendGoogleAnalytics(eventAnalytic);
            SendDataHub(eventAnalytic);
            SendMixPanel(eventAnalytic);
        }

       
        /// <summary>
        /// Returns true only when the delegate the activation framework returns for the given id
        /// yields exactly 1; every other value or any exception inside the try gives false.
        /// </summary>
        public bool CheckActivation()
        {
            // This call sits outside the try, so an exception it throws propagates to the caller
            // instead of producing false.
            DevMateCmpc.Current.CheckDevMate();
            try
            {
                // The as cast yields null when no delegate is found or its type is not Func<int>;
                // the Invoke on the next line then throws, the empty catch swallows it, and the
                // method returns false.
                Func<int> isActivated =
                DevMateKit.DMActivation.API.ActivationFramework.Current.FindDelegate(14027587) as Func<int>;
              int check =  isActivated.Invoke();


            if (check == 1)
                return true;
            }
            catch { }
                return false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// GaCode is private, while MixpanelCode is public and can be changed from outside; a
        /// change only affects trackers built by a later Initialize.
        /// </summary>
        private string GaCode { get; set; }
        public string MixpanelCode { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Converts the event with AnalyticsConverter, sends it, and logs the tracker's response
        /// under the event together with GaCode.
        /// </summary>
        private void SendGoogleAnalytics(IAnalyticsEvent eventAnalytic)
        {
            try
            {
                AnalyticsEvent analyticsEvent = new AnalyticsEvent(eventAnalytic.EventName, AnalyticsConverter.Current.ConvertToGoogleAnalytics(eventAnalytic));
                object resobj;
                // The boolean result is not checked; only the out response is used for logging.
                var resultSend = GoogleAnalyticsTracker.Track(analyticsEvent, out resobj);

                if (_loggingOperation != null)
                {
                    // Only string responses are logged; a null or non-string response is silently
                    // skipped.
                    var response = resobj as string;
                    {
                        if (response != null)
                            _loggingOperation.LoggingGoogleAnalytics(eventAnalytic, GaCode + Environment.NewLine + response);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_loggingOperation != null)
                    _loggingOperation.LoggingException(ex);
            }
        }

        /// <summary>
        /// Same flow as SendGoogleAnalytics, but with the DataHub conversion and tracker and the
        /// DataHub logging call.
        /// </summary>
        private void SendDataHub(IAnalyticsEvent eventAnalytic)
        {
            try
            {
                AnalyticsEvent analyticsEvent = new AnalyticsEvent(eventAnalytic.EventName, AnalyticsConverter.Current.ConvertToDataHub(eventAnalytic));
                object resobj;
                DataHubTracker.Track(analyticsEvent, out resobj);

                if (_loggingOperation != null)
                {
                    var response = resobj as string;
                    {
                        if (response != null)
                            _loggingOperation.LoggingGataHub(eventAnalytic, GaCode + Environment.NewLine + response);
                    }
                }
            }
            catch (Exception ex)
            {
                if (_loggingOperation != null)
                    _loggingOperation.LoggingException(ex);
            }
        }

        /// <summary>
        /// Sends only events that GetEventNameForMixPanel accepts; rejected events return without
        /// touching the tracker, so nothing is sent or logged for them.
        /// </summary>
        private void SendMixPanel(IAnalyticsEvent eventAnalytic)
        {
            try
            {
                if (GetEventNameForMixPanel(ref eventAnalytic))
                {
                    // The Mixpanel event name is the string attached to the MixpanelEvent enum
                    // value via EnumUtils.stringValueOf, not the event's EventName used by the
                    // other trackers.
                    AnalyticsEvent analyticsEvent = new AnalyticsEvent(EnumUtils.stringValueOf(eventAnalytic.MixpanelEvent),
                                                                       AnalyticsConverter.Current.ConvertToMixPanel(
                                                                           eventAnalytic));
                    object resobj;
                    MixpanelTracker.Track(analyticsEvent, out resobj);

                    if (_loggingOperation != null)
                    {
                        var response = resobj as string;
                        {
                            // The logged text is GaCode, a newline, then the Mixpanel response;
                            // the Mixpanel code itself is not included.
                            if (response != null)
                                _loggingOperation.LoggingMixPanel(eventAnalytic,
                                                                  GaCode + Environment.NewLine + response);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (_loggingOperation != null)
                    _loggingOperation.LoggingException(ex);
            }
        }

        /// <summary>
        /// Decides whether an event goes to Mixpanel and, for recognised system events, fills in
        /// its Mixpanel property, value and event name on the passed object.
        /// </summary>
        private bool GetEventNameForMixPanel(ref IAnalyticsEvent analyticsEvent)
        {
            // Mixpanel-only events pass unchanged and are sent with whatever MixpanelEvent they
            // already carry.
            if (analyticsEvent.IsMixPanelOnly)
            {
                return true;
            }
            // Every mapped case needs Category System and Action StartFinish; the Label then picks
            // the MixpanelValue, while property and event are always AppStatus. For example,
            // System, StartFinish, "AppQuit" falls through this first check and is matched by the
            // next one, getting MixpanelValue AppQuit.
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    // Label comparisons use string ==, which is ordinal and case-sensitive, so
                    // "applaunch" matches nothing and the event is not sent to Mixpanel.
                    if (analyticsEvent.Label == "AppLaunch")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppLaunch;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }
            }
            if (analyticsEvent.Category == CategoryAnalytics.System && analyticsEvent.Action == ActionAnalytics.StartFinish)
            {
                if (analyticsEvent.Label == "AppQuit")
                {

                    analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                    analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppQuit;
                    analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                    return true;

                }
            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppLicensing")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppLicensing;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }
            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppTutorial")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppTutorial;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }
            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppMainWindows")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppMainWindows;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }

            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppActivating")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppActivating;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }

            }
            if (analyticsEvent.Category == CategoryAnalytics.System && analyticsEvent.Action == ActionAnalytics.StartFinish)
            {
                if (analyticsEvent.Label == "AppUpdate")
                {

                    analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                    analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppUpdate;
                    analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                    return true;

                }
            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppReinstall")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppReinstall;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }

            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppNotFreeDisk")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppNotFreeDisk;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }

            }
            if (analyticsEvent.Category == CategoryAnalytics.System)
            {
                if (analyticsEvent.Action == ActionAnalytics.StartFinish)
                {
                    if (analyticsEvent.Label == "AppWarranty")
                    {

                        analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                        analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppWarranty;
                        analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                        return true;

                    }
                }

            }

            if (analyticsEvent.Category == CategoryAnalytics.System && analyticsEvent.Action == ActionAnalytics.StartFinish)
            {
                if (analyticsEvent.Label == "AppUnknownError")
                {

                    analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.AppStatus;
                    analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppUnknownError;
                    analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.AppStatus;
                    return true;

                }

            }

            // Any other category, action or label ends here, and SendMixPanel then sends nothing.
            return false;
        }

        #endregion
    }
}
