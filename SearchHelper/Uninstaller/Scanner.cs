/*
 * Finds and removes the leftovers of one program through the uninstall engine. The constructor
 * captures the current SynchronizationContext. StartScanTrashes runs the leftover collector on the
 * calling thread, wraps each hit as a ProgramInfo marked Deleted, adds them to
 * UninstallInfo.Trashes through that context, then raises SearshTrashesComplete.
 * StartRemoveTrashes takes a snapshot of the marked entries, groups them into file-system and
 * registry groups on a pool thread, passes both groups to each disintegrator, and then raises
 * TrashesRemoved. Only entries built by the scan carry a Leftover, so removal acts only on what a
 * scan has found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alvario.Common.Uninstall.Leftovers;
using Alvario.Infrastructure.Uninstall;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;
using Alvario.Modules.Uninstall.ApplicationLeftovers;
using Alvario.Modules.Uninstall.ProgramLeftovers;

namespace SearchHelper.Uninstaller
{
    /// <summary>
    /// The single-program uninstaller's work over the uninstall engine: the uninstall
    /// (UninstallInfo), the search for the program's leftovers into UninstallInfo.Trashes and the
    /// removal of those marked Deleted. Trashes changes on the thread that made the scanner.
    /// </summary>
    public class Scanner
    {
        private readonly SynchronizationContext synchronizationContext;

        public Scanner()
        {
            // Captured here so that Trashes is changed on the constructing thread. When the
            // scanner is made where no context exists, as on a pool thread, this is null and Send
            // runs its work inline.
            synchronizationContext = SynchronizationContext.Current;
            UninstallInfo = new UninstallInfo();
        }

        public event EventHandler SearshTrashesComplete;

        public event Action TrashesRemoved;

        public UninstallInfo UninstallInfo { get; }

        /// <summary>
        /// Searches the program's files, folders, keys and values; each is marked for removal.
        /// </summary>
        public void StartScanTrashes(ProgramInfo programInfo)
        {
            var found = new List<ProgramInfo>();
            // A ProgramInfo with no Program, such as a leftover entry, searches nothing. The empty
            // list is still sent and the completion event is still raised.
            if (programInfo.Program != null)
            {
                LeftoverSearchRule rule = new LeftoversPatternsManager().GetPatternsList(new List<IInstalledProgramViewModel> { new Program(programInfo.Program) });
                var collector = new LeftoversCollector(rule, new List<IInstalledProgramModel> { programInfo.Program });
                // Result blocks the calling thread until the collector finishes.
                // CancellationToken.None means the search cannot be cancelled.
                foreach (ILeftoverItemModel item in collector.GetFileSystemLeftovers(CancellationToken.None).Result.Leftovers)
                {
                    bool isFolder = Directory.Exists(item.Path);
                    // A directory gets size 0. Otherwise the file's length is read, so a 4096-byte
                    // file becomes an ExplorerFile with Size 4096.
                    found.Add(Trash(item, isFolder ? TrashType.ExplorerFolder : TrashType.ExplorerFile, isFolder ? 0 : new FileInfo(item.Path).Length));
                }
                foreach (ILeftoverItemModel item in collector.GetRegistryLeftovers(CancellationToken.None).Result.Leftovers)
                {
                    // A leftover with no value name stands for a whole key, and one with a value
                    // name stands for a single value. Registry sizes are not measured.
                    found.Add(Trash(item, item.ValueName == null ? TrashType.RegistryKeyTrash : TrashType.RegistryValueTrash, 0));
                }
            }
            // Send waits for the additions to finish, so the event below fires only after Trashes
            // holds every found item.
            Send(delegate
            {
                foreach (ProgramInfo trash in found)
                {
                    UninstallInfo.Trashes.Add(trash);
                }
            });
            SearshTrashesComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the leftovers marked Deleted on a worker thread, then raises TrashesRemoved.
        /// </summary>
        public void StartRemoveTrashes()
        {
            // The snapshot is taken on the calling thread before queueing, so later changes to
            // Deleted do not affect this run. Program entries have no Leftover and are skipped.
            List<ProgramInfo> chosen = UninstallInfo.Trashes.Where(trash => trash.Deleted && trash.Leftover != null).ToList();
            ThreadPool.QueueUserWorkItem(delegate
            {
                // There is always one group per kind. An empty selection still gives two empty
                // groups.
                var groups = new List<ILeftoverItemHierarchicalModel>
                {
                    Group(TrashType.Explorer, chosen.Where(trash => trash.TrashType == TrashType.ExplorerFile || trash.TrashType == TrashType.ExplorerFolder)),
                    Group(TrashType.RegistryTrash, chosen.Where(trash => trash.TrashType == TrashType.RegistryKeyTrash || trash.TrashType == TrashType.RegistryValueTrash))
                };
                new LeftoversFileSystemDisintegrator().RemoveLeftovers(groups, CancellationToken.None);
                new LeftoversRegistryDisintegrator().RemoveLeftovers(groups, CancellationToken.None);
                // This is raised on the pool thread, so handlers that touch the UI must switch
                // threads themselves.
                TrashesRemoved?.Invoke();
            });
        }

        private static ProgramLeftoversHierarchicalModel Group(TrashType groupType, IEnumerable<ProgramInfo> trashes)
        {
            // The group's own item is empty. Only the children carry real leftovers, each wrapped
            // with its own TrashType.
            var group = new ProgramLeftoversHierarchicalModel(groupType, new LeftoverItemModel(string.Empty, string.Empty, false, null));
            group.Children.AddRange(trashes.Select(trash => new ProgramLeftoversHierarchicalModel(trash.TrashType, trash.Leftover)));
            return group;
        }

        private static ProgramInfo Trash(ILeftoverItemModel item, TrashType trashType, long size)
        {
            return new ProgramInfo
            {
                DisplayName = item.Id,
                InstallLocation = item.Path,
                UninstallString = string.Empty,
                Size = size,
                Deleted = true,
                Leftover = item,
                TrashType = trashType
            };
        }

        private void Send(Action action)
        {
            if (synchronizationContext == null)
            {
                action();
                return;
            }
            synchronizationContext.Send(state => action(), null);
        }

        /// <summary>
        /// The program as the leftovers rule takes it.
        /// </summary>
        private class Program : IInstalledProgramViewModel
        {
            public Program(IInstalledProgramModel installedProgramModel)
            {
                InstalledProgramModel = installedProgramModel;
            }

            public string Name
            {
                get { return InstalledProgramModel.Name; }
            }

            public UninstallLabels Labels { get; set; }

            public IInstalledProgramModel InstalledProgramModel { get; }

            /// <summary>
            /// This is true only when Types equals WinStore exactly.
            /// </summary>
            public bool IsWinStore
            {
                get { return InstalledProgramModel.Types == UninstallTypes.WinStore; }
            }
        }
    }
}
