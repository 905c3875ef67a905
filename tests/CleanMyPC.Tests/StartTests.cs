/*
 * Exercises Program's start-up steps without WPF: LoadSettings on an old settings file,
 * RegisterModules and RunModules on a Unity container, and the single-instance WCF service hosted
 * and queried by this same process. UserSettings keeps its file path, current instance and
 * remote-update flag in static state. The constructor points them at a fresh temp folder, with
 * remote updates off and Current cleared. Dispose resets them and deletes the folder.
 */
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
            // Set before any test calls LoadSettings, so reads and writes touch only this folder's
            // Settings.bin.
            UserSettings.PathToSave = Path.Combine(folder, "Settings.bin");
            UserSettings.CanUpdateFromRemoteConfiguration = false;
            // Cleared so that no instance left by an earlier test is in place when LoadSettings
            // runs.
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
            // Saved as a version 1.0.22 file with the welcome screen turned off.
            UserSettings.SaveObject(old, UserSettings.PathToSave);

            UserSettings settings = Program.LoadSettings();

            // LoadSettings also installs its result as UserSettings.Current.
            Assert.Same(UserSettings.Current, settings);
            // The 1.5 patch turns the welcome screen back on, and the version is then raised to
            // 1.5.3.0.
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
            // Assert.Same shows the default and the named registration give one shared instance,
            // whether code asks by type alone or under the name.
            Assert.Same(container.Resolve<IDebugModeOperation>(), container.Resolve<IDebugModeOperation>("debugTag"));
            Assert.Same(container.Resolve<ILanguage>(), container.Resolve<ILanguage>("LanguageViewModel"));

            // Doubles replace the real modules; as the expected list shows, they record
            // "name.Method" for each call, so RunModules' order can be compared.
            var calls = new List<string>();
            container.RegisterInstance<ILoggingOperation>(new ModuleDouble("logging", calls));
            container.RegisterInstance<IDebugModeOperation>(new ModuleDouble("debug", calls));
            container.RegisterInstance<ILanguageOperation>(new ModuleDouble("language", calls));
            container.RegisterInstance<IAnalyticsOperation>(new ModuleDouble("analytics", calls));
            Program.RunModules(container);

            // Each module is initialized and run before the next one starts: logging, then debug
            // mode, language and analytics.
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
            // The client's GetID below is expected to return this value from the running service.
            Program.CurrentID = Program.AdminRole;
            SingleInstanceHelper.StartWcfService();
            try
            {
                // The client is made for this process's own id, so it talks to the service this
                // test just started.
                var client = WCFClientHelper.CreateSingleInstanceServiceClient(id);
                Assert.Equal(Program.AdminRole, client.GetID());
                client.Close();
            }
            finally
            {
                // In finally so the service is shut down and CurrentID is cleared even when the
                // call fails.
                SingleInstanceHelper.Cleanup();
                Program.CurrentID = null;
            }

            // Once the service is cleaned up, no client can be made for this id and null comes
            // back.
            Assert.Null(WCFClientHelper.CreateSingleInstanceServiceClient(id));
            // Mono's TCP channels open a TransactionScope they never dispose: its transaction stays
            // this thread's ambient one, and SQLite connections later opened here would enlist in it.
            Transaction.Current = null;
        }
    }
}
