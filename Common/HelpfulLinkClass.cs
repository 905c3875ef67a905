using System;
using System.Diagnostics;
using System.IO;

namespace Common
{    
    /// <summary>
    /// Класс который помогает работать с фунциями перехода по сылкам    
    /// </summary>
    public class HelpfulClass
    {
        /// <summary>
        /// Классический конструктор
        /// </summary>
        public HelpfulClass()
        {
        }

        /// <summary>
        /// Открыть ссылку
        /// </summary>
        /// <param name="lnk">ссылка</param>
        /// <returns></returns>
        public static bool SafeStartBrowserLink(string lnk)
        {
            // Process.Start hands the link to the shell, which opens it with the default handler.
            try
            {
                System.Diagnostics.Process.Start(lnk);
                return true;
            }
            catch
            {
                // If that throws, the link is passed to Internet Explorer under Program Files. The
                // method returns false only when both starts throw.
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Internet Explorer\iexplore.exe", lnk));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Starts the prepared process; false when it cannot be started.
        /// </summary>
        public static bool SafeStartProcess(Process process)
        {
            try
            {
                return process.Start();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Path of a shell folder by its CSIDL number (Environment.SpecialFolder uses the same numbers).
        /// </summary>
        public static string GetSpecialFolderPath(CSIDL folder)
        {
            return Environment.GetFolderPath((Environment.SpecialFolder)folder);
        }

        /// <summary>
        /// Writes a shell link (.lnk) at shortcutPath that starts targetPath with arguments.
        /// </summary>
        public static void CreateShortcut(string shortcutPath, string targetPath, string arguments)
        {
            dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("WScript.Shell", true));
            dynamic shortcut = shell.CreateShortcut(shortcutPath);
            shortcut.TargetPath = targetPath;
            shortcut.Arguments = arguments ?? string.Empty;
            shortcut.WorkingDirectory = Path.GetDirectoryName(targetPath);
            shortcut.Save();
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }
    }

    /// <summary>
    /// Shell folder numbers (CSIDL) the callers ask for.
    /// </summary>
    public enum CSIDL
    {
        CSIDL_STARTUP = 0x0007,
        CSIDL_COMMON_STARTUP = 0x0018
    }
}
