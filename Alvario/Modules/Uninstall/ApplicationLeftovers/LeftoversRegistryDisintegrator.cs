/*
 * Deletes registry leftovers that the user has checked in a leftovers tree. Remove runs
 * RemoveLeftovers on a background task. RemoveLeftovers takes each top-level item whose TrashType
 * is RegistryTrash and passes a callback to that item's RemoveLeftover. For each checked
 * ProgramLeftoversHierarchicalModel the callback receives, the private RemoveLeftover deletes a
 * registry value or key, then TryDeleteParentIfEmpty climbs upward and deletes any parent keys
 * left empty. Every call writes into one shared LeftoversDisintegratorResult, whose TaskResult is
 * set only when RemoveLeftovers exits.
 */
namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Threading.Tasks;

	using Alvario.Common.Uninstall.Leftovers;
	using Alvario.Infrastructure.Uninstall.Interfaces;
	using Alvario.Modules.Logging;
	using Alvario.Modules.Uninstall.ProgramLeftovers;

    /// <summary>
    /// The leftovers registry disintegrator.
    /// </summary>
    public class LeftoversRegistryDisintegrator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LeftoversRegistryDisintegrator"/> class.
        /// </summary>
        public LeftoversRegistryDisintegrator()
        {
        }

        #region Public methods

        /// <summary>
        /// Main method of class, remove leftovers from registry.
        /// </summary>
        /// <param name="installedProgramViewModel">
        /// The installed Program View Model.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation Token.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public Task<LeftoversDisintegratorResult> Remove(List<ILeftoverItemHierarchicalModel> installedProgramViewModel, CancellationToken cancellationToken)
        {
            // The token is not given to StartNew, so cancellation is seen only inside
            // RemoveLeftovers. There it becomes an Interrupted result instead of a cancelled task.
            return Task<LeftoversDisintegratorResult>.Factory.StartNew(() => this.RemoveLeftovers(installedProgramViewModel, cancellationToken));
        }

        /// <summary>
        /// The remove leftovers.
        /// </summary>
        /// <param name="installedProgramViewModel">
        /// The installed Program View Model.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation Token.
        /// </param>
        /// <returns>
        /// The <see cref="LeftoversDisintegratorResult"/>.
        /// </returns>
        public LeftoversDisintegratorResult RemoveLeftovers(List<ILeftoverItemHierarchicalModel> installedProgramViewModel, CancellationToken cancellationToken)
        {
            // This single result object collects every deleted item, including parent keys removed
            // along the way, across all top-level leftovers.
            var explorerLeftoversResult = new LeftoversDisintegratorResult();
            try
            {
                foreach (ILeftoverItemHierarchicalModel leftover in installedProgramViewModel)
                {
                    // Cancellation is checked once per top-level item and again per callback item,
                    // so a request made in the middle of a large tree still stops the walk.
                    cancellationToken.ThrowIfCancellationRequested();
                    {
                        // Items with any other TrashType are skipped here.
                        if (leftover.TrashType == TrashType.RegistryTrash)
                        {
                            leftover.RemoveLeftover(
                                (item) =>
                                    {
                                        cancellationToken.ThrowIfCancellationRequested();
                                        // Items that are not of this concrete type are ignored
                                        // silently.
                                        var programLeftoversHierarchicalModel = item as ProgramLeftoversHierarchicalModel;
                                        if (programLeftoversHierarchicalModel == null)
                                        {
                                            return;
                                        }

										// A failure while deleting one item is logged, and the
										// walk goes on to the next item. The cancellation check
										// above sits outside this try, so a cancel still reaches
										// the outer handler.
										try
										{
											// A null IsChecked, as in a tri-state checkbox, counts
											// as unchecked; only an explicit true goes on to
											// deletion.
											if (!item.IsChecked.HasValue || !item.IsChecked.Value)
											{
												return;
											}

											bool result = this.RemoveLeftover(programLeftoversHierarchicalModel, explorerLeftoversResult);
										}
										catch (Exception exception)
										{
											LoggersUM.Current.LogError(@"[LeftoversRegistryDisintegrator.Remove]:", exception);
										}
                                    });
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Interruption is judged by the token, not by the type of the exception, so any
                // exception raised after cancellation was requested is reported as Interrupted.
                if (cancellationToken.IsCancellationRequested)
                {
                    LoggersUM.Current.LogError("[LeftoversRegistryDisintegrator.Remove]:", exception);
                    explorerLeftoversResult.TaskResult = Alvario.Modules.Uninstall.Explorer.TaskResult.Interrupted;
                    return explorerLeftoversResult;
                }

                LoggersUM.Current.LogError("[LeftoversRegistryDisintegrator.Remove]:", exception);
                explorerLeftoversResult.TaskResult = Alvario.Modules.Uninstall.Explorer.TaskResult.Error;
                return explorerLeftoversResult;
            }

            // This is reached whenever the loop finishes without an exception escaping it.
            // Per-item failures that were caught inside the callback still yield Completed.
            explorerLeftoversResult.TaskResult = Alvario.Modules.Uninstall.Explorer.TaskResult.Completed;
            return explorerLeftoversResult;
        }

        /// <summary>
        /// The get parent path.
        /// </summary>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected string GetParentPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // For example, "HKEY_CURRENT_USER\Software\Foo" gives "HKEY_CURRENT_USER\Software".
            // "HKEY_CURRENT_USER" has no backslash, and a backslash at index 0 is rejected too;
            // both give null, which is what stops the upward climb.
            var parentIndex = path.LastIndexOf('\\');
            if (parentIndex > 0)
            {
                var parent = path.Substring(0, parentIndex);
                return parent;
            }

            return null;
        }

        /// <summary>
        /// The delete Key.
        /// </summary>
        /// <param name="keyName">
        /// The key Name.
        /// </param>
        /// <returns>
        /// The delete Key.
        /// </returns>
        private bool DeleteKey(string keyName)
        {
            // keyName is passed by ref and afterwards serves as the subkey path relative to
            // rootKey.
            var rootKey = Alvario.Common.RegistryUtilities.RegistryHelper.GetKeyAndSubkey(ref keyName);
            // The key is opened read-only here, only to confirm that it exists and to count its
            // subkeys.
            var key = rootKey.OpenSubKey(keyName);

            if (key != null)
            {
                // DeleteSubKey throws when the key has subkeys, so a key with children needs
                // DeleteSubKeyTree. A failure in either branch is swallowed and the method returns
                // false.
                if (key.GetSubKeyNames().Length != 0)
                {
                    try
                    {
                        rootKey.DeleteSubKeyTree(keyName);
                        return true;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        rootKey.DeleteSubKey(keyName);
                        return true;
                    }
                    catch
                    {
                    }
                }

                key.Close();
            }

            rootKey.Close();
            return false;
        }

        /// <summary>
        /// The delete value.
        /// </summary>
        /// <param name="keyName">
        /// The key Name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool DeleteValue(string keyName, string value)
        {
            if (string.IsNullOrEmpty(keyName) || string.IsNullOrEmpty(value))
            {
                return false;
            }

            // An empty name addresses a key's default value in the registry API. As a result, a
            // value that is literally named "Default" is handled as the default value.
            if (value.Equals("Default", StringComparison.OrdinalIgnoreCase))
            {
                value = string.Empty;
            }

            var rootKey = Alvario.Common.RegistryUtilities.RegistryHelper.GetKeyAndSubkey(ref keyName);
            // The key must be opened writable for DeleteValue to succeed.
            var key = rootKey.OpenSubKey(keyName, true);

            if (key != null)
            {
                try
                {
                    // DeleteValue throws if the value is absent or access is denied. That
                    // exception is swallowed and the method returns false.
                    key.DeleteValue(value);
                    return true;
                }
                catch
                {
                }

                key.Close();
            }

            rootKey.Close();
            return false;
        }

        /// <summary>
        /// The remove leftover.
        /// </summary>
        /// <param name="leftoversHierarchicalModel">
        /// The leftovers hierarchical model.
        /// </param>
        /// <param name="explorerLeftoversResult">
        /// The explorer leftovers result.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool RemoveLeftover(ProgramLeftoversHierarchicalModel leftoversHierarchicalModel, LeftoversDisintegratorResult explorerLeftoversResult)
        {
            // The check is repeated here so that this method respects the check state on its own.
            if (!leftoversHierarchicalModel.IsChecked.HasValue || !leftoversHierarchicalModel.IsChecked.Value)
            {
                return false;
            }

            try
            {
                var traceLabel = leftoversHierarchicalModel.Id.IsFromTrace ? "[Trace]" : string.Empty;
                if (leftoversHierarchicalModel.TrashType == TrashType.RegistryValueTrash)
                {
                    // If the value no longer exists, control falls through to the key condition
                    // below. For a value item, that condition can match only when the item came
                    // from a trace and its key exists and is empty.
                    if (Alvario.Common.RegistryUtilities.RegistryHelper.RegistryValueExists(leftoversHierarchicalModel.Id.Path, leftoversHierarchicalModel.Id.ValueName))
                    {
                        var result = this.DeleteValue(leftoversHierarchicalModel.Id.Path, leftoversHierarchicalModel.Id.ValueName);

                        explorerLeftoversResult.ProgramLeftovers.Add(leftoversHierarchicalModel);
                        LoggersUM.Current.LogInfo(string.Format(@"{0}Leftovers has been deleted and will not be analyzed. ID={1}", traceLabel, leftoversHierarchicalModel.Id.Id));
                        // The value name is appended so that GetParentPath returns the value's own
                        // key. For example, Path "HKCU\Software\Foo" with value "Bar" becomes
                        // "HKCU\Software\Foo\Bar", whose parent "HKCU\Software\Foo" is then
                        // deleted if it is now empty. The item is recorded and true is returned
                        // whatever DeleteValue returned.
                        this.TryDeleteParentIfEmpty(string.Format(@"{0}\{1}", leftoversHierarchicalModel.Id.Path, leftoversHierarchicalModel.Id.ValueName), explorerLeftoversResult);
                        return true;
                    }
                }

                // A key item that did not come from a trace is deleted whenever its key exists,
                // subkeys and all. An item from a trace, of any trash type, is deleted only if its
                // key exists and is already empty.
                if ((leftoversHierarchicalModel.TrashType == TrashType.RegistryKeyTrash &&
                    !leftoversHierarchicalModel.Id.IsFromTrace && Alvario.Common.RegistryUtilities.RegistryHelper.RegistryKeyExists(leftoversHierarchicalModel.Id.Path)) ||
                    (leftoversHierarchicalModel.Id.IsFromTrace && Alvario.Common.RegistryUtilities.RegistryHelper.RegistryKeyExists(leftoversHierarchicalModel.Id.Path) && Alvario.Common.RegistryUtilities.RegistryHelper.RegistryKeyIsEmpty(leftoversHierarchicalModel.Id.Path)))
                {
                    var result = this.DeleteKey(leftoversHierarchicalModel.Id.Path);

                    explorerLeftoversResult.ProgramLeftovers.Add(leftoversHierarchicalModel);
                    LoggersUM.Current.LogInfo(string.Format(@"{0}Leftovers has been deleted and will not be analyzed. ID={1}", traceLabel, leftoversHierarchicalModel.Id.Id));
                    // Removing one key can leave its parent empty, so the climb starts from the
                    // deleted key's path.
                    this.TryDeleteParentIfEmpty(leftoversHierarchicalModel.Id.Path, explorerLeftoversResult);
                    return true;
                }
            }
            catch (Exception exception)
            {
                // Even on an exception, the item is still added to the result and logged as
                // deleted, but false is returned.
                LoggersUM.Current.LogError(@"[LeftoversRegistryDisintegrator.Remove]:", exception);
                var traceLabel = leftoversHierarchicalModel.Id.IsFromTrace ? "[Trace]" : string.Empty;
                switch (leftoversHierarchicalModel.TrashType)
                {
                    case TrashType.RegistryValueTrash:
						LoggersUM.Current.LogInfo(string.Format(@"{0}Leftovers has been deleted and will not be analyzed. ID={1}. Also for valuetrash there can be “Object reference” and this is not an error (if it’s after “Leftovers has been deleted and will not be analyzed”, (c) Sam Example)", traceLabel, leftoversHierarchicalModel.Id.Id, exception.Message));
                        break;
                    case TrashType.RegistryKeyTrash:
						LoggersUM.Current.LogInfo(string.Format(@"{0}Leftovers has been deleted and will not be analyzed. ID={1}. Also for keytrash there is can be RegistryUtilities.UnauthorizedAccessException or “Requested registry access is not allowed”, JIRA SMUSTDV2-3294. (sam example)", traceLabel, leftoversHierarchicalModel.Id.Id, exception.Message));
                        break;
                }

                explorerLeftoversResult.ProgramLeftovers.Add(leftoversHierarchicalModel);
                return false;
            }

            // Nothing matching was found in the registry, so the item is not recorded.
            return false;
        }

        /// <summary>
        /// The delete parent.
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
                // Each successful deletion recurses one level up. The climb ends at the first
                // parent that is missing, is not empty, or has no backslash. For example, deleting
                // "HKCU\Software\Vendor\App" may remove an emptied "HKCU\Software\Vendor" and then
                // test "HKCU\Software".
                var parent = this.GetParentPath(path);
                if (!string.IsNullOrEmpty(parent))
                {
                    if (Alvario.Common.RegistryUtilities.RegistryHelper.RegistryKeyExists(parent))
                    {
                        if (Alvario.Common.RegistryUtilities.RegistryHelper.RegistryKeyIsEmpty(parent))
                        {
                            this.DeleteKey(parent);
                            // A synthetic entry is added for each parent removed, so the result
                            // lists these keys alongside the items the user checked.
                            explorerLeftoversResult.ProgramLeftovers.Add(
                                new ProgramLeftoversHierarchicalModel(
                                    TrashType.RegistryKeyTrash,
                                    new LeftoverItemModel(parent, parent, false, null)));

                            LoggersUM.Current.LogInfo(@"Empty registry has been deleted: " + parent);
                            this.TryDeleteParentIfEmpty(parent, explorerLeftoversResult);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
