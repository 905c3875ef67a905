using System.Security.Principal;
using Microsoft.Win32;

namespace Common
{
    public class DebugMode
    {
        /// <summary>
        /// True only when HKLM\Software\MiroTra holds IsGADebug parsing to exactly 1; a missing
        /// key, missing value, non-number or any other number gives false.
        /// </summary>
        static public bool IsGADebug()
        {          
            using (RegistryKey rkUninstall = Registry.LocalMachine.OpenSubKey(@"Software\MiroTra"))
            {
                if (rkUninstall != null)
                {
                    object path = rkUninstall.GetValue("IsGADebug");
                    if (path != null)
                    {
                        int val = 0;
                        // ToString covers both DWORD and string registry values, so "1" and 1 both
                        // count.
                        if (int.TryParse(path.ToString(), out val))
                        {
                            if (val == 1)
                                return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Same rule as IsGADebug, reading the IsMiroTraDebug value instead.
        /// </summary>
        static public bool IsMiroTraDebug()
        {          
            using (RegistryKey rkUninstall = Registry.LocalMachine.OpenSubKey(@"Software\MiroTra"))
            {
                if (rkUninstall != null)
                {
                    object path = rkUninstall.GetValue("IsMiroTraDebug");
                    if (path != null)
                    {
                        int val = 0;
                        if (int.TryParse(path.ToString(), out val))
                        {
                            if (val == 1)
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
