/*
 * Finds the registry leftovers of a search rule by matching its patterns, as case-insensitive
 * regexes, against registry key paths and autorun value names, and by checking the uninstall keys
 * of the given programs. GetLeftovers passes a callback to
 * Win32FileSystemLeftoversCollector.Collect. That callback walks Software and Software\WOW6432Node
 * under the current-user and local-machine roots through the recursive Search, then reads the Run
 * values, then the models' RegistryPath. Every hit goes through Add, whose found set keeps an item
 * reported twice from becoming two items.
 */
namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using Alvario.Common.Uninstall.Leftovers;
    using Alvario.Infrastructure.Uninstall.Interfaces;

    /// <summary>
    /// Searches the registry for the leftovers of a rule: the keys under the software branches
    /// (two levels deep) whose path matches a pattern, the autorun values whose name matches one,
    /// and the uninstall keys of the programs that are still there. A key item has no ValueName;
    /// a value item has its key as Path and its name as ValueName.
    /// </summary>
    public class Win32RegistryLeftoversCollector
    {
        /// <summary>
        /// Levels searched below each software branch.
        /// </summary>
        private const int SearchDepth = 2;

        /// <summary>
        /// Opened under each root; the names of its values, not their paths, are matched against
        /// the patterns.
        /// </summary>
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public Task<LeftoversCollectorResult> GetLeftovers(
            LeftoverSearchRule leftoverSearchRule,
            List<IInstalledProgramModel> installedProgramModels,
            CancellationToken cancellationToken)
        {
            return Win32FileSystemLeftoversCollector.Collect("Win32RegistryLeftoversCollector", (result, found) =>
            {
                var patterns = leftoverSearchRule.Patterns
                    .Select(item => new Regex(item.RuleItem, RegexOptions.IgnoreCase))
                    .ToList();
                // With no patterns, the key and Run searches are skipped, but the programs'
                // uninstall keys are still checked below.
                if (patterns.Count > 0)
                {
                    foreach (var root in new[] { Registry.CurrentUser, Registry.LocalMachine })
                    {
                        // OpenKey gives null for a missing or unreadable key, and Search returns
                        // on null, so a root without a WOW6432Node branch adds nothing.
                        using (var software = OpenKey(root, "Software"))
                        {
                            this.Search(software, SearchDepth, patterns, result, found, cancellationToken);
                        }

                        using (var wow = OpenKey(root, @"Software\WOW6432Node"))
                        {
                            this.Search(wow, SearchDepth, patterns, result, found, cancellationToken);
                        }

                        using (var run = OpenKey(root, RunKey))
                        {
                            if (run != null)
                            {
                                // Here only the value name is matched, e.g. a value "FooUpdater"
                                // under the Run key; the item's Path is the Run key's full name.
                                foreach (var valueName in run.GetValueNames().Where(name => patterns.Any(pattern => pattern.IsMatch(name))))
                                {
                                    Add(run.Name, valueName, result, found);
                                }
                            }
                        }
                    }
                }

                foreach (var model in installedProgramModels.Where(model => !string.IsNullOrEmpty(model.RegistryPath)))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (Alvario.Common.RegistryUtilities.RegistryHelper.RegistryKeyExists(model.RegistryPath))
                    {
                        Add(model.RegistryPath, null, result, found);
                    }
                }
            });
        }

        /// <summary>
        /// Opens the key read-only; a missing key gives null, and so does any exception. The caller
        /// owns and disposes the key.
        /// </summary>
        private static RegistryKey OpenKey(RegistryKey root, string name)
        {
            try
            {
                return root.OpenSubKey(name);
            }
            catch
            {
                // A key that cannot be opened is skipped.
                return null;
            }
        }

        /// <summary>
        /// Patterns are matched against full paths such as "HKEY_CURRENT_USER\Software\Foo". With
        /// depth 2 from Software, it checks Software\X and, for each X that does not match,
        /// Software\X\Y. A matched key is reported and not descended into, so its subkeys are not
        /// reported separately.
        /// </summary>
        private void Search(
            RegistryKey key,
            int depth,
            List<Regex> patterns,
            LeftoversCollectorResult result,
            HashSet<string> found,
            CancellationToken cancellationToken)
        {
            if (key == null)
            {
                return;
            }

            // Checked once per key listed, so a cancel stops the walk at the next key.
            cancellationToken.ThrowIfCancellationRequested();
            string[] subKeyNames;
            try
            {
                // A key whose subkeys cannot be listed yields nothing, and the walk goes on with
                // its siblings.
                subKeyNames = key.GetSubKeyNames();
            }
            catch
            {
                return;
            }

            foreach (var subKeyName in subKeyNames)
            {
                var path = key.Name + "\\" + subKeyName;
                if (patterns.Any(pattern => pattern.IsMatch(path)))
                {
                    Add(path, null, result, found);
                }
                else if (depth > 1)
                {
                    // The subkey is disposed as soon as its own branch has been searched.
                    using (var subKey = OpenKey(key, subKeyName))
                    {
                        this.Search(subKey, depth - 1, patterns, result, found, cancellationToken);
                    }
                }
            }
        }

        private static void Add(string keyPath, string valueName, LeftoversCollectorResult result, HashSet<string> found)
        {
            // A key item's id is its path; a value's id is key path + "\" + name, e.g.
            // "HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\Run\Foo".
            var id = valueName == null ? keyPath : keyPath + "\\" + valueName;
            // HashSet.Add returns false for an id already present, so that repeat is dropped.
            if (found.Add(id))
            {
                result.Leftovers.Add(new LeftoverItemModel(id, keyPath, false, valueName));
            }
        }
    }
}
