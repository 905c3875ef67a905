using System.IO;
using System.Reflection;

namespace Alvario.Modules.Uninstall.Properties
{
    /// <summary>
    /// Text resources of the uninstall module, embedded from this folder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// ForbiddenToUninstallPrograms.xml: the programs the uninstaller refuses to remove.
        /// </summary>
        internal static string ForbiddenToUninstallPrograms
        {
            get { return Read("Alvario.Modules.Uninstall.Properties.ForbiddenToUninstallPrograms.xml"); }
        }

        private static string Read(string name)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
