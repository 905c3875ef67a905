using System;
using Microsoft.Win32;

namespace Alvario.Common
{
    /// <summary>
    /// The program's side of the activation and updates SDK. Minimal form for the settings: the
    /// language the SDK's windows use and the first-start check. It activates nothing.
    /// </summary>
    public class DevMateCmpc
    {
        private static readonly DevMateCmpc current = new DevMateCmpc();

        public static DevMateCmpc Current
        {
            get { return current; }
        }

        public string Localization { get; private set; }

        public void SetLocalization(string language)
        {
            Localization = language;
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
