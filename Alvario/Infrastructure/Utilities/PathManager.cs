using System;
using System.IO;

namespace Alvario.Infrastructure.Utilities
{
    /// <summary>
    /// Where the program keeps its own files: beside its settings in the common application data
    /// folder.
    /// </summary>
    public static class PathManager
    {
        /// <summary>
        /// The debug-mode settings file. Its folder is created when missing, so a missing file is
        /// the only thing a first read finds.
        /// </summary>
        public static string DebugModeBinaryPath
        {
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CleanMyPC";
                Directory.CreateDirectory(folder);
                return folder + @"\DebugMode.bin";
            }
        }
    }
}
