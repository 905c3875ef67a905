using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Modules.Uninstall.AvailablePrograms
{
    /// <summary>
    /// The installed programs the uninstall screen lists.
    /// </summary>
    public interface IAvailableProgramsViewModel
    {
        /// <summary>
        /// Raised while the found programs are being read.
        /// </summary>
        event EventHandler<ProgressEventArgs> ScanProgress;

        /// <summary>
        /// Raised when the programs are found and again when all of them are listed.
        /// </summary>
        event EventHandler<ScanCompletedEventArgs> ScanCompleted;

        /// <summary>
        /// Raised when uninstalled programs have left the list.
        /// </summary>
        event EventHandler<ScanCompletedEventArgs> UninstallCompleted;

        /// <summary>
        /// The list as shown; changed on the UI thread.
        /// </summary>
        ObservableCollection<IInstalledProgramViewModel> View { get; }

        /// <summary>
        /// Every program read by the last scan, including those not shown yet.
        /// </summary>
        List<IInstalledProgramViewModel> Temp { get; }

        long TotalFoundTemp { get; }

        /// <summary>
        /// True once the scan has found the programs (their details may still be read).
        /// </summary>
        bool IsBackgraundScanCompleted { get; }

        /// <summary>
        /// Starts a new scan, stopping the one running.
        /// </summary>
        void Refresh();

        void Stop();

        /// <summary>
        /// Picks the listed program that stands for the model (and only it); null when it is not
        /// listed.
        /// </summary>
        IInstalledProgramViewModel SelectedInstalledProgram(IInstalledProgramModel installedProgramModel);

        /// <summary>
        /// Takes the programs out of the list.
        /// </summary>
        void RemoveUninstallObjectRange(int sesionId, List<IInstalledProgramModel> installedProgramModels);
    }
}
