/*
 * Checks that PrivacyDataController finds and erases usage traces in a fake profile. The
 * constructor points the XDG variables into a fresh temp folder, then plants four sized files
 * under the folders they yield and a RunMRU key in the current user's registry. Dispose deletes
 * the key and the folder and restores the variables. Each test runs a search, picks single records
 * by application name and trace type, and checks sizes, paths, what Erase reports and what is left
 * on disk and in the registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using SearchHelper.PrivacyFinder;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// A temp folder stands for the user's profile (Mono takes ApplicationData and
    /// LocalApplicationData from the XDG variables) and Mono's emulated HKCU for the user's registry.
    /// </summary>
    public class PrivacyGuardTests : IDisposable
    {
        private const string RunMru = @"Software\Microsoft\Windows\CurrentVersion\Explorer\RunMRU";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "privacy-" + Guid.NewGuid());
        /// <summary>
        /// Field initializers run before the constructor body, so these capture the caller's values
        /// before they are overwritten below.
        /// </summary>
        private readonly string _oldRoaming = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string _oldLocal = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string _recent, _thumbs, _history;

        public PrivacyGuardTests()
        {
            // The variables must be set before any Put call, because Put resolves ApplicationData
            // and LocalApplicationData through them.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "Roaming"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_dir, "Local"));
            // Each file gets a distinct size (10, 20, 30, 40 bytes), so every record's Size shows
            // which file it counted.
            _recent = Put(Environment.SpecialFolder.ApplicationData, @"Microsoft\Windows\Recent\report.docx.lnk", 10);
            Put(Environment.SpecialFolder.ApplicationData, @"Microsoft\Windows\Recent\AutomaticDestinations\1b4dd67f29cb1962.automaticDestinations-ms", 20);
            _thumbs = Put(Environment.SpecialFolder.LocalApplicationData, @"Microsoft\Windows\Explorer\thumbcache_96.db", 30);
            _history = Put(Environment.SpecialFolder.LocalApplicationData, @"Google\Chrome\User Data\Default\History", 40);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunMru))
            {
                // One MRU entry plus the MRUList value that names it: the search reports both
                // values as paths.
                key.SetValue("a", @"notepad\1");
                key.SetValue("MRUList", "a");
            }
        }

        public void Dispose()
        {
            // The false argument stops the call from throwing when the key is already gone.
            Registry.CurrentUser.DeleteSubKey(RunMru, false);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldRoaming);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _oldLocal);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Creates the missing folders, writes a zero-filled file of the given size and returns its
        /// full path.
        /// </summary>
        private static string Put(Environment.SpecialFolder folder, string relative, int size)
        {
            string path = Path.Combine(Environment.GetFolderPath(folder), relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        private static PrivacyInfoRecord Record(PrivacyDataController controller, string application, PrivacyInfoType type)
        {
            // Single throws unless exactly one finder has the application name and exactly one of
            // its records has the type, so a duplicate or a missing record fails the test here.
            return controller.Finders.Single(f => f.ApplicationName == application).Records.Single(r => r.InfoType == type);
        }

        [Fact]
        public void SearchFindsTheTracesWithTheirSizes()
        {
            var controller = new PrivacyDataController();
            controller.StartSearch(true);

            // The AutomaticDestinations file lies under Recent as well, yet the test expects it
            // only in its own record, not among the Files paths.
            Assert.Equal("report.docx.lnk", Path.GetFileName(Record(controller, "Windows", PrivacyInfoType.Files).Paths.Single()));
            Assert.Equal(10, Record(controller, "Windows", PrivacyInfoType.Files).Size);
            Assert.Equal(20, Record(controller, "Windows", PrivacyInfoType.AutomaticDestinations).Size);
            Assert.Equal(30, Record(controller, "Windows", PrivacyInfoType.ThumbCache).Size);
            Assert.Equal(40, Record(controller, "Google Chrome", PrivacyInfoType.Files).Size);
            PrivacyInfoRecord run = Record(controller, "Windows", PrivacyInfoType.RunComand);
            Assert.Equal(2, run.Paths.Count);
            // Each registry value is counted as UTF-16 text with a terminator: (9 + 1) * 2 = 20
            // bytes for the MRU entry plus (1 + 1) * 2 = 4 for MRUList, 24 in all.
            Assert.Equal((@"notepad\1".Length + 1) * 2 + ("a".Length + 1) * 2, run.Size);
            Assert.Empty(Record(controller, "Windows", PrivacyInfoType.TypedPath).Paths);
            Assert.True(controller.IsNeedToDelete);
        }

        [Fact]
        public void EraseRemovesTheCheckedRecordsAndKeepsTheOthers()
        {
            var controller = new PrivacyDataController();
            controller.StartSearch(true);
            // Unchecked records must survive Erase and must not appear in the progress callback.
            Record(controller, "Windows", PrivacyInfoType.ThumbCache).Delete = false;
            Record(controller, "Google Chrome", PrivacyInfoType.Files).Delete = false;

            var erased = new List<PrivacyInfoType>();
            long erasedSize = -1;
            controller.Erase(size => erasedSize = size, CancellationToken.None, r => erased.Add(r.InfoType));

            Assert.False(File.Exists(_recent));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunMru))
            {
                Assert.Empty(key.GetValueNames());
            }
            Assert.True(File.Exists(_thumbs));
            Assert.True(File.Exists(_history));
            // The expected order is the order of the checked records; TypedPath is checked but has
            // no paths and is expected to be left out.
            Assert.Equal(new[] { PrivacyInfoType.Files, PrivacyInfoType.AutomaticDestinations, PrivacyInfoType.RunComand }, erased.ToArray());
            // 10 + 20 + 24 = 54: the Recent link, the AutomaticDestinations file and the two
            // RunMRU values.
            Assert.Equal(10 + 20 + Record(controller, "Windows", PrivacyInfoType.RunComand).Size, erasedSize);

            // A second search over the same profile shows the effect on disk rather than the
            // records' own flags.
            controller.StartSearch(true);
            Assert.False(Record(controller, "Windows", PrivacyInfoType.Files).Paths.Any());
            Assert.Single(Record(controller, "Windows", PrivacyInfoType.ThumbCache).Paths);
        }

        [Fact]
        public void ARunningBrowsersHistoryIsErasedOnlyOnceTheUserLetsItClose()
        {
            string chrome = Path.Combine(_dir, "chrome");
            // A copy of sleep named chrome gives a running process under that name for 60 seconds.
            File.Copy("/bin/sleep", chrome);
            Process browser = Process.Start(chrome, "60");
            try
            {
                var controller = new PrivacyDataController();
                controller.StartSearch(true);
                var asked = new List<string>();
                bool agree = false;
                // The handler records which holder it was asked about; it kills the process only
                // when it agrees, so the file is free before Erase goes on.
                controller.ProgramsNeedToBeClosed += monitor =>
                {
                    asked.Add(monitor.RunningHolders.Single().Name);
                    if (agree) browser.Kill();
                    return agree;
                };
                // Both callbacks are passed as null; with the refusal the history file has to
                // stay.
                controller.Erase(null, CancellationToken.None, null);
                Assert.Equal(new[] { "Google Chrome" }, asked.ToArray());
                Assert.True(File.Exists(_history));

                agree = true;
                controller.Erase(null, CancellationToken.None, null);
                Assert.False(File.Exists(_history));
            }
            finally
            {
                // Kills the process if an assertion failed before it was closed.
                if (!browser.HasExited) browser.Kill();
            }
        }
    }
}
