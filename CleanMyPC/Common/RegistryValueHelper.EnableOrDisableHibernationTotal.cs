using System;
using Microsoft.Win32;

namespace CleanMyPC.Common
{
    public static partial class RegistryValueHelper
    {
        /// <summary>
        /// Counts one switch of hibernation (on or off) in the program's registry key and returns
        /// how many came before it, so the first switch gives 0.
        /// </summary>
        public static int EnableOrDisableHibernationTotal()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\Alvario_Persona_Edition"))
                {
                    int total;
                    int.TryParse(Convert.ToString(key.GetValue("EnableOrDisableHibernationTotal")), out total);
                    key.SetValue("EnableOrDisableHibernationTotal", total + 1);
                    return total;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
