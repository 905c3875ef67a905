using System.IO;
using CleanMyPC.Common;

namespace CleanMyPC
{
    /// <summary>
    /// The program's own files.
    /// </summary>
    public static class Project
    {
        /// <summary>
        /// The text file beside the settings file where the start writes what kept its
        /// single-instance service from starting.
        /// </summary>
        public static string SetingsFilePath
        {
            get { return Path.ChangeExtension(UserSettings.PathToSave, ".log"); }
        }
    }
}
