using System;
using Microsoft.Win32;

namespace Alvario.Common
{
    /// <summary>
    /// The program's side of the activation SDK. Counts the program's launches (the first check
    /// in a run counts one launch in the program's registry key) and holds the language the SDK's
    /// windows use. It activates nothing.
    /// </summary>
    public class DevMateCmpc
    {
        private const string KeyPath = "Software\\Alvario_Persona_Edition";

        private static readonly DevMateCmpc _current = new DevMateCmpc();

        private bool _checked;

        public static DevMateCmpc Current
        {
            get { return _current; }
        }

        public void CheckDevMate()
        {
            lock (this)
            {
                if (_checked)
                    return;
                _checked = true;
            }

            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(KeyPath))
                    key.SetValue("AppLaunchTotal", GetAppLaunchTotal() + 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Launches counted so far; 0 when none could be counted.
        /// </summary>
        public int GetAppLaunchTotal()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(KeyPath))
                {
                    int total;
                    if (key != null && int.TryParse(Convert.ToString(key.GetValue("AppLaunchTotal")), out total))
                        return total;
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        public string Localization { get; private set; }

        public void SetLocalization(string language)
        {
            Localization = language;
        }

        /// <summary>
        /// Before the SDK's update window: the launch is counted and the updater speaks the
        /// program's language.
        /// </summary>
        public void CheckUpdates()
        {
            CheckDevMate();
            DevMateKit.DMUpdates.API.DMUpdatesFrameworkSettings.Localization = Localization;
        }

        /// <summary>
        /// True on the program's first start on this machine: the first call leaves the value
        /// "FirstStartChecked" in the program's registry key, later calls find it. True also when
        /// the key can't be opened.
        /// </summary>
        public static bool IsFirstStartCheck()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(CleanMyPC.Program.RegistryCMPC))
                {
                    if (key.GetValue("FirstStartChecked") != null)
                        return false;
                    key.SetValue("FirstStartChecked", 1);
                }
            }
            catch (Exception)
            {
            }
            return true;
        }
    }
}
