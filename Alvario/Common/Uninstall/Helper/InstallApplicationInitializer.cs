/*
 * Works out an installed program's icon, display name, publisher and size, choosing one path for
 * Win32 programs and another for Windows Store packages. Win32 values come mostly from the model's
 * own fields. When those are missing, the code searches an installer registry key for an icon, or
 * measures a folder taken from the install location, uninstall string or display icon path. Store
 * values come from the package manifest in the install folder, read with LINQ to XML;
 * resource-style names go through the shlwapi SHLoadIndirectString call, and the code searches the
 * package for a logo image. Several getters write what they resolve back onto the model (Name,
 * Publisher, DisplayIcon, InstallLocation, IconPath), so later calls see those values. Most
 * failures are caught and give the model's previous value, an empty result or zero instead.
 */
namespace Alvario.Common.Uninstall.Helper
{
    using Microsoft.Win32;
    using Alvario.Infrastructure.Common;
    using Alvario.Infrastructure.Uninstall;
    using Alvario.Infrastructure.Uninstall.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    /// <summary>
    /// Holds no state of its own; all data comes from the program model passed in, the
    /// Settings.Default values, the registry and the file system.
    /// </summary>
    public class InstallApplicationInitializer
    {
        /// <summary>
        /// Native shlwapi call that expands an indirect resource string into pszOutBuf, writing at
        /// most cchOutBuf characters; it returns an HRESULT, and the callers here treat 0 (S_OK) as
        /// success.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true, PreserveSig = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        public static extern int SHLoadIndirectString(string pszSource, StringBuilder pszOutBuf, int cchOutBuf, IntPtr ppvReserved);

        /// <summary>
        /// Chooses the icon path by program type; any type other than Win32 or WinStore throws
        /// ArgumentOutOfRangeException, as do the other three dispatchers below.
        /// </summary>
        public IconResult GetIcon(IInstalledProgramModel program)
        {
            switch (program.Types)
            {
                case UninstallTypes.Win32:
                    return GetWin32ApplicationIcon(program);

                case UninstallTypes.WinStore:
                    return GetWinStoreAppsIcon(program);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public string GetName(IInstalledProgramModel program)
        {
            switch (program.Types)
            {
                case UninstallTypes.Win32:
                    return GetWin32ApplicationName(program);

                case UninstallTypes.WinStore:
                    return GetWinStoreApplicationName(program);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Win32 names are taken from the model as stored, with no lookup.
        /// </summary>
        private string GetWin32ApplicationName(IInstalledProgramModel program)
        {
            string result = program.Name;

            return result;
        }

        /// <summary>
        /// Starts from the current model name and replaces it, on the model as well, only when the
        /// manifest lookup reports success; exceptions are written to the console and the earlier
        /// name is kept.
        /// </summary>
        private string GetWinStoreApplicationName(IInstalledProgramModel program)
        {
            string result = program.Name;

            try
            {
                var installInfoResult = InitializeWindowsStoreAppName(program.InstallLocation);

                if (installInfoResult.Result)
                {
                    program.Name = installInfoResult.Value;

                    result = installInfoResult.Value;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return result;
        }

        public string GetPublisher(IInstalledProgramModel program)
        {
            switch (program.Types)
            {
                case UninstallTypes.Win32:
                    return GetWin32ApplicationPublisher(program);

                case UninstallTypes.WinStore:
                    return GetWinStoreApplicationPublisher(program);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public long GetSize(IInstalledProgramModel program)
        {
            switch (program.Types)
            {
                case UninstallTypes.Win32:
                    return GetWin32ApplicationSize(program);

                case UninstallTypes.WinStore:
                    return GetWinStoreAppsSize(program);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Result becomes true once a display name element is found, even if resolving a
        /// resource-style name then gives an empty string. An exception during resolution leaves
        /// Value holding the raw display name while Result stays false.
        /// </summary>
        public StringInfoResult InitializeWindowsStoreAppName(string installPathString)
        {
            var result = new StringInfoResult();
            try
            {
                if (installPathString != null)
                {
                    string manifestPackageFullname = Settings.Default.InstallApplicationAppxPackageFullname;
                    // The manifest is expected directly in the install folder, under the
                    // configured file name.
                    var fullAppxManifestFileName = Path.Combine(installPathString, manifestPackageFullname);
                    if (File.Exists(fullAppxManifestFileName))
                    {
                        XNamespace xmlns = Settings.Default.InstallApplicationAppxXnamespace;
                        XDocument doc = XDocument.Load(fullAppxManifestFileName);

                        var displayName = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxIdentityDisplayNameElement).FirstOrDefault();
                        if (displayName == null)
                        {
                            // xmlns is reassigned here, so the identity lookup further down uses
                            // whichever namespace actually held the display name.
                            xmlns = Settings.Default.InstallApplicationVisualElementsXnamespace;
                            displayName = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxIdentityDisplayNameElement).FirstOrDefault();
                        }

                        if (displayName != null)
                        {
                            result.Value = displayName.Value;

                            string resourceName = Settings.Default.InstallApplicationAppxIdentityResourceName;

                            // A display name that matches the configured resource pattern is a
                            // resource reference rather than literal text, so it is resolved
                            // through the package's resources with the package identity.
                            if (Regex.IsMatch(displayName.Value, resourceName))
                            {
                                var identity = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxIdentityElement)
                                    .Attributes(Settings.Default.InstallApplicationAppxIdentityAttributeName)
                                    .FirstOrDefault();

                                if (identity != null)
                                {
                                    // GetName returns string.Empty when both of its lookups fail,
                                    // and that empty string replaces the raw display name.
                                    result.Value = GetName(installPathString, displayName.Value, identity.Value);
                                }
                            }

                            result.Result = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Reads the publisher display name from the manifest with the same two-namespace fallback
        /// as the name lookup, but takes the text literally, with no resource resolution.
        /// </summary>
        public StringInfoResult InitializeWindowsStoreAppPublisher(string installPathString)
        {
            var result = new StringInfoResult();
            try
            {
                if (installPathString != null)
                {
                    string manifestPackageFullname = Settings.Default.InstallApplicationAppxPackageFullname;
                    var fullAppxManifestFileName = Path.Combine(installPathString, manifestPackageFullname);

                    if (File.Exists(fullAppxManifestFileName))
                    {

                        XNamespace xmlns = Settings.Default.InstallApplicationAppxXnamespace;
                        var doc = XDocument.Load(fullAppxManifestFileName);

                        var publisherName = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxIdentityPublisherDisplayNameElement).FirstOrDefault();
                        if (publisherName == null)
                        {
                            xmlns = Settings.Default.InstallApplicationVisualElementsXnamespace;
                            publisherName = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxIdentityPublisherDisplayNameElement).FirstOrDefault();
                        }
                        if (publisherName != null)
                        {
                            result.Value = publisherName.Value;
                            result.Result = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Opens the subkey path keys under the given root and checks each child subkey's
        /// configured icon value against a pattern built from nameProgram, returning the first
        /// value that matches in enumeration order, or null.
        /// </summary>
        private static string SearchRegistryInstallerProductsIcon(RegistryKey key, string keys, string nameProgram)
        {
            if (string.IsNullOrEmpty(nameProgram))
            {
                return null;
            }

            // Only backslashes are escaped; any other regex metacharacter in nameProgram keeps its
            // regex meaning.
            string regex = nameProgram.Replace(@"\", @"\\");
            // The value must contain nameProgram, then one path segment ending in .exe, then
            // optional spaces, quotes or commas, then the end or " /". For example, the prefix
            // C:\App\ matches C:\App\run.exe,0 but not C:\App\sub\run.exe, because [^\\]+ cannot
            // cross a backslash.
            regex = regex + @"[^\\]+\.exe[\s',]*($| /)";

            try
            {
                key = key.OpenSubKey(keys);
                if (key != null)
                {
                    foreach (var installerSubKeyName in key.GetSubKeyNames())
                    {
                        try
                        {
                            // A child subkey that fails to open gives null, and calling GetValue
                            // on it throws; the catch below skips that child.
                            var value = key.OpenSubKey(installerSubKeyName).GetValue(Settings.Default.InstallApplicationProductIconRegistryValueName);
                            if (value != null)
                            {
                                if (Regex.IsMatch(value.ToString(), regex))
                                {
                                    return value.ToString();
                                }
                            }
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Tries the LocalMachine root with the first configured key, then the CurrentUser root
        /// with the second. The branch name gets a trailing backslash, so the pattern needs a file
        /// name right after it.
        /// </summary>
        private string FindIconInRegistry(string branchName)
        {
            if (string.IsNullOrEmpty(branchName))
            {
                return null;
            }

            string icon = SearchRegistryInstallerProductsIcon(Registry.LocalMachine, 
                Settings.Default.InstallApplicationProductIconRegistryKey32, 
                branchName + @"\");
            if (string.IsNullOrEmpty(icon))
            {
                icon = SearchRegistryInstallerProductsIcon(Registry.CurrentUser, 
                    Settings.Default.InstallApplicationProductIconRegistryKey64, 
                    branchName + @"\");
            }

            return icon;
        }

        /// <summary>
        /// Builds the resource reference to expand. A name that already contains the identity,
        /// ignoring case, is used as is. Otherwise it is formatted with the identity and the text
        /// after the first colon, minus leading slashes: "x:/Title" gives "Title". A name with no
        /// colon makes Split(':')[1] throw, and the caller catches that.
        /// </summary>
        private string GetName(string installPath, string name, string identity)
        {
            var winStoreAppNameBuffer = new StringBuilder(1024);
            string appModels = name.ToLower().Contains(identity.ToLower())
                ? name
                : string.Format(Settings.Default.InstallApplicationAppxIdentityResourceFormat, identity, name.Split(':')[1].TrimStart('/'));

            // The source string combines the package's resources file path with the reference; a 0
            // return means the buffer now holds the expanded name.
            if (SHLoadIndirectString(string.Format(Settings.Default.InstallApplicationAppxSaveIndirectPath, Path.Combine(installPath, Settings.Default.InstallApplicationAppxResourcesPrifile), appModels), winStoreAppNameBuffer, winStoreAppNameBuffer.Capacity, IntPtr.Zero) == 0)
            {
                return winStoreAppNameBuffer.ToString();
            }

            // Second attempt with the alternate format; the same buffer is reused, and a
            // successful call overwrites it.
            appModels = string.Format(Settings.Default.InstallApplicationAppxIdentityResourceFormat2, identity, name.Split(':')[1].TrimStart('/'));

            if (SHLoadIndirectString(string.Format(Settings.Default.InstallApplicationAppxSaveIndirectPath, Path.Combine(installPath, Settings.Default.InstallApplicationAppxResourcesPrifile), appModels), winStoreAppNameBuffer, winStoreAppNameBuffer.Capacity, IntPtr.Zero) == 0)
            {
                return winStoreAppNameBuffer.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Drops everything from the last backslash onward, splits what is left on the configured
        /// separator, and returns the last non-empty piece. It returns empty when the input is
        /// empty, has no backslash, or its only backslash is at index 0.
        /// </summary>
        private string GetPartialyCorrectPath(string uninstallString)
        {
            if (string.IsNullOrEmpty(uninstallString))
            {
                return string.Empty;
            }

            var currentPath = string.Empty;
            int lastSlashIndex = uninstallString.LastIndexOf(@"\");
            if (lastSlashIndex > 0)
            {
                var paths = uninstallString.Substring(0, lastSlashIndex)
                    .Split(new string[] { Settings.Default.InstallApplicationPathSeparator }, StringSplitOptions.RemoveEmptyEntries);

                if (paths.Length > 0)
                {
                    currentPath = paths[paths.Length - 1];
                }
            }

            return currentPath;
        }

        /// <summary>
        /// Null gives 0. A string containing the configured separator is split on ';' and the size
        /// of each piece is added up by recursion. Otherwise an existing file gives its length, an
        /// existing directory its recursive total, and anything else or any exception gives 0.
        /// </summary>
        private long GetSize(string path)
        {
            if (path == null)
            {
                return 0;
            }

            if (path.Contains(Settings.Default.InstallApplicationSeparatorEnvironmentVariable))
            {
                var paths = path.Split(new char[] { ';' });
                long sizeTemp = 0;
                foreach (var separatePath in paths)
                {
                    sizeTemp += GetSize(separatePath);
                }

                return sizeTemp;
            }
            else
            {
                try
                {
                    if (File.Exists(path))
                    {
                        return new FileInfo(path).Length;
                    }

                    if (Directory.Exists(path))
                    {
                        return GetSize(new DirectoryInfo(path));
                    }
                }
                catch
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Adds up file lengths in this folder and, by recursion, in all subfolders. A subfolder
        /// that throws is skipped, so the total is partial rather than lost. If this folder's own
        /// GetFiles or GetDirectories throws, the exception goes to the caller, which returns 0.
        /// </summary>
        private long GetSize(DirectoryInfo dirInfo)
        {
            long resultLong = 0;

            var fileInfos = dirInfo.GetFiles();
            foreach (var fi in fileInfos)
            {
                try
                {
                    resultLong += fi.Length;
                }
                catch
                {
                    continue;
                }
            }

            var directoryInfos = dirInfo.GetDirectories();
            foreach (var di in directoryInfos)
            {
                try
                {
                    resultLong += GetSize(di);
                }
                catch
                {
                    continue;
                }
            }

            return resultLong;
        }

        /// <summary>
        /// Tries three icon sources in order: the model's DisplayIcon path, an icon path found in
        /// the installer registry for BranchName, and finally the file named by
        /// UninstallFileString. Any exception in a step just moves to the next one, and the result
        /// can still end up with no icon.
        /// </summary>
        private IconResult GetWin32ApplicationIcon(IInstalledProgramModel program)
        {
            var result = new IconResult();

            try
            {
                string iconPath = program.DisplayIcon;

                if (!string.IsNullOrEmpty(iconPath))
                {
                    // Keeps only the text between the first two quotes, so "\"C:\App\a.exe\",0"
                    // becomes C:\App\a.exe. With no closing quote, IndexOf gives -1, Substring
                    // throws, and the outer catch sends control to the uninstall-file fallback.
                    if (iconPath[0] == '"')
                    {
                        iconPath = iconPath.Substring(1);
                        iconPath = iconPath.Substring(0, iconPath.IndexOf('"'));
                    }

                    // When the configured icon-index pattern matches, the path is rebuilt as group
                    // 1, the configured separator, then group 2.
                    Match matcher = Regex.Match(iconPath, Settings.Default.InstallApplicationIconIndexRegex);
                    if (matcher.Success)
                        iconPath = matcher.Groups[1] + Settings.Default.InstallApplicationIconIndexSeparator + matcher.Groups[2];

                    // The normalized path is stored on the model whether or not the file exists.
                    program.DisplayIcon = iconPath;

                    if (File.Exists(iconPath))
                    {
                        result.Icon = System.Drawing.Icon.ExtractAssociatedIcon(iconPath);
                    }
                }
                else
                {
                    // Unlike the DisplayIcon branch, this one has no File.Exists check; a missing
                    // file makes ExtractAssociatedIcon throw, and the catch leads to the fallback
                    // below.
                    iconPath = FindIconInRegistry(program.BranchName);
                    if (!string.IsNullOrEmpty(iconPath))
                    {
                        if (iconPath[0] == '"')
                        {
                            iconPath = iconPath.Substring(1);
                            iconPath = iconPath.Substring(0, iconPath.IndexOf('"'));
                        }

                        Match matcher = Regex.Match(iconPath, Settings.Default.InstallApplicationIconIndexRegex);
                        if (matcher.Success)
                            iconPath = matcher.Groups[1] + Settings.Default.InstallApplicationIconIndexSeparator + matcher.Groups[2];

                        program.DisplayIcon = iconPath;

                        result.Icon = System.Drawing.Icon.ExtractAssociatedIcon(iconPath);
                    }
                }
            }
            catch
            {

            }

            try
            {
                // Runs even after an exception above, because it sits in its own try block.
                if (result.Icon == null)
                {
                    result.Icon = System.Drawing.Icon.ExtractAssociatedIcon(program.UninstallFileString);
                }
            }
            catch
            {

            }

            return result;
        }

        private string GetWin32ApplicationPublisher(IInstalledProgramModel program)
        {
            string result = program.Publisher;

            return result;
        }

        /// <summary>
        /// A nonzero stored Size is multiplied by 1024, so a stored 2 returns 2048. A zero Size is
        /// measured from disk, and when the folder used comes from the uninstall string or the
        /// display icon path, that folder is saved as the model's InstallLocation.
        /// </summary>
        private long GetWin32ApplicationSize(IInstalledProgramModel program)
        {
            long result = program.Size;

            try
            {
                if (result == 0)
                {
                    long sizeTemp = 0;
                    if (!string.IsNullOrEmpty(program.InstallLocation))
                    {
                        // An install location that fails IsNormalInstallLocation, such as a drive
                        // root, gives 0 rather than a size for the whole folder.
                        if (IsNormalInstallLocation(program.InstallLocation))
                        {
                            sizeTemp = GetSize(program.InstallLocation);
                            result = sizeTemp;
                        }
                        else
                        {
                            result = 0;
                        }
                    }
                    else
                    {
                        // With no install location, a folder is taken from the uninstall string.
                        string fpath = GetPartialyCorrectPath(program.UninstallString);
                        if (!string.IsNullOrEmpty(fpath))
                        {
                            // This check looks at DisplayIcon, not at the folder just taken from
                            // the uninstall string.
                            if (IsNormalInstallLocation(program.DisplayIcon))
                            {
                                sizeTemp = GetSize(fpath);
                                // Only a nonzero size makes the inferred folder the model's
                                // InstallLocation.
                                if (sizeTemp != 0)
                                {
                                    result = sizeTemp;
                                    program.InstallLocation = fpath;

                                    return result;
                                }
                            
                                // Every path inside this branch returns, so the DisplayIcon block
                                // below runs only when no folder came from the uninstall string or
                                // DisplayIcon failed the check.
                                if (!string.IsNullOrEmpty(program.DisplayIcon))
                                {
                                    if (IsNormalInstallLocation(program.DisplayIcon))
                                    {
                                        fpath = GetPartialyCorrectPath(program.DisplayIcon);
                                        if (!string.IsNullOrEmpty(fpath))
                                        {
                                            sizeTemp = GetSize(fpath);
                                            result = sizeTemp;
                                            program.InstallLocation = fpath;

                                            return result;
                                        }
                                        // sizeTemp is still 0 on these early returns, so they
                                        // return 0.
                                        result = sizeTemp;

                                        return result;
                                    }
                                    result = sizeTemp;

                                    return result;
                                }
                                result = sizeTemp;

                                return result;
                            }
                        }

                        // Last resort: the folder taken from the display icon path, used only when
                        // that path passes the location check.
                        if (!string.IsNullOrEmpty(program.DisplayIcon))
                        {
                            if (IsNormalInstallLocation(program.DisplayIcon))
                            {
                                fpath = GetPartialyCorrectPath(program.DisplayIcon);
                                if (!string.IsNullOrEmpty(fpath))
                                {
                                    sizeTemp = GetSize(fpath);
                                    result = sizeTemp;
                                    program.InstallLocation = fpath;
                                }
                                else
                                {
                                    result = sizeTemp;
                                }
                            }
                            else
                            {
                                result = sizeTemp;
                            }
                        }
                        else
                        {
                            result = sizeTemp;
                        }
                    }
                }
                else
                {
                    result *= 1024;
                }
            }
            catch (Exception e)
            {
                // After an exception the method returns whatever was last assigned, and
                // InstallLocation may already have been changed.
                Console.WriteLine(e);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as the Store name: the model's Publisher is replaced only when the manifest
        /// lookup succeeds.
        /// </summary>
        private string GetWinStoreApplicationPublisher(IInstalledProgramModel program)
        {
            var result = program.Publisher;

            try
            {
                var installInfoResult = InitializeWindowsStoreAppPublisher(program.InstallLocation);

                if (installInfoResult.Result)
                {
                    program.Publisher = installInfoResult.Value;
                    result = installInfoResult.Value;
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Two background values go out. On success, IconBackground comes from the manifest (or its
        /// standard default) and the second stays standard. On failure, both are white. If an
        /// exception interrupts, IconBackground is white and the second is standard.
        /// </summary>
        private IconResult GetWinStoreAppsIcon(IInstalledProgramModel program)
        {
            var result = new IconResult();

            var iconBackground = Settings.Default.InstallApplicationAppxStandardBackGroundIcon;
            var defaultBackground = Settings.Default.InstallApplicationAppxWhiteBackGroundIcon;

            try
            {
                var installInfoResult = TryGetIconPath(program.InstallLocation);
                if (installInfoResult.Result)
                {
#pragma warning disable 612
                    program.IconPath = installInfoResult.Value;
#pragma warning restore 612
                    defaultBackground = installInfoResult.IconBackground;
                }
                else
                {
                    iconBackground = Settings.Default.InstallApplicationAppxWhiteBackGroundIcon;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            result.IconBackground = defaultBackground;
            result.IconSecondBackground = iconBackground;

            try
            {
#pragma warning disable 612
                // IconPath is read from the model, so a value left there by an earlier call is
                // used even when this call's lookup failed.
                if (!string.IsNullOrWhiteSpace(program.IconPath))
                {
                    // Loads the image file and makes an Icon from the bitmap's HICON handle.
                    var bitmap = new Bitmap(program.IconPath);
                    result.Icon = Icon.FromHandle(bitmap.GetHicon());
                }
#pragma warning restore 612
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return result;
        }

        private long GetWinStoreAppsSize(IInstalledProgramModel program)
        {
            return InitializeSize(program.InstallLocation);
        }

        /// <summary>
        /// Only an existing directory is measured; a file path, a missing path or any exception
        /// gives 0.
        /// </summary>
        private long InitializeSize(string installPathString)
        {
            try
            {
                if (Directory.Exists(installPathString))
                {
                    return GetSize(installPathString);
                }
            }
            catch
            {

            }

            return 0;
        }

        /// <summary>
        /// Rejects paths that would make a size measure misleading: null, empty or separator-only
        /// text, anything containing the configured Windows directory text, three configured system
        /// paths built on the system drive letter, and the root of any fixed drive.
        /// </summary>
        private bool IsNormalInstallLocation(string path)
        {
            if (path == null)
            {
                return false;
            }

            // Trimming surrounding separators lets "D:\" and "D:" compare the same way below.
            var fpath = path.Trim().Trim(Path.DirectorySeparatorChar).ToLower();

            if (fpath == string.Empty)
            {
                return false;
            }

            // fpath is lowercased and Contains compares case-sensitively, so only the lowercase
            // characters of the setting can match.
            if (fpath.Contains(Settings.Default.InstallApplicationWindowsDirectory))
            {
                return false;
            }

            var systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // The sample paths are formatted with the drive letter of the System folder, so they
            // follow whichever drive Windows is on.
            var system32FolderPath1 = string.Format(Settings.Default.InstallApplicationSamplePath1, systemFolder[0]);

            if (string.Compare(system32FolderPath1, fpath, true) == 0)
            {
                return false;
            }

            var system32FolderPath2 = string.Format(Settings.Default.InstallApplicationSamplePath2, systemFolder[0]);
            if (string.Compare(system32FolderPath2, fpath, true) == 0)
            {
                return false;
            }

            var programFilesFolderPath = string.Format(Settings.Default.InstallApplicationSamplePath3, systemFolder[0]);

            if (string.Compare(programFilesFolderPath, fpath, true) == 0)
            {
                return false;
            }

            DriveInfo[] driveInfos = DriveInfo.GetDrives();
            foreach (var drive in driveInfos)
            {
                if (drive.DriveType == DriveType.Fixed)
                {
                    // Trace: "D:\" trims to "d:", gains a separator to become "d:\", and equals
                    // the drive name "D:\" ignoring case, so it is rejected.
                    if (string.Compare(drive.Name, fpath + Path.DirectorySeparatorChar, true) == 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns Result true and a full file path when a logo image is found; IconBackground
        /// starts at the standard setting and is updated from the manifest.
        /// </summary>
        private StringInfoResult TryGetIconPath(string installPathString)
        {
            var result = new StringInfoResult { IconBackground = Settings.Default.InstallApplicationAppxStandardBackGroundIcon };

            try
            {
                string iconPath = string.Empty;

                if (installPathString != null)
                {
                    string manifestPackageFullname = Settings.Default.InstallApplicationAppxPackageFullname;
                    var fullAppxManifestFileName = Path.Combine(installPathString, manifestPackageFullname);

                    if (File.Exists(fullAppxManifestFileName))
                    {

                        XDocument doc = XDocument.Load(fullAppxManifestFileName);
                        // The namespaces are tried in this order, and the loop stops at the first
                        // one that yields a non-blank icon path.
                        var namespaces = new List<XNamespace>
                        {
                            Settings.Default.InstallApplicationAppxXnamespace2,
                            Settings.Default.InstallApplicationAppxXnamespaceOld,
                            Settings.Default.InstallApplicationVisualElementsXnamespace
                        };

                        XAttribute attribute = null;

                        foreach (var xmlns in namespaces)
                        {
                            var resultSearchTile = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxResultSearch)
                                .Attributes(Settings.Default.InstallApplicationAppxResultSearchAttributeName)
                                .FirstOrDefault();

                            if (resultSearchTile != null)
                            {
                                // The background is overwritten for each namespace visited, so it
                                // can come from a later namespace even when the icon path came
                                // from none.
                                result.IconBackground = resultSearchTile.Value;
                            }

                            attribute = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxResultSearch)
                                .Attributes(Settings.Default.InstallApplicationAppxSquare1501LogoAttributeName)
                                .FirstOrDefault();

                            // Logo attributes are tried in a fixed fallback order on the same
                            // element; the first one present wins.
                            if (attribute == null)
                            {
                                attribute = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxResultSearch)
                                .Attributes(Settings.Default.InstallApplicationAppxSquare1251LogoAttributeName)
                                .FirstOrDefault();
                            }
                            if (attribute == null)
                            {
                                attribute = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxResultSearch)
                                .Attributes(Settings.Default.InstallApplicationAppxSquare1501LogoAttributeName2)
                                .FirstOrDefault();
                            }
                            if (attribute == null)
                            {
                                attribute = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxResultSearch)
                                .Attributes(Settings.Default.InstallApplicationAppxLogo)
                                .FirstOrDefault();
                            }
                            if (attribute == null)
                            {
                                attribute = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxResultSearch)
                                .Attributes(Settings.Default.InstallApplicationAppxSquare1501LogoAttributeName3)
                                .FirstOrDefault();
                            }

                            if (attribute != null)
                            {
                                iconPath = attribute.Value;
                            }
                            else
                            {
                                // When no logo attribute is present, the text of a logo element is
                                // used instead.
                                var logo = doc.Descendants(xmlns + Settings.Default.InstallApplicationAppxLogo)
                                .FirstOrDefault();

                                if (logo != null)
                                {
                                    iconPath = logo.Value;
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(iconPath))
                            {
                                break;
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(iconPath))
                        {
                            // The manifest path is relative to the install folder; if that exact
                            // file exists, it is returned as is.
                            var maybeFullPath = Path.Combine(installPathString, iconPath);
                            if (File.Exists(maybeFullPath))
                            {
                                result.Result = true;
                                result.Value = maybeFullPath;

                                return result;
                            }

                            // Otherwise the folder of that path is searched recursively for a file
                            // whose name matches the logo name without its extension, taking the
                            // largest match first.
                            var directoryResult = Path.GetDirectoryName(maybeFullPath);
                            if (directoryResult != null)
                            {
                                DirectoryInfo directoryInfo = new DirectoryInfo(directoryResult);

                                if (directoryInfo.Exists)
                                {
                                    FileInfo fileInfo = null;
                                    string fileName = Path.GetFileNameWithoutExtension(iconPath);
                                    // A search pattern with no wildcard matches only a file named
                                    // exactly that, with no extension.
                                    fileInfo = directoryInfo.GetFiles(fileName, SearchOption.AllDirectories)
                                        .OrderByDescending(it => it.Length).FirstOrDefault();

                                    if (fileInfo == null)
                                    {
                                        // Second try, with ".sh" and any extension added; files
                                        // whose full path contains "searchtarget" (case-sensitive)
                                        // are skipped.
                                        foreach (var imageTemp in directoryInfo.GetFiles(fileName + ".sh" + ".*", SearchOption.AllDirectories).OrderByDescending(it => it.Length).ToList())
                                        {
                                            if (!imageTemp.FullName.Contains("searchtarget"))
                                            {
                                                fileInfo = imageTemp;
                                                break;
                                            }
                                        }
                                    }

                                    if (fileInfo == null)
                                    {
                                        fileInfo = directoryInfo.GetFiles(fileName + @"\", SearchOption.AllDirectories)
                                        .OrderByDescending(it => it.Length).FirstOrDefault();
                                    }

                                    if (fileInfo != null)
                                    {
                                        result.Result = true;
                                        result.Value = fileInfo.FullName;

                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Both backgrounds start from the white setting; only GetWinStoreAppsIcon changes them.
        /// </summary>
        public class IconResult
        {
            public IconResult()
            {
                IconBackground = Settings.Default.InstallApplicationAppxWhiteBackGroundIcon;
                IconSecondBackground = Settings.Default.InstallApplicationAppxWhiteBackGroundIcon;
            }

            public Icon Icon { get; set; }
            public string IconBackground { get; set; }
            public string IconSecondBackground { get; set; }
        }

        /// <summary>
        /// Result marks success, and Value holds the resolved text or file path; IconBackground is
        /// filled only by TryGetIconPath.
        /// </summary>
        public class StringInfoResult
        {
            public string IconBackground { get; set; }

            public bool Result { get; set; }

            public string Value { get; set; }
        }
    }
}
