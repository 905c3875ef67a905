namespace Alvario.Modules.Uninstall.ApplicationUninstaller
{
    using System;
    using Alvario.Infrastructure.Uninstall.Interfaces;

    /// <summary>
    ///     Base of the uninstallers: runs the uninstall of one program and then checks whether it
    ///     is gone.
    /// </summary>
    public abstract class ProgramUninstaller
    {
        /// <summary>
        ///     Told the name of the process (or uninstaller description) being waited for.
        /// </summary>
        private readonly Action<string> onWaitedProcessChanged;

        protected ProgramUninstaller(Action<string> onWaitedProcessChanged)
        {
            this.onWaitedProcessChanged = onWaitedProcessChanged;
        }

        /// <summary>
        ///     Uninstalls the program and returns true when it is no longer installed afterwards.
        /// </summary>
        public bool Uninstall(IInstalledProgramModel installedProgramModel)
        {
            this.ProcessProgramUninstallation(installedProgramModel);
            return !this.VerifyIfProgramIsInstalled(installedProgramModel);
        }

        protected abstract void ProcessProgramUninstallation(IInstalledProgramModel installedProgramModel);

        protected abstract bool VerifyIfProgramIsInstalled(IInstalledProgramModel installedProgramModel);

        protected void RaiseWaitedProcessChanged(string waitedProcessName)
        {
            this.onWaitedProcessChanged?.Invoke(waitedProcessName);
        }
    }
}
