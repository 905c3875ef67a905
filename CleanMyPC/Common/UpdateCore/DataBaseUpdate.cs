using System;
using System.IO;
using CleanMyPC.Windows;
using SearchHelper;

namespace CleanMyPC.Common.UpdateCore
{
    /// <summary>
    /// Installs a downloaded rules database (a feed item of type "DataBase"); the update window's
    /// steps, kept out of the window.
    /// </summary>
    public static class DataBaseUpdate
    {
        /// <summary>
        /// Copies the downloaded file over the program's database, or over its temporary copy
        /// (makeTempFile) while a program update is installed with it. True when the program's
        /// database was replaced; a failed copy throws.
        /// </summary>
        public static bool Replace(DSAStructure item, bool makeTempFile)
        {
            string dir = string.Empty;
            if (!makeTempFile)
                dir = UserSettings.PathToXmlBase;
            else
                dir = UserSettings.PathToTempXmlBase;

            if (dir != string.Empty)
            {
                File.Copy(item.FilePath, dir, true);
                return !makeTempFile;
            }
            return false;
        }

        /// <summary>
        /// Saves the replaced database's version and the update date, and reads the rules again.
        /// </summary>
        public static void Installed(CmmXMLEnclosure enclosure)
        {
            UserSettings.Current.DbVersion = enclosure.Version;
            // The preferences' copy exists only while they are open.
            if (UserSettings.TempCurrent != null)
                UserSettings.TempCurrent.DbVersion = enclosure.Version;
            UserSettings.Current.LastUpdatedDate = DateTime.Now;
            UserSettings.Current.Save();
            ProgramBase localBase = ScannerMasterClass.LoadBase(true);
        }
    }
}
