using System;

namespace Alvario.Infrastructure.Uninstall.Interfaces
{
    /// <summary>
    /// One installed program as read from the uninstall registry keys or the Store packages.
    /// </summary>
    public interface IInstalledProgramModel
    {
        UninstallTypes Types { get; }

        /// <summary>
        /// Display name, trimmed.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Name as the source gives it: DisplayName for a Win32 program, the package full name for
        /// a Store package.
        /// </summary>
        string NameRaw { get; }

        /// <summary>
        /// First word of the name.
        /// </summary>
        string ShortName { get; }

        bool IsSameShortNameExistInInstalledPrograms { get; }

        string Publisher { get; set; }

        string InstallLocation { get; set; }

        string DisplayIcon { get; set; }

        [Obsolete]
        string IconPath { get; set; }

        string BranchName { get; }

        string UninstallString { get; }

        /// <summary>
        /// The uninstaller executable taken from UninstallString.
        /// </summary>
        string UninstallFileString { get; }

        /// <summary>
        /// The uninstaller's arguments taken from UninstallString.
        /// </summary>
        string Arguments { get; }

        /// <summary>
        /// The WindowsInstaller value of the uninstall key; "1" for a Windows Installer package.
        /// </summary>
        string WindowsInstaller { get; }

        /// <summary>
        /// Full path of the uninstall key, e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\...\Uninstall\App".
        /// </summary>
        string RegistryPath { get; }

        /// <summary>
        /// EstimatedSize from the registry, in kilobytes; 0 when not given.
        /// </summary>
        long Size { get; }
    }
}
