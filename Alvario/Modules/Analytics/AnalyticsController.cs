/*
 * Routes the application's analytics events to Mixpanel, Google Analytics and DataHub trackers,
 * and after startup may send a one-time report of installed application info. Initialize must run
 * before Run or SendAnalytics: it resolves the logging and debug-mode services from the Unity
 * container, lets debug mode override the tracking codes, and builds the four trackers. Those
 * trackers live in static fields, so the most recently initialized instance supplies them for all
 * instances. Run registers this instance as the global analytics operation and schedules the
 * app-info report on a timer. Failures inside the per-tracker send methods are caught and logged
 * when a logger exists, never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Helper;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Modules.Analytics.DataHub;
using Alvario.Modules.Analytics.AppUserInfo;
using Alvario.Modules.Analytics.Events;
using Alvario.Modules.Analytics.GoogleAnalytics;
using Alvario.Modules.Analytics.Mixpanel;
using Alvario.Modules.Logging.EnumUtilsTools;
using System.Net.Sockets;

namespace Alvario.Modules.Analytics
{
    /// <summary>
    /// Entry point for analytics sends: SendAnalytics picks the target trackers from the event, and
    /// the private Send methods convert and post through them.
    /// </summary>
    internal class AnalyticsController :
         IAnalyticsOperation, IController
    {
        private readonly IUnityContainer container;
        private ILoggingOperation _loggingOperation;
        private IDebugModeOperation _debugModeOperation;

        /// <summary>
        /// Static and replaced on each Initialize; before any Initialize these are null, so a send
        /// throws inside its try block and is swallowed, because the logger is also still unset.
        /// </summary>
        protected static MixpanelTracker MixpanelTracker;
        protected static GoogleAnalyticsTracker GoogleAnalyticsTracker;
        protected static DataHubTracker DataHubTracker;
        protected static AppUserInfoTracker AppUserInfoTracker;

        /// <summary>
        /// Kept in a field so the timer stays referenced until its single callback has fired.
        /// </summary>
        private Timer _pTimerTrySendAppInfo;
        private bool _isAppLaunch;
        int _countAppLaunch = -1;

        /// <summary>
        /// Sets default tracking codes that Initialize may replace before the trackers are built.
        /// </summary>
        public AnalyticsController(IUnityContainer container)
        {
            this.container = container;
            GaCode = "YOUR_GA_TRACKING_ID";
            MixpanelCode = "YOUR_MIXPANEL_TOKEN";
        }

        /// <summary>
        /// Must run before Run and any send, since it resolves the services and creates the
        /// trackers they use.
        /// </summary>
        public void Initialize()
        {
            _loggingOperation = container.Resolve<ILoggingOperation>();
            _debugModeOperation = container.Resolve<IDebugModeOperation>();

            // Overrides apply only in debug mode, and each code is swapped on its own flag, so one
            // code can be overridden while the other keeps its default.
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


            // Trackers are built after the overrides so they receive the final codes; DataHub is
            // built with the Google Analytics code as well.
            MixpanelTracker = new MixpanelTracker(MixpanelCode);

            GoogleAnalyticsTracker = new GoogleAnalyticsTracker(GaCode);
            DataHubTracker = new DataHubTracker(GaCode);
            AppUserInfoTracker = new AppUserInfoTracker();
        }

        public void Run()
        {
            // Makes this instance the receiver of events raised through the global
            // AnalyticsTracker.
            AnalyticsTracker.Current.AnalyticsOperation = this;

            // A due time of 500 ms with an infinite period makes the callback run exactly once.
            _pTimerTrySendAppInfo = new Timer(SendApplicationsInfo, null, 500, Timeout.Infinite);
        }

        /// <summary>
        /// Runs the report on a thread-pool thread, which keeps the blocking connection probe,
        /// registry access and app scan off the timer callback. It sends only when the proxy host
        /// is reachable and the user allows sharing system info.
        /// </summary>
        private void SendApplicationsInfo(object state)
        {
            ThreadPool.QueueUserWorkItem(f =>
            {
                if (ConnectionExists)
                {
                    if (AnalyticsTracker.Current.PrivacyShareSystemInfo)
                    {
                        var totalLaunch = DevMateCmpc.Current.GetAppLaunchTotal();


                        // Launch total 1 sends without consulting the registry, because the ||
                        // short-circuits. A total above 1 sends only when CheckSendAppStatistic
                        // reports no stored timestamp or one older than 30 days. A total of 0 or
                        // less never sends.
                        if (totalLaunch == 1 || (CheckSendAppStatistic() && totalLaunch > 1))
                        {
                            try
                            {
                                var apps = new ScanAppInfo().GetAllAppInfoObjects();
                                var data = new Dictionary<string, object>
                                               {
                                                   {"cid", AnalyticsConverter.Current.Cid},
                                                   {"appInfo", apps}
                                               };

                                object sendData;

                                AppUserInfoTracker.Track("appInfo", data, out sendData);

                                // Reached only when Track did not throw; it stamps the current
                                // time, which restarts the 30-day window.
                                CheckSendAppStatistic(true);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Reads the FirstLaunch epoch value under a writable HKLM key and returns true when the
        /// value is absent or more than 30 days old. When save is true, it then writes the current
        /// time. Example: a value stored 31 days ago returns true, and one stored 10 days ago
        /// returns false. A missing key, an unparseable value, or any exception such as lacking
        /// write access returns false.
        /// </summary>
        public static bool CheckSendAppStatistic(bool save = false)
        {
            bool flag = false;

            int epocheFirstLaunch = 0;

            RegistryKey rootKey = null;

            try
            {
                rootKey = Registry.LocalMachine.OpenSubKey("Software\\Alvario_Persona_Edition", true);

                if (rootKey != null)
                {
                    List<string> valuenames = new List<string>(rootKey.GetValueNames());

                    if (valuenames.Contains("FirstLaunch"))
                    {
                        // The stored value is read through ToString, so it parses whether it was
                        // saved as a number or as text.
                        if (int.TryParse(rootKey.GetValue("FirstLaunch").ToString(), out epocheFirstLaunch))
                        {
                            var currentFirstLaunch = UnixTimestampConverter.ToDateTimeFromEpoch(epocheFirstLaunch);
                            // Both sides are compared in UTC, against a fixed 30-day window.
                            if (currentFirstLaunch + TimeSpan.FromDays(30) < DateTime.UtcNow)
                            {
                                flag = true;
                            }
                        }

                        // Saving happens whatever the age check decided, including when the stored
                        // value could not be parsed, which replaces that value.
                        if (save)
                        {
                            rootKey.SetValue("FirstLaunch",
                                             UnixTimestampConverter.ToEpochTime(DateTime.UtcNow));
                        }
                    }
                    else
                    {
                        if (save)
                        {
                            rootKey.SetValue("FirstLaunch",
                                             UnixTimestampConverter.ToEpochTime(DateTime.UtcNow));
                        }

                        // With no timestamp recorded yet, the report is treated as due.
                        flag = true;
                    }
                }
            }


            catch (Exception)
            {
            }
            finally
            {
                // The key is closed on every path, including after an exception.
                if (rootKey != null)
                {
                    rootKey.Close();
                }
            }


            return flag;
        }

        /// <summary>
        /// Mixpanel-only events go only to Mixpanel; every other event goes to both Google
        /// Analytics and DataHub and never to Mixpanel.
        /// </summary>
        public void SendAnalytics(IAnalyticsEvent eventAnalytic)
        {
            if (eventAnalytic.IsMixPanelOnly)
            {
                SendMixPanel(eventAnalytic);
                return;
            }

            SendGoogleAnalytics(eventAnalytic);
            SendDataHub(eventAnalytic);
        }

        /// <summary>
        /// Refreshes the activation state, then looks up a delegate by a fixed id and treats it as
        /// Func&lt;int&gt;. It returns true only when that delegate returns 1. If the lookup yields
        /// no delegate or a delegate of another type, the cast gives null, and the call's exception
        /// is swallowed, giving false.
        /// </summary>
        public bool CheckActivation()
        {
            DevMateCmpc.Current.CheckDevMate();


            var o = DevMateKit.DMActivation.API.ActivationFramework.Current.FindDelegate(14027587);

            try
            {
                Func<int> method = o as Func<int>;

                if (method() == 1)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        #region Variable Analytics

        /// <summary>
        /// Used both as the Google Analytics and the DataHub code, and prefixed to their logged
        /// payloads.
        /// </summary>
        private string GaCode { get; set; }
        public string MixpanelCode { get; set; }

        #endregion

        #region Private method

        /// <summary>
        /// Probes reachability by opening and closing a TCP connection to the host and port of the
        /// default proxy URL. The call blocks until the connection succeeds or fails, and any
        /// exception, including a malformed URL, yields false. Nothing is cached, so each read
        /// opens a new connection.
        /// </summary>
        public static bool ConnectionExists
        {
            get
            {
                //Krijo nje objekt lidhjeje
                try
                {
                    var uri = new Uri(AnalyticsClientOptions.DefaultProxyUrl);
                    TcpClient clnt = new TcpClient(uri.Host, uri.Port); //Provo me kyqe tek url e dhene
                    clnt.Close();
                    return true; //Kthe true nese lidhja u realizua
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Converts the event into Google Analytics properties, tracks it, and logs the payload
        /// with the GA code on the first line.
        /// </summary>
        private void SendGoogleAnalytics(IAnalyticsEvent eventAnalytic)
        {
            try
            {
                AnalyticsEvent analyticsEvent =
                    new AnalyticsEvent(eventAnalytic.EventName,
                                       AnalyticsConverter.Current.ConvertToGoogleAnalytics(
                                           eventAnalytic));
                object sendData;
                GoogleAnalyticsTracker.Track(analyticsEvent, out sendData);


                // The payload is logged only when the tracker returns it as a string.
                if (_loggingOperation != null)
                {
                    var s = sendData as string;
                    if (s != null)
                    {
                        _loggingOperation.LoggingGoogleAnalytics(eventAnalytic, GaCode + Environment.NewLine + s);
                    }
                }
            }
            catch (Exception exception)
            {
                if (_loggingOperation != null)
                {
                    _loggingOperation.LoggingException(exception);
                }
            }
        }

        /// <summary>
        /// Mirrors SendGoogleAnalytics, but converts the event for DataHub and sends it through the
        /// DataHub tracker.
        /// </summary>
        private void SendDataHub(IAnalyticsEvent eventAnalytic)
        {
            try
            {
                AnalyticsEvent analyticsEvent =
                    new AnalyticsEvent(eventAnalytic.EventName,
                                       AnalyticsConverter.Current.ConvertToDataHub(
                                           eventAnalytic));
                object sendData;

                DataHubTracker.Track(analyticsEvent, out sendData);


                if (_loggingOperation != null)
                {
                    var s = sendData as string;
                    if (s != null)
                    {
                        _loggingOperation.LoggingGataHub(eventAnalytic, GaCode + Environment.NewLine + s);
                    }
                }
            }
            catch (Exception exception)
            {
                if (_loggingOperation != null)
                {
                    _loggingOperation.LoggingException(exception);
                }
            }
        }

        /// <summary>
        /// Sends only events that GetEventNameForMixPanel accepts, naming them by the string value
        /// of their Mixpanel event.
        /// </summary>
        private void SendMixPanel(IAnalyticsEvent eventAnalytic)
        {
            try
            {
                if (GetEventNameForMixPanel(ref eventAnalytic))
                {
                    AnalyticsEvent analyticsEvent =
                        new AnalyticsEvent(eventAnalytic.MixpanelEvent.stringValueOf(),
                                           AnalyticsConverter.Current.ConvertToMixPanel(
                                               eventAnalytic));
                    object sendData;

                    bool result = MixpanelTracker.Track(analyticsEvent, out sendData);

                    if (_loggingOperation != null)
                    {
                        var s = sendData as string;
                        if (s != null)
                        {
                            // A failure in Mixpanel logging is swallowed here, so it is not
                            // reported as a send exception by the outer catch.
                            try
                            {
                                _loggingOperation.LoggingMixPanel(eventAnalytic, s);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                if (_loggingOperation != null)
                {
                    _loggingOperation.LoggingException(exception);
                }
            }
        }

        /// <summary>
        /// Passes Mixpanel-only events through unchanged. Otherwise it accepts only PC_SCORE /
        /// ANALYYSED events whose label exactly matches one of the fixed strings below. Each match
        /// sets the property to ACTIVE_DURATIONS, the event to ANALYSIS, and a value level from Low
        /// up to Best. The fields are set on the event object itself, so the caller sees them.
        /// </summary>
        private bool GetEventNameForMixPanel(ref IAnalyticsEvent analyticsEvent)
        {
            if (analyticsEvent.IsMixPanelOnly)
            {
                return true;
            }

            // Labels are compared with string ==, which is ordinal and case-sensitive, so any
            // variation in a label falls through to false.
            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "36-_19999_arley/47_70199-yiria/69t_99")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Low;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }


            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "67_48_78430-78599/47_v_90599-91999/69t_99")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Medium_Low;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }

            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "68_db-71599_arley/47_v_72199-73999/69t_74799-98999")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Medium;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }


            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "69_b_75999_arley/47_v_76399-79599/69t_71399-71999")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Medium_High;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }

            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "72_02_51999/47_v_55399-67199/69t_89d_95199")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.High;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }

            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "73_16_2381000/47_v_2367800-2347599/69t_2154800-2149999")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Very_High;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }

            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "74_56_33915800/47_v_33959699-33956699/69t_33897599-33889399")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Extreme_High;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }


            if (analyticsEvent.Category == CategoryAnalytics.PC_SCORE &&
                analyticsEvent.Action == ActionAnalytics.ANALYYSED &&
                analyticsEvent.Label == "76_996659-997999_arley/47_v_997999-998299/69t_998999-9_99999")
            {
                analyticsEvent.MixpanelProperty = MixpanelPropertyAnalytics.ACTIVE_DURATIONS;
                analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Best;
                analyticsEvent.MixpanelEvent = MixpanelEventAnalytics.ANALYSIS;
                return true;
            }


            // An unmatched event is not sent to Mixpanel.
            return false;
        }

        #endregion
    }
}
