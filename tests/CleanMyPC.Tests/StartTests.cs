using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Transactions;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Language;
using CleanMyPC;
using CleanMyPC.Common;
using CleanMyPC.WCFServices.SingleInstance;
using Common.Wcf;
using Unity;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The parts of the program's start that load no WPF type: the settings step, the module
    /// registration and start order, and the single-instance service between two copies.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly string savedPath = UserSettings.PathToSave;

        public StartTests()
        {
            UserSettings.PathToSave = Path.Combine(folder, "Settings.bin");
            UserSettings.CanUpdateFromRemoteConfiguration = false;
            UserSettings.Current = null;
        }

        public void Dispose()
        {
            UserSettings.Current = null;
            UserSettings.PathToSave = savedPath;
            UserSettings.CanUpdateFromRemoteConfiguration = true;
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OldSettingsFileIsMigratedBeforeItIsRead()
        {
            // Read first, an old file would be rewritten to this version unpatched and the 1.5
            // patch (welcome screen shown again) would never run.
            var old = new UserSettings { Version = "1.0.22", ShowWelcomeScreen = false };
            UserSettings.SaveObject(old, UserSettings.PathToSave);

            UserSettings settings = Program.LoadSettings();

            Assert.Same(UserSettings.Current, settings);
            Assert.True(settings.ShowWelcomeScreen);
            Assert.Equal("1.5.3.0", settings.Version);
        }

        [Fact]
        public void ModulesRegisterUnderEveryNameTheirUsersAskAndStartInDependencyOrder()
        {
            var container = new UnityContainer();
            Program.RegisterModules(container);

            Assert.NotNull(container.Resolve<ILoggingOperation>());
            Assert.NotNull(container.Resolve<IAnalyticsOperation>());
            Assert.NotNull(container.Resolve<ILanguageOperation>());
            Assert.Same(container.Resolve<IDebugModeOperation>(), container.Resolve<IDebugModeOperation>("debugTag"));
            Assert.Same(container.Resolve<ILanguage>(), container.Resolve<ILanguage>("LanguageViewModel"));

            var calls = new List<string>();
            container.RegisterInstance<ILoggingOperation>(new Module("logging", calls));
            container.RegisterInstance<IDebugModeOperation>(new Module("debug", calls));
            container.RegisterInstance<ILanguageOperation>(new Module("language", calls));
            container.RegisterInstance<IAnalyticsOperation>(new Module("analytics", calls));
            Program.RunModules(container);

            Assert.Equal(new[]
            {
                "logging.Initialize", "logging.Run", "debug.Initialize", "debug.Run",
                "language.Initialize", "language.Run", "analytics.Initialize", "analytics.Run"
            }, calls);
        }

        [Fact]
        public void RunningCopyAnswersTheNextOnesUntilItsServiceCloses()
        {
            int id = Process.GetCurrentProcess().Id;
            Program.CurrentID = Program.AdminRole;
            SingleInstanceHelper.StartWcfService();
            try
            {
                var client = WCFClientHelper.CreateSingleInstanceServiceClient(id);
                Assert.Equal(Program.AdminRole, client.GetID());
                client.Close();
            }
            finally
            {
                SingleInstanceHelper.Cleanup();
                Program.CurrentID = null;
            }

            Assert.Null(WCFClientHelper.CreateSingleInstanceServiceClient(id));
            // Mono's TCP channels open a TransactionScope they never dispose: its transaction stays
            // this thread's ambient one, and SQLite connections later opened here would enlist in it.
            Transaction.Current = null;
        }

        /// <summary>
        /// Stands in for one module's controller and notes its start calls.
        /// </summary>
        private sealed class Module : ILoggingOperation, IDebugModeOperation, ILanguageOperation, IAnalyticsOperation
        {
            private readonly string name;
            private readonly List<string> calls;

            public Module(string name, List<string> calls)
            {
                this.name = name;
                this.calls = calls;
            }

            public void Initialize() { calls.Add(name + ".Initialize"); }
            public void Run() { calls.Add(name + ".Run"); }
            public bool CheckActivation() { return false; }
            public void SendAnalytics(IAnalyticsEvent eventAnalytic) { }
            public void LoggingGoogleAnalytics(IAnalyticsEvent analyticsEvent, string message) { }
            public void LoggingGataHub(IAnalyticsEvent analyticsEvent, string message) { }
            public void LoggingMixPanel(IAnalyticsEvent analyticsEvent, string message) { }
            public void LoggingInfo(string message) { }
            public void LoggingException(Exception exception) { }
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
}
