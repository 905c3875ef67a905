/*
 * Tests UserSettings loading, saving, clamping and version migration, Patcher's upgrades and
 * signature, the remote configuration fetch and the update-check reminder. The constructor points
 * the settings file into a temp folder, clears the cached Current, turns remote updates off,
 * deletes the program's HKLM key and sets a month-first culture. Dispose undoes each of these.
 * Most tests write a file with WriteFile or save through Current, then set Current to null so the
 * next read loads that file again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using CleanMyPC;
using CleanMyPC.Common;
using CleanMyPC.Patching;
using CleanMyPC.RemoteConfiguration;
using CleanMyPC.Settings;
using Alvario.Infrastructure.RemoteConfiguration;
using Microsoft.Win32;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// The settings file, its migration, the remote configuration and the update-check reminder,
    /// with the file in a temp folder and the program's key in Mono's emulated registry.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// 2^30 bytes; the recycle monitor sizes below are multiples of it.
        /// </summary>
        private const long OneGig = 1073741824L;
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly string savedPath = UserSettings.PathToSave;
        private readonly CultureInfo savedCulture = Thread.CurrentThread.CurrentCulture;

        public SettingsTests()
        {
            // Month first, while the file keeps its dates as "dd.MM.yyyy HH:mm".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            UserSettings.PathToSave = Path.Combine(folder, "Settings.bin");
            // Loads of Current in these tests do not update from the server; the remote test calls
            // UpdateFromRemoteConfig itself.
            UserSettings.CanUpdateFromRemoteConfiguration = false;
            // Clearing the cached instance makes the next Current read load from the new path.
            UserSettings.Current = null;
            // The update-check test relies on the key being absent at the start.
            Registry.LocalMachine.DeleteSubKeyTree(Program.RegistryCMPC, false);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = savedCulture;
            UserSettings.Current = null;
            UserSettings.PathToSave = savedPath;
            UserSettings.CanUpdateFromRemoteConfiguration = true;
            // Reset because the newer-version test expects loading to turn logging off.
            global::Common.Logger.DontDoLogging = false;
            Registry.LocalMachine.DeleteSubKeyTree(Program.RegistryCMPC, false);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Saves a fresh instance straight to the file without going through Current, so the next
        /// Current read loads exactly what edit set.
        /// </summary>
        private static void WriteFile(Action<UserSettings> edit)
        {
            var settings = new UserSettings();
            edit(settings);
            UserSettings.SaveObject(settings, UserSettings.PathToSave);
        }

        /// <summary>
        /// Setting Current to null makes the getter read the file again; the tests check this with
        /// NotSame.
        /// </summary>
        private static UserSettings Reload()
        {
            UserSettings.Current = null;
            return UserSettings.Current;
        }

        [Fact]
        public void MissingFileGivesTheDefaultsAndSavesThem()
        {
            var settings = UserSettings.Current;

            // Reading Current with no file present writes the defaults out at once.
            Assert.True(File.Exists(UserSettings.PathToSave));
            Assert.Equal(2, settings.AdvancedSecureEraseLevel);
            Assert.Equal(2 * OneGig, settings.AdvancedRecycleMonitorSize);
            Assert.Equal("CMPC", settings.ProgramName);
            Assert.Equal("1.5.3.0", settings.Version);
            Assert.Contains(settings.LanguageSettings, l => l.Name == "en" && l.IsChecked);
            Assert.NotNull(settings.ScanStatistics);
            Assert.NotNull(settings.LastTimeScanned);
        }

        [Fact]
        public void SavedFileReadsBackEncrypted()
        {
            var settings = UserSettings.Current;
            settings.TotalCleaned = 1234;
            settings.DbVersion = "77";
            settings.LastTimeScanned.FindOrCreateByName("user").FoundSize = 500;
            settings.CleanStatistics.FindOrCreateByName("Cache").ActionsCount = 3;
            settings.Save();

            var read = Reload();

            Assert.NotSame(settings, read);
            Assert.Equal(1234, read.TotalCleaned);
            Assert.Equal("77", read.DbVersion);
            Assert.Equal(500, read.LastTimeScanned.FindOrCreateByName("user").FoundSize);
            Assert.Equal(3, read.CleanStatistics.FindOrCreateByName("Cache").ActionsCount);
            // The property name does not appear as text in the saved file.
            Assert.DoesNotContain("Preferences", File.ReadAllText(UserSettings.PathToSave));
        }

        [Fact]
        public void DatesAfterTheTwelfthReadBackInAMonthFirstCulture()
        {
            // Day 25 cannot be a month, so reading "dd.MM.yyyy" under en-US rules would fail or
            // swap fields; all four dates must still come back equal.
            var date = new DateTime(2026, 12, 25, 18, 30, 0);
            WriteFile(s => { s.Version = "1.5.3.0"; s.LastUpdatedDate = date; s.LastScanDate = date; s.PrivacyLastCheckDate = date; s.RegistryLastScanDate = date; s.DbVersion = "77"; });

            var read = UserSettings.Current;

            Assert.Equal("77", read.DbVersion);
            Assert.Equal(new[] { date, date, date, date }, new[] { read.LastUpdatedDate, read.LastScanDate, read.PrivacyLastCheckDate, read.RegistryLastScanDate });
        }

        [Fact]
        public void EditedCloneGoesBackOntoCurrentAndIsSaved()
        {
            var current = UserSettings.Current;
            // Clone(null) returns a separate copy: edits to it leave current alone until they are
            // copied back.
            UserSettings.TempCurrent = current.Clone(null);
            UserSettings.TempCurrent.EnableSounds = false;
            UserSettings.TempCurrent.LanguageSettings[0].IsChecked = false;

            Assert.True(current.EnableSounds);
            Assert.True(current.LanguageSettings[0].IsChecked);

            // Clone given a target writes the copy's values onto that target, the way OK applies
            // the preferences.
            UserSettings.TempCurrent.Clone(UserSettings.Current);
            UserSettings.Current.Save();
            var read = Reload();

            Assert.False(read.EnableSounds);
            // Found by name, so the check does not depend on where the list puts that language
            // after the reload.
            Assert.False(read.LanguageSettings.Find(l => l.Name == current.LanguageSettings[0].Name).IsChecked);
        }

        [Fact]
        public void FileOfANewerVersionIsRefusedAndLeftAsItIs()
        {
            // A version newer than the running 1.5.3.0.
            WriteFile(s => s.Version = "99.0.0.0");
            var bytes = File.ReadAllBytes(UserSettings.PathToSave);

            var settings = UserSettings.Current;

            // The refusal is flagged, the version is kept, logging is turned off and the file's
            // bytes stay the same.
            Assert.True(settings.HasFailture);
            Assert.Equal("99.0.0.0", settings.Version);
            Assert.True(global::Common.Logger.DontDoLogging);
            Assert.Equal(bytes, File.ReadAllBytes(UserSettings.PathToSave));
        }

        [Theory]
        [InlineData("1.0.1.0", true)]
        [InlineData("not a version", true)]
        [InlineData("1.5.3.0", false)]
        public void OlderOrUnreadableVersionIsRewrittenToTheRunningOne(string version, bool rewritten)
        {
            WriteFile(s => s.Version = version);

            var settings = UserSettings.Current;

            Assert.False(settings.HasFailture);
            Assert.Equal("1.5.3.0", settings.Version);
            Assert.Equal(rewritten, settings.LastUpdatedDate > DateTime.Now.AddDays(-1));
            Assert.Equal("1.5.3.0", Patcher.GetObject(UserSettings.PathToSave).Version);
        }

        [Fact]
        public void BadValuesAreClampedOnLoad()
        {
            // Both values lie outside what the settings accept.
            WriteFile(s => { s.AdvancedSecureEraseLevel = 9; s.AdvancedRecycleMonitorSize = 3 * OneGig; });

            var settings = UserSettings.Current;

            // An out-of-range erase level is set to 1.
            Assert.Equal(1, settings.AdvancedSecureEraseLevel);
            // 3 GB lies as far from 2 GB as from 4 GB: the lower step wins.
            Assert.Equal(2 * OneGig, settings.AdvancedRecycleMonitorSize);
            // 734003200 bytes is 700 MiB, and the closest step is index 2; negative sizes go to
            // index 0 and very large ones to index 8.
            Assert.Equal(2, UserSettings.FindClosestValueSliderIndex(734003200L));
            Assert.Equal(0, UserSettings.FindClosestValueSliderIndex(-5));
            Assert.Equal(8, UserSettings.FindClosestValueSliderIndex(100 * OneGig));
        }

        [Fact]
        public void OldFileIsMigratedAndReSigned()
        {
            // A file from 1.0.22 with the welcome screen off and a signature that does not match.
            WriteFile(s => { s.Version = "1.0.22"; s.ShowWelcomeScreen = false; s.SignatureH = "old"; });

            var patcher = new Patcher();
            Assert.True(patcher.EnsureNeedPatch());
            Assert.True(patcher.DoPatch());

            var patched = Patcher.GetObject(UserSettings.PathToSave);
            // The migration turns the welcome screen on, adds the extended-info entry and re-signs
            // the file for version 1.5.3 with a 52-character hash.
            Assert.True(patched.ShowWelcomeScreen);
            Assert.True(patcher.ExtendedInfo.ContainsKey("UsagePocessTimeAnalizAccumul"));
            Assert.Equal(52, patched.SignatureH.Length);
            Assert.Equal(Sign(new Version(1, 5, 3), patched), patched.SignatureH);
        }

        /// <summary>
        /// "1.5" parses with no build number, and System.Version orders that below "1.5.0", so it
        /// still gets the welcome-screen patch while "1.5.0" does not; "x.y" does not parse and
        /// nothing runs.
        /// </summary>
        [Theory]
        [InlineData("1.0.49", true, false, true)]
        [InlineData("1.5", true, false, true)]
        [InlineData("1.5.0", true, false, false)]
        [InlineData("1.5.3.0", false, false, false)]
        [InlineData("x.y", false, false, false)]
        public void OnlyThePatchesAfterTheFilesVersionRun(string version, bool needPatch, bool extendedInfo, bool welcomeForced)
        {
            // Welcome screen off first, so a true value afterwards can only come from a patch.
            WriteFile(s => { s.Version = version; s.ShowWelcomeScreen = false; });

            var patcher = new Patcher();
            Assert.Equal(needPatch, patcher.EnsureNeedPatch());
            if (needPatch)
                Assert.True(patcher.DoPatch());

            // None of these versions gets the extended info; the 1.0.22 file in the test above
            // does.
            Assert.Equal(extendedInfo, patcher.ExtendedInfo.Count > 0);
            Assert.Equal(welcomeForced, Patcher.GetObject(UserSettings.PathToSave).ShowWelcomeScreen);
        }

        [Fact]
        public void SignatureCoversTheFilesPlainValuesOnly()
        {
            var settings = new UserSettings { ProgramName = "CMPC", LanguageSettings = new LanguageList() };
            var signature = Sign(new Version(1, 5, 3), settings);

            // Changing only case and surrounding spaces of ProgramName, adding a language and
            // setting SignatureH must all leave the hash unchanged.
            settings.ProgramName = " cmpc ";
            settings.LanguageSettings.Add(new LocaleViewModel { Name = "de" });
            settings.SignatureH = signature;
            Assert.Equal(signature, Sign(new Version(1, 5, 3), settings));

            // A different ProgramName value must change it.
            settings.ProgramName = "other";
            Assert.NotEqual(signature, Sign(new Version(1, 5, 3), settings));
        }

        private static string Sign(Version version, UserSettings settings)
        {
            // ComputeHash is non-public, so it is reached by reflection; its arguments are the
            // version, the settings type, the object and a null last argument.
            var computeHash = typeof(Patcher).GetMethod("ComputeHash", BindingFlags.NonPublic | BindingFlags.Instance);
            return (string)computeHash.Invoke(new Patcher(), new object[] { version, typeof(UserSettings), settings, null });
        }

        [Fact]
        public void RemoteConfigurationIsFetchedAndApplied()
        {
            var savedUrl = RemoteConfigurationSettings.ServerUrl;
            // A local HTTP server that answers with this JSON; setting Configuration to null makes
            // requests fail.
            using (var server = new RemoteConfigurationServerStandIn("{\"__RCR__\": 3, \"sofjd\": 45, \"ContactUsPage\": \"http://127.0.0.1/contact\"}"))
            {
                RemoteConfigurationSettings.ServerUrl = server.Url;
                var settings = new UserSettings();

                Assert.Equal(RemoteConfigurationState.OK, settings.UpdateFromRemoteConfig().Result);
                Assert.Equal(45, settings.SpecialOfferForJackDiscount);
                Assert.Equal(3, settings.RemoteConfigurationRevision);
                Assert.Equal("http://127.0.0.1/contact", settings.ContactUsPage);
                // A new settings object asks for revision 0.
                Assert.EndsWith("?revision=0", server.Requests[0]);

                // Clearing the finished task lets the next call send a new request; three calls
                // make the three requests counted up to Requests[2].
                settings.CleanUpdatingFromRemoteConfigTask();
                Assert.Equal(RemoteConfigurationState.OkWithoutChangesLocally, settings.UpdateFromRemoteConfig().Result);

                // A failed fetch leaves the settings as they are.
                server.Configuration = null;
                settings.SpecialOfferForJackDiscount = 10;
                settings.CleanUpdatingFromRemoteConfigTask();
                Assert.Equal(RemoteConfigurationState.ConnectionError, settings.UpdateFromRemoteConfig().Result);
                Assert.Equal(10, settings.SpecialOfferForJackDiscount);
                // The third request carries revision 3, taken from the first answer's __RCR__.
                Assert.EndsWith("?revision=3", server.Requests[2]);
            }
            RemoteConfigurationSettings.ServerUrl = savedUrl;
        }

        [Fact]
        public void UpdateCheckRemindsAfterFourteenDays()
        {
            var settings = new UserSettings();
            // With no program key yet, turning checking off creates the key and stamps now.
            settings.CheckForUpdatesAutomaticallySave(false);
            Assert.False(settings.CheckCheckForUpdatesAutomatically());

            using (var key = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true))
                key.SetValue("LastTimeCheckedForUpdates", DateTime.UtcNow.AddDays(-15).ToString());
            // 15 days have passed since the stamp, more than the 14-day limit, so a reminder is
            // due.
            Assert.True(settings.CheckCheckForUpdatesAutomatically());
            // An earlier stamp is kept.
            settings.CheckForUpdatesAutomaticallySave(false);
            Assert.True(settings.CheckCheckForUpdatesAutomatically());

            using (var key = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true))
                key.SetValue("LastTimeCheckedForUpdates", DateTime.UtcNow.AddDays(-13).ToString());
            // 13 days is under the limit.
            Assert.False(settings.CheckCheckForUpdatesAutomatically());

            using (var key = Registry.LocalMachine.OpenSubKey(Program.RegistryCMPC, true))
                key.SetValue("LastTimeCheckedForUpdates", DateTime.UtcNow.AddDays(-30).ToString());
            // Afterwards no reminder is due even though the stamp was 30 days old.
            settings.CheckForUpdatesAutomaticallyWithoutRemainder();
            Assert.False(settings.CheckCheckForUpdatesAutomatically());
        }
    }
}
