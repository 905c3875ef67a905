/*
 * Routes the other modules' log calls to LoggerCmpc.Current; the three analytics methods prefix
 * the message with the tracker's tag and the event's screen, category and action.
 */
using System;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace Alvario.Modules.Logging
{
    /// <summary>
    /// The logging module's operation: writes what the other modules report to the program's
    /// log (LoggerCmpc).
    /// </summary>
    public class LoggingController : ILoggingOperation
    {
        private ILogger _logger;

        public void Initialize()
        {
            _logger = LoggerCmpc.Current;
        }

        public void Run()
        {
            Logger.LogInfo("Logging module started");
        }

        /// <summary>
        /// Fetches LoggerCmpc.Current on first use, so a log call made before Initialize still
        /// reaches the log.
        /// </summary>
        private ILogger Logger
        {
            get { return _logger ?? (_logger = LoggerCmpc.Current); }
        }

        public void LoggingGoogleAnalytics(IAnalyticsEvent analyticsEvent, string message)
        {
            Logger.LogInfo(Describe("GA", analyticsEvent) + message);
        }

        public void LoggingGataHub(IAnalyticsEvent analyticsEvent, string message)
        {
            Logger.LogInfo(Describe("DataHub", analyticsEvent) + message);
        }

        public void LoggingMixPanel(IAnalyticsEvent analyticsEvent, string message)
        {
            Logger.LogInfo(Describe("Mixpanel", analyticsEvent) + message);
        }

        public void LoggingInfo(string message)
        {
            Logger.LogInfo(message);
        }

        public void LoggingException(Exception exception)
        {
            // The exception's message is the log text, with the exception itself attached.
            Logger.LogError(exception.Message, exception);
        }

        /// <summary>
        /// With tracker "GA" and an event with Screens "Main", Category "Clean" and Action "Start",
        /// this gives "[GA] Main/Clean/Start "; a null event gives "[GA] ". The trailing space
        /// keeps the message apart.
        /// </summary>
        private static string Describe(string tracker, IAnalyticsEvent analyticsEvent)
        {
            if (analyticsEvent == null)
                return "[" + tracker + "] ";
            return string.Format("[{0}] {1}/{2}/{3} ", tracker, analyticsEvent.Screens, analyticsEvent.Category, analyticsEvent.Action);
        }
    }
}
