/*
 * Drives StartupList and StartupElement against two Run values that the constructor writes. One
 * sits under HKLM with a quoted path and "-min", the other under HKCU with a bare path, and both
 * point at an empty tray.exe in a temp folder. Dispose removes both values and the folder. The
 * tests follow an entry as it is listed, turned off, read back through a new StartupList over the
 * same disabled.xml, and turned on again. They also cover a re-enable that cannot succeed, the
 * view model's refresh command, and the round trip of each section's string.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using SearchHelper.StartupManager;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// Mono's emulated HKLM and HKCU stand for the machine's Run keys. Paths are written with
    /// backslashes, as on Windows (StartupElement.FilePath drops all from the first '/').
    /// </summary>
    public class StartupTests : IDisposable
    {
        /// <summary>
        /// One relative key path, opened under both HKLM and HKCU.
        /// </summary>
        private const string Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "startup-" + Guid.NewGuid());
        private readonly string _exe;

        public StartupTests()
        {
            Directory.CreateDirectory(_dir);
            _exe = Path.Combine(_dir, "tray.exe");
            File.WriteAllText(_exe, "");
            // The quotes around the path and the trailing -min let the test check that the path
            // and its arguments are split apart.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Run)) key.SetValue("CmpcTestTray", "\"" + _exe.Replace('/', '\\') + "\" -min");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Run)) key.SetValue("CmpcTestUser", _exe.Replace('/', '\\'));
        }

        public void Dispose()
        {
            // Passing false keeps DeleteValue from throwing when a test already removed the value,
            // as disabling does.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Run)) key.DeleteValue("CmpcTestTray", false);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Run)) key.DeleteValue("CmpcTestUser", false);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void EntriesAreListedTurnedOffAndOnAgainAcrossRefresh()
        {
            var list = new StartupList(Path.Combine(_dir, "disabled.xml"));
            list.Refresh();
            StartupElement tray = list.Elements.Single(e => e.Value == "CmpcTestTray");
            // Four fields are compared at once as arrays: section, path without quotes, arguments
            // and enabled state.
            Assert.Equal(new object[] { StartupSection.HKLMRun, _exe, "-min", true }, new object[] { tray.Section, tray.FilePath, tray.Arguments, tray.IsEnabled });
            // The value written under HKCU's Run key is reported with the WOW6432NodeRun section.
            Assert.Equal(StartupSection.WOW6432NodeRun, list.Elements.Single(e => e.Value == "CmpcTestUser").Section);

            string changed = null;
            tray.PropertyChanged += (s, e) => changed = e.PropertyName;
            tray.IsEnabled = false;
            Assert.Equal("IsEnabled", changed);
            // Turning the entry off removes its value from the HKLM Run key.
            Assert.Null(Registry.LocalMachine.OpenSubKey(Run).GetValue("CmpcTestTray"));

            // A new list over the same file still reports the entry, off and in its old section,
            // so disabled.xml is what keeps disabled entries.
            list = new StartupList(Path.Combine(_dir, "disabled.xml"));
            list.Refresh();
            StartupElement off = list.Elements.Single(e => e.Value == "CmpcTestTray");
            Assert.Equal(StartupSection.HKLMRun, off.Section);
            Assert.False(off.IsEnabled);

            off.IsEnabled = true;
            // Turning it on writes the value back in its first form: the quoted path followed by
            // -min.
            Assert.Equal("\"" + _exe + "\" -min", Registry.LocalMachine.OpenSubKey(Run).GetValue("CmpcTestTray"));
            list.Refresh();
            Assert.True(list.Elements.Single(e => e.Value == "CmpcTestTray").IsEnabled);
        }

        [Fact]
        public void AnEntryThatCannotBeWrittenBackStaysOffAndInTheFile()
        {
            string file = Path.Combine(_dir, "disabled.xml");
            var list = new StartupList(file);
            list.Refresh();
            StartupElement tray = list.Elements.Single(e => e.Value == "CmpcTestTray");
            tray.IsEnabled = false;
            // Emptying the path leaves nothing valid to write back to the registry.
            tray.FilePath = string.Empty;

            tray.IsEnabled = true;
            // The enable is refused: IsEnabled stays false, no value appears, and a fresh list
            // read from the file still shows the entry off.
            Assert.False(tray.IsEnabled);
            Assert.Null(Registry.LocalMachine.OpenSubKey(Run).GetValue("CmpcTestTray"));
            list = new StartupList(file);
            list.Refresh();
            Assert.False(list.Elements.Single(e => e.Value == "CmpcTestTray").IsEnabled);
        }

        [Fact]
        public void TheScreensRefreshCommandIsThereBeforeTheScreenIsFirstSelected()
        {
            // The shell builds the view, which binds the command, before Initialize runs.
            var screen = new CleanMyPC.ViewModel.AutorunViewModel(null);
            // Executed right after construction, without Initialize, so the command must already
            // exist and fill Elements.
            screen.RefreshCommand.Execute(null);
            Assert.Contains(screen.Elements, e => e.Value == "CmpcTestTray");
        }

        [Fact]
        public void SectionStringParsesBackToEachRegistrySection()
        {
            // Walks every section from HKLMRun through WOW6432NodePolicyRun; each one's
            // SectionString must parse back to the same section and count as a registry element.
            for (var section = StartupSection.HKLMRun; section <= StartupSection.WOW6432NodePolicyRun; section++)
            {
                var element = new StartupElement { SectionString = new StartupElement { Section = section }.SectionString };
                Assert.Equal(section, element.Section);
                Assert.True(element.IsRegistryElement);
            }

            // This WOW6432Node path under HKEY_LOCAL_MACHINE parses to Unknown, and such an
            // element gives no key.
            var wow = new StartupElement { SectionString = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run" };
            Assert.Equal(StartupSection.Unknown, wow.Section);
            Assert.Null(wow.GetKey());
        }
    }
}
