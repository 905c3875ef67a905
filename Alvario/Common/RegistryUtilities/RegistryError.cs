namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// A registry entry that points at a file that no longer exists.
    /// </summary>
    public class RegistryError
    {
        /// <summary>
        /// The program's display name, or the name of the startup value.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Full path of the key, e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\...\Uninstall\App".
        /// </summary>
        public string KeyPath { get; set; }

        /// <summary>
        /// The value that names the file; null when the whole key is the entry.
        /// </summary>
        public string ValueName { get; set; }

        /// <summary>
        /// The missing file.
        /// </summary>
        public string FilePath { get; set; }
    }
}
