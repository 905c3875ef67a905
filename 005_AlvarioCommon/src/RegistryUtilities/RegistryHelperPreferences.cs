using Microsoft.Win32;

namespace Alvario.Common.RegistryUtilities
{
    public partial class RegistryHelper
    {
        /// <summary>
        /// HKEY_LOCAL_MACHINE, where the preferences and the update window read the program's
        /// installed version and product code.
        /// </summary>
        public RegistryKey rkHKLM
        {
            get { return Registry.LocalMachine; }
        }
    }
}
