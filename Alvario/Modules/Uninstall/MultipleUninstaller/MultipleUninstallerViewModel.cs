/*
 * Runs the picked programs' uninstallers one after another on a worker thread, then searches
 * leftovers only for the programs that ended up gone and removes the checked ones. The State
 * property moves Selected, Uninstalling, SearchingLeftovers, then LeftoversFound or Finished, then
 * Cleaning and Finished, and each command returns early when State is not the one it expects. The
 * UI thread and the workers share isCancelAll, skipSignal and the one cancellation token, which is
 * how Skip, Cancel all and Close reach the running work. The trial delegates are asked with false
 * before any uninstaller starts and with true when the window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Alvario.Common.Uninstall.Leftovers;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Infrastructure.Uninstall.Enums;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;
using Alvario.Modules.Logging;
using Alvario.Modules.Uninstall.ApplicationLeftovers;
using Alvario.Modules.Uninstall.ApplicationUninstaller;
using Alvario.Modules.Uninstall.AvailablePrograms;
using Alvario.Modules.Uninstall.Explorer;
using Alvario.Modules.Uninstall.InstalledApplication;
using Alvario.Modules.Uninstall.InstalledProgram;
using Alvario.Modules.Uninstall.ProgramLeftovers;
using Microsoft.Practices.Unity;

namespace Alvario.Modules.Uninstall.MultipleUninstaller
{
    /// <summary>
    /// The multiple uninstaller's window: runs the uninstaller of each picked program in turn
    /// (a program without its uninstaller goes straight to its leftovers), searches the leftovers
    /// of the programs that are gone, shows them as a tree (program, its Explorer and RegistryTrash
    /// groups, the files, folders, keys and values) and removes the checked ones. The work runs on
    /// worker threads; the list events and the window's closing go to the thread that created it.
    /// The trial rules come from the screen through IsNeedToShowTrialWindow, ShowTrialWindow and
    /// UpdateTrialData.
    /// </summary>
    public class MultipleUninstallerViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed only to the leftover search and removal, never to the uninstallers; it is
        /// cancelled only by CloseWindow, so closing stops a search or clean that is still running.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private readonly IUnityContainer container;
        /// <summary>
        /// Read in the constructor, so the view model must be built on the UI thread for the posted
        /// list events and Close to arrive there.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;
        private readonly IMultipleUninstallView view;
        /// <summary>
        /// Set only while the blocking prompt is open, so SkipOne can close it; null at all other
        /// times.
        /// </summary>
        private IBlockMultipleUninstallerView blockView;
        private IInstalledProgramViewModel currentProgram;
        /// <summary>
        /// Written on the UI thread by CancelAll and read by the worker loop before each program,
        /// hence volatile.
        /// </summary>
        private volatile bool isCancelAll;
        private List<ApplicationRootLeftoverHierarchicalModel> leftovers = new List<ApplicationRootLeftoverHierarchicalModel>();
        private int removedCount;
        /// <summary>
        /// Replaced for every program, so a skip completes only the uninstaller running now; it is
        /// null before the first program, and then SkipOne only closes the prompt.
        /// </summary>
        private TaskCompletionSource<bool> skipSignal;
        private MultipleUninstallerState state;
        private string waitedProcessName;

        public MultipleUninstallerViewModel(IUnityContainer container, IEnumerable<IInstalledProgramViewModel> programs, IMultipleUninstallView view)
        {
            this.container = container;
            this.view = view;
            synchronizationContext = SynchronizationContext.Current;
            // Only InstalledProgramViewModel rows with IsSelected are kept, in list order, which
            // is also the order the uninstallers run in.
            SelectedForMultipleUninstall = programs.OfType<InstalledProgramViewModel>().Where(program => program.IsSelected).Cast<IInstalledProgramViewModel>().ToList();
            UninstallCommand = new CommandModel(Uninstall);
            CleanLeftoversCommand = new CommandModel(CleanLeftovers);
            CloseCommand = new CommandModel(CloseWindow);
            SkipOneCommand = new CommandModel(SkipOne);
            CancelAllCommand = new CommandModel(CancelAll);
        }

        /// <summary>
        /// Raised after the uninstallers ran: each program is gone or still installed.
        /// </summary>
        public event EventHandler<InstalledApplicationChangedEventArgs> OnApplicationChanged;

        public string UninstallingEventLabel { get; set; }

        public Action<MultipleUninstallerViewModel> ShowTrialWindow { get; set; }

        public Action<MultipleUninstallerViewModel> UpdateTrialData { get; set; }

        /// <summary>
        /// Asked before the uninstallers run (false) and when the window closes (true).
        /// </summary>
        public Func<MultipleUninstallerViewModel, bool, bool> IsNeedToShowTrialWindow { get; set; }

        public List<IInstalledProgramViewModel> SelectedForMultipleUninstall { get; }

        /// <summary>
        /// True when a step failed; the screen then offers a bug report.
        /// </summary>
        public bool IsError { get; private set; }

        public bool IsWinStoreOnly
        {
            // All is true on an empty list, but Uninstall refuses an empty selection anyway.
            get { return SelectedForMultipleUninstall.All(program => program.IsWinStore); }
        }

        public MultipleUninstallerState State
        {
            get { return state; }
            private set
            {
                state = value;
                RaisePropertyChanged("State");
            }
        }

        /// <summary>
        /// The program whose uninstaller runs now.
        /// </summary>
        public IInstalledProgramViewModel CurrentProgram
        {
            get { return currentProgram; }
            private set
            {
                currentProgram = value;
                RaisePropertyChanged("CurrentProgram");
            }
        }

        /// <summary>
        /// The process (or uninstaller description) being waited for.
        /// </summary>
        public string WaitedProcessName
        {
            get { return waitedProcessName; }
            private set
            {
                waitedProcessName = value;
                RaisePropertyChanged("WaitedProcessName");
            }
        }

        /// <summary>
        /// The programs with leftovers, each with its groups.
        /// </summary>
        public List<ApplicationRootLeftoverHierarchicalModel> Leftovers
        {
            get { return leftovers; }
            private set
            {
                leftovers = value;
                RaisePropertyChanged("Leftovers");
            }
        }

        /// <summary>
        /// Files, folders, keys and values removed, emptied parents included.
        /// </summary>
        public int RemovedCount
        {
            get { return removedCount; }
            private set
            {
                removedCount = value;
                RaisePropertyChanged("RemovedCount");
            }
        }

        public ICommand UninstallCommand { get; }

        public ICommand CleanLeftoversCommand { get; }

        public ICommand CloseCommand { get; }

        public ICommand SkipOneCommand { get; }

        public ICommand CancelAllCommand { get; }

        /// <summary>
        /// The group row carries an empty item and is attached only when it has children, so a root
        /// with no children means nothing was found; for example 3 files and 0 registry items give
        /// the root a single Explorer group.
        /// </summary>
        private static void AddGroup(ProgramLeftoversHierarchicalModel root, TrashType groupType, IEnumerable<ProgramLeftoversHierarchicalModel> items)
        {
            var group = new ProgramLeftoversHierarchicalModel(groupType, new LeftoverItemModel(string.Empty, string.Empty, false, null));
            group.Children.AddRange(items);
            if (group.Children.Count > 0)
            {
                root.Children.Add(group);
            }
        }

        private void CancelAll(object obj)
        {
            // The flag is set before skipping, so when the skipped program returns the loop sees
            // it and stops before the next one.
            isCancelAll = true;
            SkipOne(obj);
        }

        private void CleanLeftovers(object obj)
        {
            // Ignores repeated clicks once cleaning has started or finished.
            if (State != MultipleUninstallerState.LeftoversFound)
            {
                return;
            }
            State = MultipleUninstallerState.Cleaning;
            Task.Factory.StartNew(delegate
            {
                try
                {
                    // The removers take the groups: files and folders go to one, keys and values
                    // to the other; each removes only checked items, children before their parent.
                    List<ILeftoverItemHierarchicalModel> groups = Leftovers.SelectMany(root => root.Children).ToList();
                    LeftoversDisintegratorResult files = new LeftoversFileSystemDisintegrator().RemoveLeftovers(groups, cancellationTokenSource.Token);
                    LeftoversDisintegratorResult registry = new LeftoversRegistryDisintegrator().RemoveLeftovers(groups, cancellationTokenSource.Token);
                    // The OR keeps an error recorded during uninstalling or searching.
                    IsError |= files.TaskResult == TaskResult.Error || registry.TaskResult == TaskResult.Error;
                    // The two counts come from the removers' results, not from how many items were
                    // checked.
                    RemovedCount = files.ProgramLeftovers.Count + registry.ProgramLeftovers.Count;
                }
                catch (Exception exception)
                {
                    LoggersUM.Current.LogError("[MultipleUninstallerViewModel.CleanLeftovers]:", exception);
                    IsError = true;
                }
                // Reached after an exception as well, so the window never stays in Cleaning.
                State = MultipleUninstallerState.Finished;
            }, TaskCreationOptions.LongRunning);
        }

        private void CloseWindow(object obj)
        {
            // While an uninstaller runs the window stays; the prompt offers to skip it or to
            // cancel the rest.
            if (State == MultipleUninstallerState.Uninstalling)
            {
                // ShowDialog blocks the UI thread until SkipOne, CancelAll or the user closes the
                // prompt; the worker keeps running meanwhile.
                blockView = container.Resolve<IBlockMultipleUninstallerView>();
                blockView.DataContext = this;
                blockView.ShowDialog();
                blockView = null;
                return;
            }
            cancellationTokenSource.Cancel();
            // True tells the screen the window is closing rather than starting.
            if (IsNeedToShowTrialWindow != null && IsNeedToShowTrialWindow(this, true))
            {
                ShowTrialWindow?.Invoke(this);
            }
            view.Close();
        }

        private ApplicationRootLeftoverHierarchicalModel FindLeftovers(IInstalledProgramViewModel program)
        {
            // Each program is searched on its own so that what is found is shown under it.
            LeftoverSearchRule rule = new LeftoversPatternsManager().GetPatternsList(new List<IInstalledProgramViewModel> { program });
            var collector = new LeftoversCollector(rule, new List<IInstalledProgramModel> { program.InstalledProgramModel });
            // Result waits on this worker thread for each search in turn.
            LeftoversCollectorResult files = collector.GetFileSystemLeftovers(cancellationTokenSource.Token).Result;
            LeftoversCollectorResult registry = collector.GetRegistryLeftovers(cancellationTokenSource.Token).Result;
            IsError |= files.TaskResult == TaskResult.Error || registry.TaskResult == TaskResult.Error;

            var root = new ApplicationRootLeftoverHierarchicalModel(program);
            // Folder or file is decided by Directory.Exists when the tree is built, so any path
            // that is not an existing folder becomes a file item.
            AddGroup(root, TrashType.Explorer, files.Leftovers.Select(item => new ProgramLeftoversHierarchicalModel(
                Directory.Exists(item.Path) ? TrashType.ExplorerFolder : TrashType.ExplorerFile, item)));
            // A null ValueName marks a whole key; anything else is a single value under it.
            AddGroup(root, TrashType.RegistryTrash, registry.Leftovers.Select(item => new ProgramLeftoversHierarchicalModel(
                item.ValueName == null ? TrashType.RegistryKeyTrash : TrashType.RegistryValueTrash, item)));
            return root;
        }

        private void RunUninstall()
        {
            try
            {
                // Programs never reached because of Cancel all get no entry and so keep their rows
                // unchanged.
                var changes = new Dictionary<IInstalledProgramViewModel, InstalledApplicationEventType>();
                var uninstalled = new List<IInstalledProgramViewModel>();
                foreach (IInstalledProgramViewModel program in SelectedForMultipleUninstall)
                {
                    if (isCancelAll)
                    {
                        break;
                    }
                    CurrentProgram = program;
                    bool isGone = UninstallProgram(program);
                    // Remove drops the row from the program list; Update makes the list read the
                    // still-installed program again.
                    changes[program] = isGone ? InstalledApplicationEventType.Remove : InstalledApplicationEventType.Update;
                    if (isGone)
                    {
                        uninstalled.Add(program);
                    }
                }
                CurrentProgram = null;
                WaitedProcessName = null;
                // Posted before the leftover search so the program list and trial data update
                // while leftovers are being searched.
                AvailableProgramsViewModel.Post(synchronizationContext, delegate
                {
                    UpdateTrialData?.Invoke(this);
                    OnApplicationChanged?.Invoke(this, new InstalledApplicationChangedEventArgs(changes));
                });
                // After Cancel all no leftovers are searched, and the window is closed through the
                // UI thread.
                if (isCancelAll)
                {
                    AvailableProgramsViewModel.Post(synchronizationContext, view.Close);
                    return;
                }

                // Only programs that are gone are searched: an installed one still uses its files.
                State = MultipleUninstallerState.SearchingLeftovers;
                // Roots without groups are dropped; for example 3 gone programs, one with nothing
                // found, give 2 roots and LeftoversFound.
                List<ApplicationRootLeftoverHierarchicalModel> found = uninstalled.Select(FindLeftovers).Where(root => root.Children.Count > 0).ToList();
                Leftovers = found;
                State = found.Count > 0 ? MultipleUninstallerState.LeftoversFound : MultipleUninstallerState.Finished;
            }
            catch (Exception exception)
            {
                LoggersUM.Current.LogError("[MultipleUninstallerViewModel.Uninstall]:", exception);
                IsError = true;
                // Any failure, including one inside a leftover search, ends at Finished with
                // IsError set.
                State = MultipleUninstallerState.Finished;
            }
        }

        private void SkipOne(object obj)
        {
            // TrySetResult does nothing on a source that is already completed, so repeated clicks
            // are harmless.
            skipSignal?.TrySetResult(true);
            blockView?.Close();
        }

        private void Uninstall(object obj)
        {
            // Runs once only: from Selected, with at least one program.
            if (State != MultipleUninstallerState.Selected || SelectedForMultipleUninstall.Count == 0)
            {
                return;
            }
            if (IsNeedToShowTrialWindow != null && IsNeedToShowTrialWindow(this, false))
            {
                ShowTrialWindow?.Invoke(this);
                return;
            }
            State = MultipleUninstallerState.Uninstalling;
            Task.Factory.StartNew(RunUninstall, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// True when the program is gone afterwards. A skipped uninstaller counts as still
        /// installed.
        /// </summary>
        private bool UninstallProgram(IInstalledProgramViewModel program)
        {
            // A Broken program has no uninstaller to run and counts as gone, which sends it
            // straight to the leftover search.
            if ((program as InstalledProgramViewModel)?.State == InstalledProgramState.Broken)
            {
                return true;
            }
            // The callback sets WaitedProcessName from the worker thread, and RaisePropertyChanged
            // fires there.
            ProgramUninstaller uninstaller = program.IsWinStore
                ? (ProgramUninstaller)new UninstallerWinStore(name => WaitedProcessName = name)
                : new UninstallerWin32(name => WaitedProcessName = name);
            var skip = new TaskCompletionSource<bool>();
            skipSignal = skip;
            Task<bool> uninstall = Task.Factory.StartNew(() => uninstaller.Uninstall(program.InstalledProgramModel), TaskCreationOptions.LongRunning);
            // WaitAny returns index 1 when the skip signal finishes first; the uninstaller task is
            // then left running and its result is never read, and the program counts as still
            // installed.
            if (Task.WaitAny(uninstall, skip.Task) == 1)
            {
                return false;
            }
            try
            {
                // Result rethrows a failure inside the uninstaller wrapped in an
                // AggregateException, caught below, so one failing program does not stop the rest.
                return uninstall.Result;
            }
            catch (AggregateException exception)
            {
                LoggersUM.Current.LogError("[MultipleUninstallerViewModel.UninstallProgram]:", exception.InnerException);
                IsError = true;
                return false;
            }
        }
    }
}
