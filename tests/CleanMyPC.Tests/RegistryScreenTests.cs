/*
 * Drives the Registry screen's view model through a scan and an attempted clean, and reads the
 * hibernation state through RegistryHelper. The constructor adds one uninstall key under HKLM
 * whose UninstallString points into a folder that is never created, so the scan must report it;
 * Dispose removes the key. The hibernation test writes HibernateEnabled in the power key and puts
 * back whatever value, or absence of a value, it found.
 */
using System;
using System.IO;
using System.Linq;
using Alvario.Common.RegistryUtilities;
using CleanMyPC.Common;
using CleanMyPC.ViewModel;
using Microsoft.Win32;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The Registry screen's scan and clean through its view model, and the Hibernation screen's
    /// state read, on Mono's emulated registry (no activation, no powercfg here).
    /// </summary>
    public class RegistryScreenTests : IDisposable
    {
        private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\CmpcScreenGone";
        private const string Power = @"SYSTEM\CurrentControlSet\Control\Power";

        public RegistryScreenTests()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Uninstall))
            {
                key.SetValue("DisplayName", "CmpcScreenGone");
                // A fresh GUID folder that is never created, with backslashes, so the uninstaller
                // path cannot exist.
                key.SetValue("UninstallString", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "unins000.exe").Replace('/', '\\'));
            }
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Uninstall, false);
        }

        [Fact]
        public void ScanListsTheBrokenEntriesCheckedAndCleanIsRefusedWithoutActivation()
        {
            var screen = new RegistryViewModel();
            // Kept for comparison: a refused clean must leave the counter unchanged.
            long totalCleaned = UserSettings.Current.RegistryTotalCleaned;

            screen.ScanCommand.Execute(null);
            // The result is read right after Execute, so the test depends on the scan finishing
            // inside the command.
            RegistryErrorItem found = screen.RegistryErrors.Single(item => item.Error.Name == "CmpcScreenGone");
            // A newly found error starts out checked, so Clean would act on it.
            Assert.True(found.IsChecked);
            Assert.Equal(ModuleView.MainView, screen.ModuleViewNavigate);

            // Not activated: the clean goes to the activation window, which can't load here (no
            // WPF under Mono), and nothing is deleted or counted.
            Assert.Contains("PresentationFramework", Record.Exception(() => screen.CleanCommand.Execute(null)).Message);
            // The key, the list entry and the counter are all checked, so a partial clean before
            // the refusal would fail the test.
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(Uninstall));
            Assert.Contains(found, screen.RegistryErrors);
            Assert.Equal(totalCleaned, UserSettings.Current.RegistryTotalCleaned);
        }

        [Fact]
        public void HibernationIsReadFromThePowerSettingsAndNotSwitchedWithoutPowercfg()
        {
            // The original HibernateEnabled is kept so the finally block can restore it, or delete
            // it when it was absent.
            var helper = new RegistryHelper();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Power))
            {
                object kept = key.GetValue("HibernateEnabled");
                try
                {
                    key.SetValue("HibernateEnabled", 1);
                    Assert.True(helper.IsHibernateFileEnabled());
                    // Deleting fails here and must not change the flag, which still reads as
                    // enabled.
                    Assert.False(helper.DeleteHibernateFile());
                    Assert.True(helper.IsHibernateFileEnabled());
                    key.SetValue("HibernateEnabled", 0);
                    Assert.False(helper.IsHibernateFileEnabled());
                }
                finally
                {
                    if (kept == null) key.DeleteValue("HibernateEnabled", false);
                    else key.SetValue("HibernateEnabled", kept);
                }
            }
        }
    }
}
