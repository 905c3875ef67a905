using System;
using System.IO;

namespace Alvario.Common.RegistryUtilities
{
    public partial class RegistryHelper
    {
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
    }
}
