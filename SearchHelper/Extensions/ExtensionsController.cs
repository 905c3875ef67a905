/*
 * Lists the extensions found in the Chromium-style and Firefox profile folders under the user's
 * local and roaming application data, and deletes the chosen ones. Scan walks fixed folder paths
 * and collects one BrowserExtension per extension id, taking its name from the extension's own
 * manifest or Firefox's extensions.json and falling back to the id. Remove makes one
 * ExtensionHolder per browser involved and starts a HolderProgramMonitor that polls every second.
 * When none of those browsers runs, the monitor's end event deletes each extension's folder or
 * file and reports how many went.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Helpers.UninstallList;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SearchHelper.Extensions
{
    /// <summary>
    /// The extensions screen's engine: lists the extensions in the browsers' profile folders
    /// and removes the chosen ones once their browsers are closed.
    /// </summary>
    public class ExtensionsController
    {
        /// <summary>
        /// Opera and Opera Developer share a process name, so either one running holds back the
        /// removal for both.
        /// </summary>
        private static readonly Dictionary<BrowserName, string> ProcessNames = new Dictionary<BrowserName, string>
        {
            { BrowserName.Chrome, "chrome" },
            { BrowserName.MicrosoftEdge, "msedge" },
            { BrowserName.Opera, "opera" },
            { BrowserName.OperaDeveloper, "opera" },
            { BrowserName.Firefox, "firefox" }
        };

        /// <summary>
        /// The extensions of every profile of Chrome, Edge, Opera and Firefox found here.
        /// </summary>
        public List<BrowserExtension> Scan()
        {
            string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string roaming = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var found = new List<BrowserExtension>();
            ScanChromium(found, BrowserName.Chrome, Path.Combine(local, @"Google\Chrome\User Data"));
            ScanChromium(found, BrowserName.MicrosoftEdge, Path.Combine(local, @"Microsoft\Edge\User Data"));
            ScanChromium(found, BrowserName.Opera, Path.Combine(roaming, @"Opera Software\Opera Stable"));
            ScanChromium(found, BrowserName.OperaDeveloper, Path.Combine(roaming, @"Opera Software\Opera Developer"));
            ScanFirefox(found, Path.Combine(roaming, @"Mozilla\Firefox\Profiles"));
            return found;
        }

        /// <summary>
        /// Removes the extensions once none of their browsers runs; removed gets how many were
        /// removed. The returned monitor is started: while RunningHolders is not empty the caller
        /// shows it, so the user can close those browsers.
        /// </summary>
        public HolderProgramMonitor Remove(List<BrowserExtension> extensions, Action<int> removed)
        {
            // Holders are distinct by browser, not by process name. Every browser that Scan yields
            // has an entry here; any other browser makes the lookup throw. The enum name stands in
            // when BrowserInfo gives no AppName.
            List<ExtensionHolder> holders = extensions.Select(e => e.Browser).Distinct()
                .Select(b => new ExtensionHolder { Name = new BrowserInfo(b).AppName ?? b.ToString(), ProcessName = ProcessNames[b] })
                .ToList();
            var monitor = new HolderProgramMonitor(holders);
            // The handler is attached before Start because Start raises MonitoringEnded at once,
            // on the calling thread, when no browser runs. Otherwise it is raised later on a timer
            // thread, and removed is called on that thread.
            monitor.MonitoringEnded += () => removed(extensions.Count(Delete));
            monitor.Start(1000);
            return monitor;
        }

        /// <summary>
        /// Returns false when the path is gone or the deletion fails with an IO or access error;
        /// any other exception goes to the caller.
        /// </summary>
        private static bool Delete(BrowserExtension extension)
        {
            try
            {
                if (Directory.Exists(extension.Path))
                {
                    Directory.Delete(extension.Path, true);
                    return true;
                }
                if (File.Exists(extension.Path))
                {
                    File.Delete(extension.Path);
                    return true;
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }

        /// <summary>
        /// A Chromium profile (the folder itself or one below it, e.g. "Default") keeps each
        /// extension in Extensions\id\version with its manifest.json.
        /// </summary>
        private static void ScanChromium(List<BrowserExtension> found, BrowserName browser, string folder)
        {
            if (!Directory.Exists(folder)) return;

            // The folder itself is searched along with each folder directly below it, so a folder
            // that is itself a profile is found as well as its subprofiles.
            foreach (string profile in new[] { folder }.Concat(Directory.GetDirectories(folder)))
            {
                string extensions = Path.Combine(profile, "Extensions");
                if (!Directory.Exists(extensions)) continue;

                foreach (string directory in Directory.GetDirectories(extensions))
                {
                    // An id folder may hold several version folders; the last listed one that has
                    // a manifest is used, and an id folder with none is skipped.
                    string manifest = Directory.GetDirectories(directory).Select(v => Path.Combine(v, "manifest.json")).LastOrDefault(File.Exists);
                    if (manifest == null) continue;

                    string id = Path.GetFileName(directory);
                    // Path is the id folder, not the version folder, so deleting it removes every
                    // version.
                    found.Add(new BrowserExtension { Browser = browser, Id = id, Name = ReadName(manifest) ?? id, Path = directory });
                }
            }
        }

        /// <summary>
        /// The manifest's name; a "__MSG_key__" name is looked up in the default locale's messages.
        /// </summary>
        private static string ReadName(string manifest)
        {
            try
            {
                JObject json = JObject.Parse(File.ReadAllText(manifest));
                string name = (string)json["name"];
                // Only a name of the form "__MSG_key__" is looked up; any other name, or a missing
                // one, is returned as it is.
                if (name == null || !name.StartsWith("__MSG_") || !name.EndsWith("__")) return name;

                string messages = Path.Combine(Path.GetDirectoryName(manifest), "_locales", (string)json["default_locale"] ?? "en", "messages.json");
                if (!File.Exists(messages)) return name;

                // Strips the six-character prefix and the two-character suffix: "__MSG_appName__"
                // (15 characters) gives Substring(6, 7) = "appName".
                string key = name.Substring(6, name.Length - 8);
                JProperty message = JObject.Parse(File.ReadAllText(messages)).Properties()
                    .FirstOrDefault(p => string.Equals(p.Name, key, StringComparison.OrdinalIgnoreCase));
                return message != null ? (string)message.Value["message"] : name;
            }
            catch (JsonException)
            {
                // Malformed JSON gives null, and ScanChromium then uses the id as the name. File
                // read errors are not caught here.
                return null;
            }
        }

        /// <summary>
        /// A Firefox profile keeps its extensions as extensions\id.xpi; extensions.json names them.
        /// </summary>
        private static void ScanFirefox(List<BrowserExtension> found, string folder)
        {
            if (!Directory.Exists(folder)) return;

            foreach (string profile in Directory.GetDirectories(folder))
            {
                string extensions = Path.Combine(profile, "extensions");
                if (!Directory.Exists(extensions)) continue;

                var names = new Dictionary<string, string>();
                string list = Path.Combine(profile, "extensions.json");
                try
                {
                    if (File.Exists(list))
                    {
                        // A file without an "addons" array counts as listing nothing.
                        foreach (JToken addon in JObject.Parse(File.ReadAllText(list))["addons"] ?? new JArray())
                        {
                            // An entry without an id is filed under the empty key, and a later
                            // entry with the same id overwrites an earlier one. The name is null
                            // when the entry has no defaultLocale.name.
                            names[(string)addon["id"] ?? string.Empty] = (string)addon.SelectToken("defaultLocale.name");
                        }
                    }
                }
                catch (JsonException)
                {
                }

                foreach (string package in Directory.GetFiles(extensions, "*.xpi"))
                {
                    string id = Path.GetFileNameWithoutExtension(package);
                    string name;
                    // Only .xpi packages are listed. An unlisted id, or one listed without a name,
                    // is shown by its id.
                    found.Add(new BrowserExtension { Browser = BrowserName.Firefox, Id = id, Name = names.TryGetValue(id, out name) && name != null ? name : id, Path = package });
                }
            }
        }
    }
}
