using System;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Uninstall.InstalledProgram;

namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// Base of the program explorers: turns the properties read for one program into its model.
    /// </summary>
    public abstract class ExplorerBase
    {
        /// <summary>
        /// Builds the model of one program. A Win32 program is read from the values of its
        /// uninstall key, a Store package from the properties of its AppX package. name, when
        /// given, replaces the name the properties hold.
        /// </summary>
        protected IInstalledProgramModel SetProperty(AppObject appObject, UninstallTypes uninstallType, string name)
        {
            if (uninstallType == UninstallTypes.WinStore)
            {
                return new InstalledProgramModel(
                    uninstallType,
                    appObject.GetValue("PackageFullName"),
                    name ?? appObject.GetValue("Name"))
                {
                    Publisher = appObject.GetValue("Publisher"),
                    InstallLocation = appObject.GetValue("InstallLocation")
                };
            }

            // An entry without a DisplayName is named by its uninstall key.
            var displayName = appObject.GetValue("DisplayName");
            long estimatedSize;
            long.TryParse(appObject.GetValue("EstimatedSize"), out estimatedSize);

            return new InstalledProgramModel(
                uninstallType,
                displayName,
                name ?? (string.IsNullOrWhiteSpace(displayName) ? appObject.GetValue("EntryKey") : displayName.Trim()))
            {
                Publisher = appObject.GetValue("Publisher"),
                InstallLocation = appObject.GetValue("InstallLocation"),
                DisplayIcon = appObject.GetValue("DisplayIcon"),
                UninstallString = appObject.GetValue("UninstallString"),
                WindowsInstaller = appObject.GetValue("WindowsInstaller"),
                RegistryPath = appObject.GetValue("Key"),
                Size = estimatedSize
            };
        }
    }
}
