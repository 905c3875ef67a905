using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using Microsoft.Win32;
using SearchHelper.Extensions;

namespace SearchHelper.PrivacyFinder
{
    /// <summary>
    /// The privacy guard's engine: finds the usage traces Windows and the browsers leave in the
    /// user's profile and registry (HKCU), and erases the records marked for deletion. Registry
    /// values are given as "HKEY_CURRENT_USER\key\value name".
    /// </summary>
    public class PrivacyDataController
    {
        private const string ExplorerKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\";
        private const string RecentFolder = @"Microsoft\Windows\Recent";

        public PrivacyDataController()
        {
            const Environment.SpecialFolder roaming = Environment.SpecialFolder.ApplicationData;
            const Environment.SpecialFolder local = Environment.SpecialFolder.LocalApplicationData;

            Finders = new List<PrivacyInfoFinder>
            {
                new PrivacyInfoFinder("Windows", null)
                    .Add(PrivacyInfoType.Files, () => FindFiles(roaming, RecentFolder, "*.lnk"))
                    .Add(PrivacyInfoType.AutomaticDestinations, () => FindFiles(roaming, RecentFolder + @"\AutomaticDestinations", "*.automaticDestinations-ms"))
                    .Add(PrivacyInfoType.JumpListsApplication, () => FindFiles(roaming, RecentFolder + @"\CustomDestinations", "*.customDestinations-ms"))
                    .Add(PrivacyInfoType.ThumbCache, () => FindFiles(local, @"Microsoft\Windows\Explorer", "thumbcache_*.db"))
                    .Add(PrivacyInfoType.RunComand, () => FindValues(ExplorerKey + "RunMRU"))
                    .Add(PrivacyInfoType.TypedPath, () => FindValues(ExplorerKey + "TypedPaths"))
                    .Add(PrivacyInfoType.RecordSearch, () => FindValues(ExplorerKey + "WordWheelQuery")),
                new PrivacyInfoFinder("Google Chrome", "chrome")
                    .Add(PrivacyInfoType.Files, () => FindFiles(local, @"Google\Chrome\User Data\Default", "History", "History-journal")),
                new PrivacyInfoFinder("Microsoft Edge", "msedge")
                    .Add(PrivacyInfoType.Files, () => FindFiles(local, @"Microsoft\Edge\User Data\Default", "History", "History-journal")),
                new PrivacyInfoFinder("Opera Stable", "opera")
                    .Add(PrivacyInfoType.Files, () => FindFiles(roaming, @"Opera Software\Opera Stable", "History", "History-journal"))
            };
        }

        /// <summary>
        /// Raised before erasing the traces of a program that is running. The handler shows the
        /// monitor to the user and returns true once the program may be taken as closed; on false
        /// (or with no handler) that program's traces are left.
        /// </summary>
        public event Func<HolderProgramMonitor, bool> ProgramsNeedToBeClosed;

        public List<PrivacyInfoFinder> Finders { get; private set; }

        /// <summary>
        /// True when some record marked for deletion holds traces.
        /// </summary>
        public bool IsNeedToDelete
        {
            get { return Finders.Any(f => f.Records.Any(r => r.Delete && r.Paths.Count > 0)); }
        }

        /// <summary>
        /// Searches every finder again; each record gets its size in bytes when calculateSize is set.
        /// </summary>
        public void StartSearch(bool calculateSize, CancellationToken cancellationToken = default(CancellationToken))
        {
            foreach (PrivacyInfoFinder finder in Finders)
            {
                if (cancellationToken.IsCancellationRequested) return;
                finder.Search(calculateSize, cancellationToken);
            }
        }

        /// <summary>
        /// Erases the files and registry values of the records marked for deletion. recordErased
        /// is called for each record done; completed is called at the end, also after a cancel,
        /// with the bytes erased.
        /// </summary>
        public void Erase(Action<long> completed, CancellationToken cancellationToken, Action<PrivacyInfoRecord> recordErased)
        {
            long erased = 0;
            foreach (PrivacyInfoFinder finder in Finders)
            {
                List<PrivacyInfoRecord> records = finder.Records.Where(r => r.Delete && r.Paths.Count > 0).ToList();
                if (records.Count == 0 || cancellationToken.IsCancellationRequested || !CloseHolder(finder)) continue;

                foreach (PrivacyInfoRecord record in records)
                {
                    if (cancellationToken.IsCancellationRequested) break;
                    foreach (string path in record.Paths)
                    {
                        long size = GetSize(path);
                        if (ErasePath(path)) erased += size;
                    }
                    if (recordErased != null) recordErased(record);
                }
            }
            if (completed != null) completed(erased);
        }

        /// <summary>
        /// The size of a file, or the data size of a registry value; 0 when it is gone.
        /// </summary>
        public static long GetSize(string path)
        {
            try
            {
                string valueName;
                using (RegistryKey key = OpenValueKey(path, false, out valueName))
                {
                    if (key != null)
                    {
                        return DataSize(key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames));
                    }
                }
                var file = new FileInfo(path);
                return file.Exists ? file.Length : 0;
            }
            catch (IOException)
            {
                return 0;
            }
            catch (UnauthorizedAccessException)
            {
                return 0;
            }
            catch (SecurityException)
            {
                return 0;
            }
        }

        private bool CloseHolder(PrivacyInfoFinder finder)
        {
            if (finder.ProcessName == null) return true;

            var monitor = new HolderProgramMonitor(new List<ExtensionHolder>
            {
                new ExtensionHolder { Name = finder.ApplicationName, ProcessName = finder.ProcessName }
            });
            monitor.Start(1000);
            if (monitor.RunningHolders.Count == 0) return true;

            var handler = ProgramsNeedToBeClosed;
            return handler != null && handler(monitor);
        }

        private static bool ErasePath(string path)
        {
            try
            {
                string valueName;
                using (RegistryKey key = OpenValueKey(path, true, out valueName))
                {
                    if (key != null)
                    {
                        key.DeleteValue(valueName, false);
                        return true;
                    }
                }
                File.Delete(path);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the key of a registry value path; null (and no value name) for a file path or a
        /// key that is gone.
        /// </summary>
        private static RegistryKey OpenValueKey(string path, bool writable, out string valueName)
        {
            valueName = null;
            string root = Registry.CurrentUser.Name + @"\";
            if (!path.StartsWith(root, StringComparison.OrdinalIgnoreCase)) return null;

            int last = path.LastIndexOf('\\');
            valueName = path.Substring(last + 1);
            return Registry.CurrentUser.OpenSubKey(path.Substring(root.Length, last - root.Length), writable);
        }

        private static long DataSize(object data)
        {
            if (data is string) return (((string)data).Length + 1) * 2;
            if (data is string[]) return ((string[])data).Sum(s => (long)(s.Length + 1) * 2) + 2;
            if (data is byte[]) return ((byte[])data).Length;
            if (data is int) return 4;
            if (data is long) return 8;
            return 0;
        }

        private static List<string> FindFiles(Environment.SpecialFolder folder, string subFolder, params string[] patterns)
        {
            var found = new List<string>();
            string directory = Path.Combine(Environment.GetFolderPath(folder), subFolder);
            if (Directory.Exists(directory))
            {
                foreach (string pattern in patterns) found.AddRange(Directory.GetFiles(directory, pattern));
            }
            return found;
        }

        private static List<string> FindValues(string subKey)
        {
            var found = new List<string>();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(subKey))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames()) found.Add(key.Name + @"\" + name);
                }
            }
            return found;
        }
    }
}
