/*
 * Tests the browser extension scanner against a throwaway profile tree. The constructor points the
 * two XDG variables at a temp folder and writes manifest files for three browser layouts. Dispose
 * restores the variables and deletes the tree. xUnit creates a new instance for each fact, so
 * every fact starts from the same four extensions, whatever an earlier fact removed. Each fact
 * builds its own controller or screen, so results depend only on this fixture.
 */
using System;
using System.IO;
using System.Linq;
using Common.Helpers.UninstallList;
using SearchHelper.Extensions;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// A temp folder stands for the user's profile (Mono takes ApplicationData and
    /// LocalApplicationData from the XDG variables).
    /// </summary>
    public class ExtensionsTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps parallel or leftover runs from sharing one profile tree.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "extensions-" + Guid.NewGuid());
        /// <summary>
        /// Saved before the constructor overwrites it, so Dispose can put back the caller's value,
        /// null included.
        /// </summary>
        private readonly string _oldRoaming = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _oldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public ExtensionsTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "Roaming"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_dir, "Local"));
            string chrome = Path.Combine(_dir, @"Local\Google\Chrome\User Data\Default\Extensions");
            // The manifest name is a message placeholder, and the only text that reads Translator
            // is in the default locale's messages.json, whose key differs in case from the
            // placeholder.
            Put(Path.Combine(chrome, @"abc\1.0_0\manifest.json"), "{\"name\":\"__MSG_appName__\",\"default_locale\":\"en\"}");
            Put(Path.Combine(chrome, @"abc\1.0_0\_locales\en\messages.json"), "{\"APPNAME\":{\"message\":\"Translator\"}}");
            Put(Path.Combine(chrome, @"def\2.0\manifest.json"), "{\"name\":\"Blocker\"}");
            Put(Path.Combine(_dir, @"Roaming\Opera Software\Opera Stable\Extensions\ghi\1\manifest.json"), "{\"name\":\"Vpn\"}");
            string firefox = Path.Combine(_dir, @"Roaming\Mozilla\Firefox\Profiles\x.default");
            // An empty add-on file is enough here; the name Tabs appears only in extensions.json,
            // matched by the same id.
            Put(Path.Combine(firefox, @"extensions\tabs@example.xpi"), "");
            Put(Path.Combine(firefox, "extensions.json"), "{\"addons\":[{\"id\":\"tabs@example\",\"defaultLocale\":{\"name\":\"Tabs\"}}]}");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldRoaming);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldLocal);
            Directory.Delete(_dir, true);
        }

        private static void Put(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void ScanListsTheExtensionsOfEachBrowserProfile()
        {
            // Joining the browser and name and then sorting makes the comparison independent of
            // the order in which browsers and folders are scanned.
            var found = new ExtensionsController().Scan().Select(e => e.Browser + " " + e.Name).OrderBy(n => n);
            Assert.Equal(new[] { "Chrome Blocker", "Chrome Translator", "Firefox Tabs", "Opera Vpn" }, found);
        }

        [Fact]
        public void TheScreensScanCommandIsThereBeforeTheScreenIsFirstSelected()
        {
            // The shell builds the view, which binds the commands, before Initialize runs.
            var screen = new CleanMyPC.ViewModel.ExtensionViewModel(null);
            // The screen gets a null argument and no Initialize call, yet the command must exist
            // and must set IsScanning when executed.
            screen.ScanCommand.Execute(null);
            Assert.True(screen.IsScanning);
            Assert.NotNull(screen.CleanCommand);
        }

        [Fact]
        public void RemoveDeletesOnlyTheCheckedExtensions()
        {
            var controller = new ExtensionsController();
            int removed = -1;
            // Three of the four scanned extensions are passed. The callback stores the count it
            // reports, and the -1 start makes a missing call fail the assertion.
            HolderProgramMonitor monitor = controller.Remove(controller.Scan().Where(e => e.Name != "Blocker").ToList(), n => removed = n);

            Assert.Empty(monitor.RunningHolders);
            Assert.Equal(3, removed);
            // A fresh scan reads the disk again, so it shows that the removed extensions' files
            // are gone and the unchecked one stays.
            Assert.Equal("Blocker", controller.Scan().Single().Name);
        }
    }
}
