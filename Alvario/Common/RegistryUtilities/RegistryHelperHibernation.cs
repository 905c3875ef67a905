using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// The Hibernation screen's reads and switch, done the way Windows does them: the power
    /// settings key says whether hibernation is on, the hibernation file (hiberfil.sys at the root
    /// of the system drive) holds the space it takes, and powercfg switches it on or off (which
    /// creates or deletes the file).
    /// </summary>
    public partial class RegistryHelper
    {
        private const string PowerKeyPath = @"SYSTEM\CurrentControlSet\Control\Power";

        public RegistryKey rkHKLM = Registry.LocalMachine;

        /// <summary>
        /// The size in bytes of the hibernation file (hiberfil.sys at the root of the system
        /// drive); 0 when there is none or it can't be read.
        /// </summary>
        public long GetHiberfileSize()
        {
            try
            {
                string drive = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.Windows));
                var file = new FileInfo(Path.Combine(string.IsNullOrEmpty(drive) ? "C:\\" : drive, "hiberfil.sys"));
                return file.Exists ? file.Length : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// True when the power settings have hibernation on (HibernateEnabled not 0).
        /// </summary>
        public bool IsHibernateFileEnabled()
        {
            using (RegistryKey key = rkHKLM.OpenSubKey(PowerKeyPath))
            {
                return key != null && Convert.ToInt32(key.GetValue("HibernateEnabled", 0)) != 0;
            }
        }

        /// <summary>
        /// Turns hibernation off, which deletes the hibernation file; false when powercfg fails.
        /// </summary>
        public bool DeleteHibernateFile()
        {
            return RunPowercfg("/hibernate off");
        }

        /// <summary>
        /// Turns hibernation on, which creates the hibernation file; false when powercfg fails.
        /// </summary>
        public bool EnableHibernateFile()
        {
            return RunPowercfg("/hibernate on");
        }

        private static bool RunPowercfg(string arguments)
        {
            try
            {
                var startInfo = new ProcessStartInfo(Path.Combine(Environment.SystemDirectory, "powercfg.exe"), arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false
                };
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                // No powercfg on this system, or not allowed to run it.
                return false;
            }
        }
    }
}
