using System;
using Microsoft.Win32;

namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// Flags the screens keep in the program's registry key (HKEY_LOCAL_MACHINE), such as whether a
    /// screen still shows its tutorial.
    /// </summary>
    public partial class RegistryHelper
    {
        private const string DataKeyPath = "Software\\Alvario_Persona_Edition";

        /// <summary>
        /// Stores the flag; false when the key cannot be written.
        /// </summary>
        public static bool SetDataValue(string valueName, bool value)
        {
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(DataKeyPath))
                {
                    key.SetValue(valueName, value.ToString());
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True until the flag is stored as false: a screen shows its tutorial until it is turned
        /// off.
        /// </summary>
        public static bool CheckTutorialBoolValue(string valueName)
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(DataKeyPath))
                {
                    bool value;
                    return key == null || !bool.TryParse(Convert.ToString(key.GetValue(valueName)), out value) || value;
                }
            }
            catch (Exception)
            {
                return true;
            }
        }
    }
}
