using System;
using Microsoft.Win32;

namespace CleanMyPC.Common
{
    public static partial class RegistryValueHelper
    {
        /// <summary>
        /// The full scans finished before this one (0 for the first), counted in
        /// HKLM\Software\Alvario_Persona_Edition FullScanTotal; this scan is counted too.
        /// </summary>
        public static int FullScanTotal()
        {
            int total = 0;
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey("Software\\Alvario_Persona_Edition"))
                {
                    int.TryParse(Convert.ToString(key.GetValue("FullScanTotal")), out total);
                    key.SetValue("FullScanTotal", total + 1);
                }
            }
            catch (Exception)
            {
            }
            return total;
        }
    }
}
