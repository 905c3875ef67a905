/*
 * Builds the uninstall screen's list of installed programs. Refresh cancels the running scan,
 * numbers a new session and runs Scan on a long-running task. Scan resolves the explorer, drops
 * forbidden programs and replaces Temp. It raises ScanCompleted (false), then adds one view model
 * at a time to Temp while posting the same add to View through the captured context, with progress
 * after each. It raises ScanCompleted (true) at the end. Temp is written on the worker, while View
 * changes only through Post. SelectedInstalledProgram and RemoveUninstallObjectRange work on Temp.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall.Data;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledProgram;
using Microsoft.Practices.Unity;

namespace Alvario.Modules.Uninstall.AvailablePrograms
{
    /// <summary>
    /// Lists the installed programs through the registered IInstalledProgramsExplorer, leaving out
    /// those forbidden to uninstall. The scan runs on a worker thread; the events are raised there
    /// and the shown list (View) is changed on the UI thread (the context of the last refresh
    /// asked there).
    /// </summary>
    public class AvailableProgramsViewModel : ViewModelBase, IAvailableProgramsViewModel
    {
        private readonly IUnityContainer container;
        /// <summary>
        /// Taken in the constructor and replaced by a Refresh called on a thread that has a
        /// context; when null, Post runs actions inline.
        /// </summary>
        private SynchronizationContext synchronizationContext;
        /// <summary>
        /// Source of the latest scan; Stop cancels it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        private bool isBackgraundScanCompleted;
        /// <summary>
        /// Bumped on each Refresh and passed to the explorer as the scan's session.
        /// </summary>
        private int sesionId;
        private long totalFoundTemp;

        public AvailableProgramsViewModel(IUnityContainer container)
        {
            this.container = container;
            synchronizationContext = SynchronizationContext.Current;
            View = new ObservableCollection<IInstalledProgramViewModel>();
            Temp = new List<IInstalledProgramViewModel>();
        }

        public event EventHandler<ProgressEventArgs> ScanProgress;

        public event EventHandler<ScanCompletedEventArgs> ScanCompleted;

        public event EventHandler<ScanCompletedEventArgs> UninstallCompleted;

        public ObservableCollection<IInstalledProgramViewModel> View { get; }

        public List<IInstalledProgramViewModel> Temp { get; private set; }

        public long TotalFoundTemp
        {
            get { return totalFoundTemp; }
            private set
            {
                totalFoundTemp = value;
                RaisePropertyChanged("TotalFoundTemp");
            }
        }

        public bool IsBackgraundScanCompleted
        {
            get { return isBackgraundScanCompleted; }
            private set
            {
                isBackgraundScanCompleted = value;
                RaisePropertyChanged("IsBackgraundScanCompleted");
            }
        }

        public void Refresh()
        {
            // The screen may be made before the UI thread has its context; a refresh asked from
            // a worker keeps the one it has.
            if (SynchronizationContext.Current != null)
            {
                synchronizationContext = SynchronizationContext.Current;
            }
            Stop();
            // Kept in a local so the task keeps this scan's token even after a later Refresh
            // replaces the field.
            var tokenSource = new CancellationTokenSource();
            cancellationTokenSource = tokenSource;
            // Interlocked gives concurrent Refresh calls distinct session numbers.
            int session = Interlocked.Increment(ref sesionId);
            IsBackgraundScanCompleted = false;
            // LongRunning asks for a dedicated thread, because Scan blocks on the explorer's
            // result.
            Task.Factory.StartNew(() => Scan(session, tokenSource.Token), TaskCreationOptions.LongRunning);
        }

        public void Stop()
        {
            // Cancel does not stop the explorer call; Scan checks the token only after the
            // explorer returns and before each item.
            cancellationTokenSource?.Cancel();
        }

        public IInstalledProgramViewModel SelectedInstalledProgram(IInstalledProgramModel installedProgramModel)
        {
            // A model found again by a later scan is another object: it is matched by its uninstall
            // key, or by its package name for a Store package.
            IInstalledProgramViewModel selected = Temp.FirstOrDefault(program => IsSameProgram(program.InstalledProgramModel, installedProgramModel));
            // Only InstalledProgramViewModel items have IsSelected set. When nothing matches,
            // selected is null and every item is deselected.
            foreach (InstalledProgramViewModel program in Temp.OfType<InstalledProgramViewModel>())
            {
                program.IsSelected = program == selected;
            }
            return selected;
        }

        public void RemoveUninstallObjectRange(int sesionId, List<IInstalledProgramModel> installedProgramModels)
        {
            // Matched with the models' default equality, not IsSameProgram, so only the model
            // objects themselves are removed.
            List<IInstalledProgramViewModel> removed = Temp.Where(program => installedProgramModels.Contains(program.InstalledProgramModel)).ToList();
            Temp = Temp.Except(removed).ToList();
            // Temp and the count change at once on the calling thread; View catches up when the
            // posted delegate runs.
            TotalFoundTemp = Temp.Count;
            Post(synchronizationContext, delegate
            {
                foreach (IInstalledProgramViewModel program in removed)
                {
                    View.Remove(program);
                }
                // Raised on the context's thread after the removals, with ShowAllItems true and
                // the count left.
                UninstallCompleted?.Invoke(this, new ScanCompletedEventArgs(true, TotalFoundTemp));
            });
        }

        private static bool IsSameProgram(IInstalledProgramModel listed, IInstalledProgramModel found)
        {
            if (listed == found)
            {
                return true;
            }
            return listed.Types == found.Types
                   && (string.IsNullOrEmpty(found.RegistryPath)
                       ? string.Equals(listed.NameRaw, found.NameRaw, StringComparison.OrdinalIgnoreCase)
                       : string.Equals(listed.RegistryPath, found.RegistryPath, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Runs the action on the context's thread, or here when there is none.
        /// </summary>
        internal static void Post(SynchronizationContext context, Action action)
        {
            if (context == null)
            {
                action();
                return;
            }
            // Post is asynchronous, so the worker goes on before the UI has applied the change.
            context.Post(state => action(), null);
        }

        private void Scan(int session, CancellationToken cancellationToken)
        {
            try
            {
                // Result blocks the worker until the explorer finishes; a failure arrives as an
                // AggregateException, which the catch below handles.
                ExplorerScanResult result = container.Resolve<IInstalledProgramsExplorer>().GetInstalledPrograms(session).Result;
                // A scan cancelled while the explorer ran leaves Temp, View and the events as they
                // were.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                var forbiddenPrograms = new ForbiddenToUninstallProgramsProvider();
                List<IInstalledProgramModel> models = result.InstalledProgramModels.Where(model => !forbiddenPrograms.IsProgramForbidden(model)).ToList();
                var temp = new List<IInstalledProgramViewModel>();
                // Temp is replaced before it is filled, so it grows during the loop and its Count
                // is the number listed so far.
                Temp = temp;
                TotalFoundTemp = models.Count;
                // Set when the programs are found, before any has been listed.
                IsBackgraundScanCompleted = true;
                // Queued ahead of the adds posted by the loop, so the old items leave before the
                // new ones appear.
                Post(synchronizationContext, View.Clear);
                // Raised on the worker thread, as are the other events of this method.
                ScanCompleted?.Invoke(this, new ScanCompletedEventArgs(false, models.Count));
                for (int i = 0; i < models.Count; i++)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // A fresh local on each pass, so each posted lambda adds its own program.
                    var program = new InstalledProgramViewModel(models[i]);
                    temp.Add(program);
                    Post(synchronizationContext, () => View.Add(program));
                    // Progress for the 3rd of 4 models is 100 × 3 / 4 = 75. With no models the
                    // loop never runs, so there is no division by zero.
                    ScanProgress?.Invoke(this, new ProgressEventArgs(100.0 * (i + 1) / models.Count));
                }
                ScanCompleted?.Invoke(this, new ScanCompletedEventArgs(true, models.Count));
            }
            catch (Exception exception)
            {
                // The screen leaves its progress state with what was listed so far.
                LoggersUM.Current.LogError("[AvailableProgramsViewModel.Scan]:", exception);
                // If the failure came before Temp was replaced, this counts the previous scan's
                // list.
                ScanCompleted?.Invoke(this, new ScanCompletedEventArgs(true, Temp.Count));
            }
        }
    }
}
