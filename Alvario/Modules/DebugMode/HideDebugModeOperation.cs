using Alvario.Common;
using Alvario.Infrastructure.Interfaces;
using Microsoft.Win32;

namespace Alvario.Modules.DebugMode
{
    /// <summary>
    /// Hides debug mode: removes the stored registry value that turns it on, so the program
    /// starts without it after the restart the panel offers.
    /// </summary>
    internal class HideDebugModeOperation : IHideDebugModeOperation
    {
        public void Initialize()
        {
        }

        public void Run()
        {
        }

        public void ResetStoreValue()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(AppConstants.SMC_DBG_REG_PATH, true))
            {
                if (key != null)
                {
                    key.DeleteValue(AppConstants.DEBUG_VALUE_NAME, false);
                }
            }
        }
    }
}
