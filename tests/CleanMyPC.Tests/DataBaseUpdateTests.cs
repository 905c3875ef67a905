/*
 * Tests installing a downloaded rules database by pointing the static UserSettings paths at a temp
 * folder and seeding a base of version 5.0. Replace either writes only the temporary copy or
 * replaces the live base, and Installed then saves the version and date to the settings file.
 * UserSettings and the loaded base are process-wide state, so Dispose restores the saved paths,
 * clears the cached settings and reloads the base from the real path.
 */
using System;
using System.IO;
using System.Xml;
using CleanMyPC.Common;
using CleanMyPC.Common.UpdateCore;
using CleanMyPC.Windows;
using SearchHelper;
using Xunit;

namespace CleanMyPC.Tests
{
    /// <summary>
    /// Installing a downloaded rules database, as the update window does after the check.
    /// </summary>
    public class DataBaseUpdateTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own GUID folder for the settings file and both base files.
        /// </summary>
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        /// <summary>
        /// Field initializers run before the constructor body, so the real paths are captured
        /// before they are overwritten.
        /// </summary>
        private readonly string _savedSettings = UserSettings.PathToSave;
        private readonly string _savedBase = UserSettings.PathToXmlBase;
        private readonly string _savedTempBase = UserSettings.PathToTempXmlBase;

        public DataBaseUpdateTests()
        {
            UserSettings.PathToSave = Path.Combine(_folder, "Settings.bin");
            UserSettings.PathToXmlBase = Path.Combine(_folder, "programbase.xml");
            UserSettings.PathToTempXmlBase = Path.Combine(_folder, "temp_programbase.xml");
            UserSettings.CanUpdateFromRemoteConfiguration = false;
            // Clearing both caches makes the next access load from the new paths.
            UserSettings.Current = null;
            UserSettings.TempCurrent = null;
            File.WriteAllText(UserSettings.PathToXmlBase, "<base version=\"5.0\" />");
        }

        public void Dispose()
        {
            UserSettings.Current = null;
            UserSettings.PathToSave = _savedSettings;
            UserSettings.PathToXmlBase = _savedBase;
            UserSettings.PathToTempXmlBase = _savedTempBase;
            UserSettings.CanUpdateFromRemoteConfiguration = true;
            // Reloads the base from the restored path, so the static base no longer holds the
            // test's 5.1.
            ScannerMasterClass.LoadBase(true);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DataBaseUpdateReplacesTheRulesAndSavesItsVersion()
        {
            string downloaded = Path.Combine(_folder, "1a2b3c4dprogrambase.xml");
            File.WriteAllText(downloaded, "<base version=\"5.1\" />");
            var xml = new XmlDocument();
            xml.LoadXml("<enclosure url=\"http://127.0.0.1/programbase.xml\" type=\"DataBase\" version=\"5.1\" />");
            // The enclosure carries type DataBase and version 5.1; Installed takes the version
            // from it.
            var item = new DSAStructure { FilePath = downloaded, Ecnlosure = new CmmXMLEnclosure(xml.DocumentElement) };

            // While a program update is installed with it, only the temporary copy is written.
            Assert.False(DataBaseUpdate.Replace(item, true));
            Assert.Contains("5.1", File.ReadAllText(UserSettings.PathToTempXmlBase));
            Assert.Contains("5.0", File.ReadAllText(UserSettings.PathToXmlBase));

            // Taken a minute early, so a coarse clock cannot make the later-than check fail.
            DateTime before = DateTime.Now.AddMinutes(-1);
            // With no program update alongside, the live base is replaced and true is returned.
            Assert.True(DataBaseUpdate.Replace(item, false));
            DataBaseUpdate.Installed(item.Ecnlosure);

            Assert.Equal("5.1", ScannerMasterClass.LoadBase(false).Version);
            // Clearing the cache makes Current read Settings.bin again, which shows the version
            // and date were saved and not only held in memory.
            UserSettings.Current = null;
            Assert.Equal("5.1", UserSettings.Current.DbVersion);
            Assert.True(UserSettings.Current.LastUpdatedDate > before);
        }
    }
}
