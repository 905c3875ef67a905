/*
 * Deletes checked file-system leftovers on a background task and reports what was removed.
 * RemoveLeftovers walks the given items, skips any whose TrashType is not Explorer, and passes
 * each one's RemoveLeftover a callback that deletes checked ProgramLeftoversHierarchicalModel
 * entries through the private Remove. Each deleted file or folder, and any parent folder emptied
 * as a result, is added to one shared result's ProgramLeftovers. A deletion that throws is also
 * added, with RemoveAfterReboot set. Cancellation or an unexpected failure ends the walk and sets
 * TaskResult to Interrupted or Error.
 */
namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Alvario.Common.Uninstall.Leftovers;
    using Alvario.Infrastructure.Uninstall.Interfaces;
    using Alvario.Modules.Logging;
    using Alvario.Modules.Uninstall.Data;
    using Alvario.Modules.Uninstall.Explorer;
    using Alvario.Modules.Uninstall.ProgramLeftovers;

    /// <summary>
    /// The leftovers file system diintegrator.
    /// </summary>
    public class LeftoversFileSystemDisintegrator
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoversFileSystemDisintegrator"/> class.
        /// </summary>
        public LeftoversFileSystemDisintegrator()
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Remove  explorer leftovers as an asynchronous operation
        /// </summary>
        /// <param name="installedProgramViewModel">
        /// The program hierarchical model.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation Token.
        /// </param>
        /// <returns>
        /// Returns the program explorer leftovers asynchronously.
        /// </returns>
        public Task<LeftoversDisintegratorResult> Remove(
            List<ILeftoverItemHierarchicalModel> installedProgramViewModel,
            CancellationToken cancellationToken)
        {
            // RemoveLeftovers catches exceptions from its own loop, so the returned task normally
            // completes with a result whose TaskResult carries the outcome. For example, a null
            // list fails inside the try and yields Error rather than a faulted task.
            return Task<LeftoversDisintegratorResult>.Factory.StartNew(
                () => this.RemoveLeftovers(installedProgramViewModel, cancellationToken));
        }

        /// <summary>
        /// The remove  Explorer leftovers.
        /// </summary>
        /// <param name="installedProgramViewModel">
        /// The program hierarchical model.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// Returns the Explorer leftovers result.
        /// </returns>
        public LeftoversDisintegratorResult RemoveLeftovers(
            List<ILeftoverItemHierarchicalModel> installedProgramViewModel,
            CancellationToken cancellationToken)
        {
            // This one instance is shared by every callback and every TryDeleteParentIfEmpty call,
            // so it gathers removals from all items in the list.
            LeftoversDisintegratorResult explorerLeftoversResult = new LeftoversDisintegratorResult();

            try
            {
                foreach (ILeftoverItemHierarchicalModel item in installedProgramViewModel)
                {
                    // A cancellation requested between items throws OperationCanceledException
                    // here, and the outer catch maps it to Interrupted.
                    cancellationToken.ThrowIfCancellationRequested();
                    // Only items typed Explorer are processed here; items of any other trash type
                    // in the same list are left untouched.
                    if (item.TrashType != TrashType.Explorer)
                    {
                        continue;
                    }

                    item.RemoveLeftover(
                        leftover =>
                            {
                                // This throw sits before the inner try, so the inner catch that
                                // logs errors does not swallow a cancellation.
                                cancellationToken.ThrowIfCancellationRequested();
                                ProgramLeftoversHierarchicalModel explorerLeftoversItemHierarchicalModel =
                                    leftover as ProgramLeftoversHierarchicalModel;

                                // Leftovers of any other concrete type are skipped silently.
                                if (explorerLeftoversItemHierarchicalModel == null)
                                {
                                    return;
                                }

                                try
                                {
                                    // An indeterminate (null) IsChecked counts as unchecked, so
                                    // only explicitly checked leftovers are deleted.
                                    if (!(leftover.IsChecked.HasValue && leftover.IsChecked.Value))
                                    {
                                        return;
                                    }

                                    if (this.Remove(explorerLeftoversItemHierarchicalModel, explorerLeftoversResult))
                                    {
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Failures that escape Remove are logged, and the walk
                                    // continues with the next leftover instead of ending the whole
                                    // removal.
                                    LoggersUM.Current.LogError(
                                        string.Format("[{0}] {1}. Exception: {2}", "LeftoversFileSystemDisintegrator", "Cannot delete leftover element with path", ""),
                                        ex);
                                }
                            });
                }
            }
            catch (Exception)
            {
                // Every exception ends the walk, and the token's state separates a cancellation
                // from a real failure. Items deleted before the exception stay in
                // ProgramLeftovers.
                if (cancellationToken.IsCancellationRequested)
                {
                    explorerLeftoversResult.TaskResult = TaskResult.Interrupted;
                    return explorerLeftoversResult;
                }

                explorerLeftoversResult.TaskResult = TaskResult.Error;
                return explorerLeftoversResult;
            }

            explorerLeftoversResult.TaskResult = TaskResult.Completed;
            return explorerLeftoversResult;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The get parent path.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// Returns the parent path.
        /// </returns>
        private string GetParentPath(string path)
        {
            // Only a backslash counts as a separator. For example, "C:\App\Data\x.log" gives
            // "C:\App\Data". A path with no backslash, or with one only at index 0, gives null.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            var lastSlashIndex = path.LastIndexOf('\\');

            if (lastSlashIndex > 0)
            {
                return path.Substring(0, lastSlashIndex);
            }

            return null;
        }

        /// <summary>
        /// Removes LeftoversHierarchicalModel  from Explorer leftoversHierarchicalModel.
        /// </summary>
        /// <param name="leftoversHierarchicalModel">
        /// The program explorer leftoversHierarchicalModel.
        /// </param>
        /// <param name="explorerLeftoversResult">
        /// The Explorer leftovers Result.
        /// </param>
        private bool Remove(
            ProgramLeftoversHierarchicalModel leftoversHierarchicalModel,
            LeftoversDisintegratorResult explorerLeftoversResult)
        {
            // The IsChecked test is repeated here, so this method never deletes an unchecked or
            // indeterminate leftover whatever its caller checks.
            if (!leftoversHierarchicalModel.IsChecked.HasValue || leftoversHierarchicalModel.IsChecked == false)
            {
                return false;
            }

            try
            {
                // Prefixes the log messages so that deletions driven by trace data can be told
                // apart.
                var traceText = leftoversHierarchicalModel.Id.IsFromTrace ? "UsingTrace" : string.Empty;

                // A file that no longer exists is not deleted or recorded, and the method falls
                // through to return false.
                if (leftoversHierarchicalModel.TrashType == TrashType.ExplorerFile)
                {
                    FileInfo fileInfo = new FileInfo(leftoversHierarchicalModel.Id.Path);
                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                        LoggersUM.Current.LogInfo(
                            string.Format("{0}The file {1} has been successfully deleted.", traceText, leftoversHierarchicalModel.Id.Id));
                        explorerLeftoversResult.ProgramLeftovers.Add(leftoversHierarchicalModel);
                        this.TryDeleteParentIfEmpty(leftoversHierarchicalModel.Id.Path, explorerLeftoversResult);
                        return true;
                    }
                }

                if (leftoversHierarchicalModel.TrashType == TrashType.ExplorerFolder)
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(leftoversHierarchicalModel.Id.Path);
                    if (directoryInfo.Exists)
                    {
                        // A folder not from a trace is passed to a non-recursive Delete(), which
                        // throws IOException if the folder still has entries; that case lands in
                        // the catch below. A trace folder is deleted only when it is already
                        // empty, and otherwise the method returns false.
                        if (!leftoversHierarchicalModel.Id.IsFromTrace
                            || (leftoversHierarchicalModel.Id.IsFromTrace
                                && !directoryInfo.EnumerateFileSystemInfos().Any()))
                        {
                            directoryInfo.Delete();
                            LoggersUM.Current.LogInfo(
                                string.Format("{0}Folder {1} has been successfully deleted.", traceText, leftoversHierarchicalModel.Id.Id));
                            explorerLeftoversResult.ProgramLeftovers.Add(leftoversHierarchicalModel);
                            this.TryDeleteParentIfEmpty(
                                leftoversHierarchicalModel.Id.Path,
                                explorerLeftoversResult);
                            return true;
                        }
                    }
                }

                // Reached when the path is missing, a trace folder is not empty, or the TrashType
                // is neither ExplorerFile nor ExplorerFolder.
                return false;
            }
            catch (Exception exception)
            {
                // Any failure is logged and the item is still recorded and flagged for removal
                // after a restart. The method returns true, so the caller treats the item as
                // handled.
                var traceText = leftoversHierarchicalModel.Id.IsFromTrace ? "UsingTrace" : string.Empty;
                switch (leftoversHierarchicalModel.TrashType)
                {
                    case TrashType.ExplorerFolder:
                        LoggersUM.Current.LogInfo(
                            string.Format("{0}Cannot remove folder= {1}. Exception: {2}", traceText, leftoversHierarchicalModel.Id.Id, exception.Message));
                        break;
                    case TrashType.ExplorerFile:
                        LoggersUM.Current.LogInfo(
                            string.Format("{0}Cannot remove file= {1}. Exception: {2}", traceText, leftoversHierarchicalModel.Id.Id, exception.Message));
                        break;
                }

                // added to try to delete that file after computer restart.  
                explorerLeftoversResult.RemoveAfterReboot = true;
                explorerLeftoversResult.ProgramLeftovers.Add(leftoversHierarchicalModel);
                return true;
            }
        }

        /// <summary>
        /// The try delete parent if empty.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="explorerLeftoversResult">
        /// The explorer leftovers result.
        /// </param>
        private void TryDeleteParentIfEmpty(string path, LeftoversDisintegratorResult explorerLeftoversResult)
        {
            try
            {
                // Climbs one level per call. For example, after "C:\App\Sub\a.txt" is deleted, an
                // empty and permitted "C:\App\Sub" is removed, and the recursion then checks
                // "C:\App".
                var parentDirectory = this.GetParentPath(path);
                var forbiddenToUninstallDirectoriesProvider = new ForbiddenToUninstallDirectoriesProvider();

                if (!string.IsNullOrEmpty(parentDirectory))
                {

                    // Folders that the provider reports as forbidden are never deleted, even when
                    // they are empty, and the climb stops there.
                    if (!forbiddenToUninstallDirectoriesProvider.IsFolderForbidden(parentDirectory))
                    {

                        // The climb stops at the first parent that is missing or still has
                        // entries.
                        if (Directory.Exists(parentDirectory)
                            && Directory.EnumerateFileSystemEntries(parentDirectory).Count() == 0)
                        {
                            Directory.Delete(parentDirectory);
                            // The removed parent is recorded in the same result, so callers see it
                            // alongside the leftover that emptied it.
                            explorerLeftoversResult.ProgramLeftovers.Add(
                                new ProgramLeftoversHierarchicalModel(
                                    TrashType.ExplorerFolder,
                                    new LeftoverItemModel(parentDirectory, parentDirectory, false, null)));
                            LoggersUM.Current.LogInfo("The parent folder has been successfully delete, because it was empty: " + parentDirectory);
                            // Recursion ends when a parent is forbidden, missing, non-empty or has
                            // no backslash-derived parent, or when any step throws.
                            this.TryDeleteParentIfEmpty(parentDirectory, explorerLeftoversResult);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
        #endregion
    }
}
