namespace Alvario.Modules.Uninstall.ApplicationUninstaller
{
    using System;
    using System.Linq;
    using System.Management.Automation;
    using System.Management.Automation.Language;
    using System.Management.Automation.Runspaces;
    using Alvario.Infrastructure.Uninstall.Interfaces;

    /// <summary>
    ///     Uninstaller application windows store.
    /// </summary>
    /// <seealso cref="ProgramUninstaller" />
    internal class UninstallerWinStore : ProgramUninstaller
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UninstallerWinStore"/> class.
        /// </summary>
        /// <param name="onWaitedProcessChanged">On wiated process changed</param>
        public UninstallerWinStore(Action<string> onWaitedProcessChanged)
            : base(onWaitedProcessChanged)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Process program uuninstallation
        /// </summary>
        /// <param name="installedProgramModel">Installed program model</param>
        protected override void ProcessProgramUninstallation(IInstalledProgramModel installedProgramModel)
        {
            try
            {
                // An empty name is raised because store apps have no process to follow.
                this.RaiseWaitedProcessChanged(string.Empty);
                using (var runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();
                    using (var powershell = PowerShell.Create())
                    {
                        powershell.Runspace = runspace;
                        // The package name goes in single-quoted and escaped so characters in it
                        // cannot be read as script syntax.
                        powershell.AddScript("Remove-AppxPackage " + QuotePackageName(installedProgramModel.NameRaw) + "");
                        var output = powershell.Invoke();
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Verifies if program is installed.
        /// </summary>
        /// <param name="installedProgramModel">Installed program model</param>
        /// <returns>Returns true if the selected item is installed</returns>
        protected override bool VerifyIfProgramIsInstalled(IInstalledProgramModel installedProgramModel)
        {
            // Any error, such as PowerShell being unavailable, falls through and reports the
            // package as still installed.
            try
            {
                using (var runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();
                    using (var powershell = PowerShell.Create())
                    {
                        powershell.Runspace = runspace;
                        var outputCollection = powershell.AddScript("Get-AppxPackage " + QuotePackageName(installedProgramModel.NameRaw));
                        // No output from Get-AppxPackage means no matching package remains.
                        if (outputCollection.Invoke().ToList().Count == 0)
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return true;
        }

        /// <summary>
        /// Quotes the package name as a literal script argument.
        /// </summary>
        /// <param name="packageName">The package name.</param>
        /// <returns>Returns the quoted package name.</returns>
        private static string QuotePackageName(string packageName)
        {
            // Null or empty names are passed through unquoted, so the command runs with no package
            // argument.
            if (string.IsNullOrEmpty(packageName))
            {
                return packageName;
            }

            // Embedded single quotes are doubled by the escape call, e.g. a'b becomes 'a''b'.
            return "'" + CodeGeneration.EscapeSingleQuotedStringContent(packageName) + "'";
        }

        #endregion
    }
}
