namespace Alvario.Modules.Uninstall.ApplicationLeftovers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Alvario.Common.Uninstall.Leftovers;
    using Alvario.Infrastructure.Uninstall.Interfaces;
    using Alvario.Modules.Logging;
    using Alvario.Modules.Uninstall.Data;
    using Alvario.Modules.Uninstall.Explorer;

    /// <summary>
    /// Searches the file system for the leftovers of a rule: each specific folder with all it
    /// holds, and the entries of the program, data and start-menu folders (two levels deep) whose
    /// path matches a pattern. The path is matched as a full path, or as "%APPDATA%\..." and
    /// "%ProgramData%\..." below those folders, and by its bare name. A matched folder is listed
    /// after everything it holds, so it is empty by the time it is removed.
    /// </summary>
    public class Win32FileSystemLeftoversCollector
    {
        /// <summary>
        /// Levels searched below each root folder.
        /// </summary>
        private const int SearchDepth = 2;

        private readonly ForbiddenToUninstallDirectoriesProvider forbiddenDirectoriesProvider = new ForbiddenToUninstallDirectoriesProvider();

        public Task<LeftoversCollectorResult> GetLeftovers(
            LeftoverSearchRule leftoverSearchRule,
            List<IInstalledProgramModel> installedProgramModels,
            CancellationToken cancellationToken)
        {
            return Collect("Win32FileSystemLeftoversCollector", (result, found) =>
            {
                foreach (var folder in leftoverSearchRule.SpecificFolders)
                {
                    var directory = new DirectoryInfo(folder.RuleItem);
                    if (directory.Exists)
                    {
                        this.AddFolder(directory, result, found, cancellationToken);
                    }
                }

                var patterns = leftoverSearchRule.Patterns
                    .Select(item => new Regex(item.RuleItem, RegexOptions.IgnoreCase))
                    .ToList();
                if (patterns.Count > 0)
                {
                    foreach (var root in GetSearchRoots())
                    {
                        this.Search(new DirectoryInfo(root.Key), root.Value, SearchDepth, patterns, result, found, cancellationToken);
                    }
                }
            });
        }

        /// <summary>
        /// Runs a collector's search on a worker: Completed when it ends, Interrupted when it is
        /// cancelled, Error (logged) when it fails; found keeps each path once.
        /// </summary>
        internal static Task<LeftoversCollectorResult> Collect(string collector, Action<LeftoversCollectorResult, HashSet<string>> search)
        {
            return Task<LeftoversCollectorResult>.Factory.StartNew(() =>
            {
                var result = new LeftoversCollectorResult();
                try
                {
                    search(result, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
                    result.TaskResult = TaskResult.Completed;
                }
                catch (OperationCanceledException)
                {
                    result.TaskResult = TaskResult.Interrupted;
                }
                catch (Exception exception)
                {
                    LoggersUM.Current.LogError("[" + collector + ".GetLeftovers]:", exception);
                    result.TaskResult = TaskResult.Error;
                }

                return result;
            });
        }

        /// <summary>
        /// The folders searched, each with the text its paths are written with in the patterns.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, string>> GetSearchRoots()
        {
            var roots = new List<KeyValuePair<string, string>>();
            foreach (var folder in new[]
                                       {
                                           Environment.SpecialFolder.ProgramFiles,
                                           Environment.SpecialFolder.ProgramFilesX86,
                                           Environment.SpecialFolder.CommonProgramFiles,
                                           Environment.SpecialFolder.CommonProgramFilesX86,
                                           Environment.SpecialFolder.LocalApplicationData,
                                           Environment.SpecialFolder.Programs,
                                           Environment.SpecialFolder.CommonPrograms
                                       })
            {
                var path = Environment.GetFolderPath(folder);
                roots.Add(new KeyValuePair<string, string>(path, ToPatternPath(path)));
            }

            roots.Add(new KeyValuePair<string, string>(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "%APPDATA%"));
            roots.Add(new KeyValuePair<string, string>(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "%ProgramData%"));

            return roots.Where(root => !string.IsNullOrEmpty(root.Key)).GroupBy(root => root.Key).Select(group => group.First());
        }

        private static string ToPatternPath(string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\');
        }

        private void Search(
            DirectoryInfo directory,
            string patternPath,
            int depth,
            List<Regex> patterns,
            LeftoversCollectorResult result,
            HashSet<string> found,
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            FileSystemInfo[] entries;
            try
            {
                entries = directory.GetFileSystemInfos();
            }
            catch
            {
                // A folder that cannot be read is skipped.
                return;
            }

            foreach (var entry in entries)
            {
                var subDirectory = entry as DirectoryInfo;
                if (subDirectory != null && LeftoversConstants.BlackListFolders.Contains(entry.Name, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                var entryPatternPath = patternPath + "\\" + entry.Name;
                if (patterns.Any(pattern => pattern.IsMatch(entryPatternPath) || pattern.IsMatch(entry.Name)))
                {
                    if (subDirectory == null)
                    {
                        Add(entry.FullName, result, found);
                    }
                    else if (!this.forbiddenDirectoriesProvider.IsFolderForbidden(subDirectory))
                    {
                        this.AddFolder(subDirectory, result, found, cancellationToken);
                    }
                }
                else if (subDirectory != null && depth > 1)
                {
                    this.Search(subDirectory, entryPatternPath, depth - 1, patterns, result, found, cancellationToken);
                }
            }
        }

        /// <summary>
        /// Adds the files and folders the folder holds, deepest first, and then the folder.
        /// </summary>
        private void AddFolder(DirectoryInfo directory, LeftoversCollectorResult result, HashSet<string> found, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                foreach (var file in directory.GetFiles())
                {
                    Add(file.FullName, result, found);
                }

                foreach (var subDirectory in directory.GetDirectories())
                {
                    this.AddFolder(subDirectory, result, found, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch
            {
                // What cannot be read is left out; the folder itself is still listed.
            }

            Add(directory.FullName, result, found);
        }

        private static void Add(string path, LeftoversCollectorResult result, HashSet<string> found)
        {
            if (found.Add(path))
            {
                result.Leftovers.Add(new LeftoverItemModel(path, path, false, null));
            }
        }
    }
}
