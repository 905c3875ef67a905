/*
 * Implements the logging, debug-mode, language and analytics operation interfaces, and records
 * only start calls. Initialize and Run append the module's name and the call to a list owned by
 * the test. Several instances sharing one list therefore show the order in which a host starts its
 * modules. CheckActivation and IsDebugMode return false, the auto-properties just hold what is
 * set, and the remaining methods and the event do nothing.
 */
using System;
using System.Collections.Generic;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// Stands in for one module's controller (debug mode off) and notes its start calls.
    /// </summary>
    internal sealed class ModuleDouble : ILoggingOperation, IDebugModeOperation, ILanguageOperation, IAnalyticsOperation
    {
        private readonly string name;
        /// <summary>
        /// Owned by the caller and possibly shared between instances. This class only appends to
        /// it.
        /// </summary>
        private readonly List<string> calls;

        public ModuleDouble(string name, List<string> calls)
        {
            this.name = name;
            this.calls = calls;
        }

        /// <summary>
        /// For an instance named Logging, this adds Logging.Initialize, and Run below adds
        /// Logging.Run.
        /// </summary>
        public void Initialize() { calls.Add(name + ".Initialize"); }
        public void Run() { calls.Add(name + ".Run"); }
        /// <summary>
        /// Reports the copy as not activated to any caller.
        /// </summary>
        public bool CheckActivation() { return false; }
        public void SendAnalytics(IAnalyticsEvent eventAnalytic) { }
        public void LoggingGoogleAnalytics(IAnalyticsEvent analyticsEvent, string message) { }
        public void LoggingGataHub(IAnalyticsEvent analyticsEvent, string message) { }
        public void LoggingMixPanel(IAnalyticsEvent analyticsEvent, string message) { }
        public void LoggingInfo(string message) { }
        public void LoggingException(Exception exception) { }
        /// <summary>
        /// Empty accessors drop every subscription, so no handler is ever called.
        /// </summary>
        public event EventHandler<GALogEventArgs> GALogStatusChange { add { } remove { } }
        public void ShowDebugModeWindow() { }
        public void SetGaLog(bool value) { }
        public bool IsDebugMode { get { return false; } }
        public bool LoadIsUseGaCode { get; set; }
        public string LoadGaCode { get; set; }
        public bool LoadIsUseMixPanelCode { get; set; }
        public string LoadMixPanelCode { get; set; }
        public bool LoadIsEnableGaLog { get; set; }
        public bool LoadIsEnableMixpanelLog { get; set; }
        public bool LoadIsEnableDataHubLog { get; set; }
        public bool LoadIsCrashMe { get; set; }
        public bool LoadIsTestUpdate { get; set; }
        public bool LoadIsFakeClean { get; set; }
        public bool LoadIsDebugRemoteConfiguration { get; set; }
    }
}
