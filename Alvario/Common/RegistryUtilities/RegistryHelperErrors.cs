using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using Microsoft.Win32;
using SearchHelper.StartupManager;

namespace Alvario.Common.RegistryUtilities
{
    /// <summary>
    /// The registry screen's scan: uninstall entries whose uninstaller and startup (Run) entries
    /// whose program no longer exist.
    /// </summary>
    public partial class RegistryHelper
    {
        private static readonly string[] UninstallKeys =
        {
            @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall",
            @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        /// <summary>
        /// Splits a command line into the program's path and its arguments: a quoted path ends at
        /// the closing quote, an unquoted one after ".exe" (or at the end). Null gives null.
        /// </summary>
        public static string SplitCommandLine(string commandLine, out string arguments)
        {
            arguments = string.Empty;
            if (commandLine == null)
            {
                return null;
            }

            commandLine = commandLine.Trim();
            int end = commandLine.StartsWith("\"") ? commandLine.IndexOf('"', 1) : commandLine.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (end < 0)
            {
                return commandLine.Trim('"');
            }

            end = commandLine.StartsWith("\"") ? end + 1 : end + 4;
            arguments = commandLine.Substring(end).Trim();
            return commandLine.Substring(0, end).Trim('"');
        }

        public static List<RegistryError> FindBrokenEntries()
        {
            var found = new List<RegistryError>();
            var reader = new RegistryReader();
            foreach (string keyPath in UninstallKeys)
            {
                string subKey = keyPath;
                using (RegistryKey key = GetKeyAndSubkey(ref subKey).OpenSubKey(subKey))
                {
                    foreach (AppInfo app in reader.SearchUninstallersInRegistry(key))
                    {
                        string arguments;
                        string file = SplitCommandLine(app.UninstallString, out arguments);
                        if (IsMissing(file))
                        {
                            found.Add(new RegistryError { Name = app.Name, KeyPath = app.KeyNameRegistry, FilePath = file });
                        }
                    }
                }
            }

            for (var section = StartupSection.HKLMRun; section <= StartupSection.WOW6432NodePolicyRun; section++)
            {
                foreach (StartupElement element in StartupList.Read(section))
                {
                    if (IsMissing(element.FilePath))
                    {
                        found.Add(new RegistryError { Name = element.Value, KeyPath = element.SectionString, ValueName = element.Value, FilePath = element.FilePath });
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Deletes the entries (a value, or the whole key when no value is named) and returns how
        /// many were deleted.
        /// </summary>
        public static int DeleteEntries(IEnumerable<RegistryError> entries)
        {
            int deleted = 0;
            foreach (RegistryError entry in entries)
            {
                string subKey = entry.KeyPath;
                RegistryKey root = GetKeyAndSubkey(ref subKey);
                try
                {
                    if (entry.ValueName == null)
                    {
                        root.DeleteSubKeyTree(subKey);
                        deleted++;
                        continue;
                    }

                    using (RegistryKey key = root.OpenSubKey(subKey, true))
                    {
                        if (key != null && key.GetValue(entry.ValueName) != null)
                        {
                            key.DeleteValue(entry.ValueName);
                            deleted++;
                        }
                    }
                }
                catch (ArgumentException)
                {
                    // The key is already gone.
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (SecurityException)
                {
                }
            }

            return deleted;
        }

        /// <summary>
        /// A full path to a file that is not there; names found through the search path (e.g.
        /// "MsiExec.exe") are not checked.
        /// </summary>
        private static bool IsMissing(string path)
        {
            return !string.IsNullOrEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path) && !File.Exists(path);
        }
    }
}
