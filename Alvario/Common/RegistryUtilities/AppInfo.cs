namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// One installed program as an uninstall registry key describes it. RegistryReader fills each
    /// property marked with GetSpecialNames from the registry values named there.
    /// </summary>
    public class AppInfo
    {
        /// <summary>
        /// Full path of the program's uninstall key.
        /// </summary>
        public string KeyNameRegistry { get; set; }

        [GetSpecialNames("DisplayName")]
        public string Name { get; set; }

        [GetSpecialNames("UninstallString")]
        public string UninstallString { get; set; }
    }
}
