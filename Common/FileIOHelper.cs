/*
 * Static helpers that walk directory trees, test whether files can be opened exclusively, delete
 * files and directories, turn paths into shell display-name paths, and change file access rules.
 * All five tree walkers use an explicit stack, never descend into reparse points, and swallow
 * errors one directory at a time. Their string overloads tidy the path and forward to the
 * DirectoryInfo overloads. The Fill methods append under a lock on the caller's list and can
 * signal an AutoResetEvent, so another thread can consume results while the scan is still running;
 * CanGetFullAccess, which checks the ignored-name list, is the optional per-file filter.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.AccessControl;
using System.Security.Permissions;

namespace Common
{
    /// <summary>
    /// Holds only static members, so the error list, the event and the ignored-name list are shared
    /// by every caller in the process.
    /// </summary>
    public class FileIOHelper
    {
        #region HRESULT
        /// <summary>
        /// Decalres a managed type for passing HRESULT around.
        /// </summary>
        public struct HResult
        {
            // Private data member to hold the actual HRESULT value
            // This is the only data member in this struct, to allow 
            // marshalling as an int
            private int _value;

            /// <summary>
            /// Provides access to the actual HRESULT value as an integer
            /// </summary>
            public int Value { get { return _value; } }

            /// <summary>
            /// Provides access to the Exception object for this HRESULT
            /// </summary>
            public Exception Exception { get { return Marshal.GetExceptionForHR(_value); } }

            /// <summary>
            /// Returns TRUE if the method was successful
            /// </summary>
            public bool IsSuccess { get { return _value >= 0; } }

            /// <summary>
            /// Returns TRUE if the method failed
            /// </summary>
            public bool IsFailure { get { return _value < 0; } }
        }
        #endregion

        #region Win32 stuff

        /// <summary>
        /// Of these three constants, only SHGFI_DISPLAYNAME and FILE_ATTRIBUTE_NORMAL are passed to
        /// SHGetFileInfo, in GetDisplayName.
        /// </summary>
        private const uint SHGFI_DISPLAYNAME = 0x000000200;     // get display name
        private const uint SHGFI_PIDL = 0x000000008;            // pszPath is a pidl
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        /// <summary>
        /// Mirrors the Win32 SHFILEINFO layout field for field; CharSet.Auto matches the
        /// SHGetFileInfo import, so the fixed string sizes count the same character width that the
        /// native call writes. 260 is the Win32 MAX_PATH length.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        /// <summary>
        /// Returns a SafeFileHandle so the handle is released through Close or finalization; a
        /// failed open comes back as an invalid handle, not as an exception.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern
        SafeFileHandle CreateFile(
            string lpFileName,
            int dwDesiredAccess,
            System.IO.FileShare dwShareMode,
            IntPtr securityAttrs,
            System.IO.FileMode dwCreationDisposition,
            int dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref SHFILEINFO psfi,
            uint cbFileInfo,
            uint uFlags
            );
        #endregion

        /// <summary>
        /// Entries are lower-case because IsIgnoredFile lower-cases the file name before looking it
        /// up; an entry added with capitals would never match.
        /// </summary>
        private static List<string> IgnoredFileNames = new List<string>() { "desktop.ini", "thumbs.db", "thumbs.ssf" };

        /// <summary>
        /// "path - reason" for each item a clean failed to delete.
        /// </summary>
        public static List<string> ErrorList = new List<string>();

        /// <summary>
        /// Raised with the path of each item just before it is cleaned, for the screen that shows it.
        /// </summary>
        public static event Action<string> CleanPathChanged;

        /// <summary>
        /// Copies the delegate to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        public static void CleanPathChange(string path)
        {
            var handler = CleanPathChanged;
            if (handler != null)
                handler(path);
        }

        /// <summary>
        /// Gives the local Users group full control of the file, so every account on the machine
        /// can use it. Failures are ignored.
        /// </summary>
        public static void GrantFileAcess(string path)
        {
            try
            {
                // Reads the current ACL, adds an allow rule and writes the whole ACL back; the
                // existing rules are kept.
                var security = File.GetAccessControl(path);
                security.AddAccessRule(new FileSystemAccessRule(new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.FullControl, AccessControlType.Allow));
                File.SetAccessControl(path, security);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when the file is not on the ignored list (unless ignoreOurRestrictions
        /// is set), the code-access demand passes, and the file opens for read and write with no
        /// sharing. Any exception gives false, so a missing file or one held open elsewhere both
        /// count as inaccessible.
        /// </summary>
        public static bool CanGetFullAccess(string fileName, bool ignoreOurRestrictions = false)
        {
            try
            {
                if (!ignoreOurRestrictions && IsIgnoredFile(fileName))
                {
                    return false;
                }

                var adminRights = new FileIOPermission(FileIOPermissionAccess.AllAccess, AccessControlActions.Change, fileName);
                // Demand throws SecurityException when the permission is refused; the catch below
                // turns that into false.
                adminRights.Demand();

                // 0xC0000000 is GENERIC_READ | GENERIC_WRITE, and FileShare.None asks for
                // exclusive use, so the open fails if any other handle to the file is open. The
                // handle is closed at once, because the open only serves as a test.
                var file = CreateFile(fileName, unchecked((int)0xC0000000), System.IO.FileShare.None, IntPtr.Zero, System.IO.FileMode.Open, 0x00100000, IntPtr.Zero);
                if (file.IsInvalid)
                {
                    // An invalid SafeFileHandle is still closed, so it is disposed on both paths.
                    file.Close();
                    return false;
                }
                file.Close();

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsIgnoredFile(string fileName)
        {
            try
            {
                // Path.GetFileName drops the directory part, so "C:\\A\\Thumbs.db" becomes
                // "thumbs.db" and matches. A name it rejects throws and gives false.
                return IgnoredFileNames.Contains(Path.GetFileName(fileName).ToLower());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Depth-first walk: the last subdirectory pushed is scanned next. searchPattern filters
        /// only the files collected; descent always goes into every subdirectory. When withAccess
        /// is true, each matching file is opened once by CanGetFullAccess, so large trees are slow
        /// to scan.
        /// </summary>
        public static void FillListWithFileInfos(ref List<FileInfo> listToFill, DirectoryInfo currentDir, string searchPattern, System.Threading.AutoResetEvent filesAdded = null, bool withAccess = true, bool ignoreOurRestrictions = false)
        {
            if (currentDir == null)
                return;

            var directoriesToScan = new Stack<DirectoryInfo>();

            directoriesToScan.Push(currentDir);

            while (directoriesToScan.Count > 0)
            {
                DirectoryInfo dir = directoriesToScan.Pop();

                // When GetFiles or GetDirectories throws, for example on access denied, that
                // directory is skipped without pushing its children, so its whole subtree is
                // missed silently.
                try
                {
                    List<FileInfo> newList = new List<FileInfo>(dir.GetFiles(searchPattern, SearchOption.TopDirectoryOnly));
                    if (withAccess)
                    {
                        newList.RemoveAll(fi => !CanGetFullAccess(fi.FullName, ignoreOurRestrictions));
                    }
                    
                    if (newList.Count > 0)
                    {
                        // A consumer reading listToFill on another thread must lock the same list
                        // object; the event is set inside the lock, after the new items are in
                        // place.
                        lock (listToFill)
                        {
                            listToFill.AddRange(newList);
                            if (filesAdded != null)
                                filesAdded.Set();
                        }
                    }

                    foreach (DirectoryInfo directoryInfo in dir.GetDirectories())
                    {
                        // Skipping reparse points keeps junctions and symbolic links from leading
                        // to loops or to scanning the same tree twice.
                        if (directoryInfo.Name.Trim() != string.Empty && (directoryInfo.Attributes & FileAttributes.ReparsePoint) == 0)
                        {
                            directoriesToScan.Push(directoryInfo);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public static void FillListWithFileInfos(ref List<FileInfo> listToFill, string currentDirPath, string searchPattern, System.Threading.AutoResetEvent filesAdded = null, bool withAccess = true, bool ignoreOurRestrictions = false)
        {
            if (currentDirPath == null)
                return;
            
            // Trims whitespace and trailing separators, so "  C:\\Data\\ " becomes "C:\\Data";
            // input that is only separators ends up empty and returns without scanning.
            currentDirPath = currentDirPath.Trim().TrimEnd(new char[] { Path.DirectorySeparatorChar });
            if (currentDirPath == string.Empty)
                return;

            try
            {
                DirectoryInfo currentDir = new DirectoryInfo(currentDirPath);
                FillListWithFileInfos(ref listToFill, currentDir, searchPattern, filesAdded, withAccess, ignoreOurRestrictions);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same walk as the FileInfo version, but it collects full path strings; Directory.GetFiles
        /// returns each name already joined to dir.FullName.
        /// </summary>
        public static void FillListWithFileNames(ref List<string> listToFill, DirectoryInfo currentDir, string searchPattern, System.Threading.AutoResetEvent filesAdded = null, bool withAccess = true, bool ignoreOurRestrictions = false)
        {
            if (currentDir == null)
                return;

            var directoriesToScan = new Stack<DirectoryInfo>();

            directoriesToScan.Push(currentDir);

            while (directoriesToScan.Count > 0)
            {
                DirectoryInfo dir = directoriesToScan.Pop();

                try
                {
                    List<string> newList = new List<string>(Directory.GetFiles(dir.FullName, searchPattern, SearchOption.TopDirectoryOnly));
                    if (withAccess)
                    {
                        newList.RemoveAll(fn => !CanGetFullAccess(fn, ignoreOurRestrictions));
                    }

                    if (newList.Count > 0)
                    {
                        lock (listToFill)
                        {
                            listToFill.AddRange(newList);
                            if (filesAdded != null)
                                filesAdded.Set();
                        }
                    }

                    foreach (DirectoryInfo directoryInfo in dir.GetDirectories())
                    {
                        if (directoryInfo.Name.Trim() != string.Empty && (directoryInfo.Attributes & FileAttributes.ReparsePoint) == 0)
                        {
                            directoriesToScan.Push(directoryInfo);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public static void FillListWithFileNames(ref List<string> listToFill, string currentDirPath, string searchPattern, System.Threading.AutoResetEvent filesAdded = null, bool withAccess = true, bool ignoreOurRestrictions = false)
        {
            if (currentDirPath == null)
                return;

            // Same normalization as the FileInfo overload: whitespace and trailing separators
            // removed, empty result ignored.
            currentDirPath = currentDirPath.Trim().TrimEnd(new char[] { Path.DirectorySeparatorChar });
            if (currentDirPath == string.Empty)
                return;

            try
            {
                DirectoryInfo currentDir = new DirectoryInfo(currentDirPath);
                FillListWithFileNames(ref listToFill, currentDir, searchPattern, filesAdded, withAccess, ignoreOurRestrictions);
            }
            catch
            {
            }
        }

        /// <summary>
        /// searchPattern picks which subdirectories are added, but descent still covers every
        /// non-reparse subdirectory. A reparse-point directory that matches the pattern is still
        /// added to the list, just not entered. The starting directory itself is never added.
        /// </summary>
        public static void FillListWithDirectoryInfos(ref List<DirectoryInfo> listToFill, DirectoryInfo currentDir, string searchPattern, System.Threading.AutoResetEvent filesAdded = null)
        {
            if (currentDir == null)
                return;

            var directoriesToScan = new Stack<DirectoryInfo>();

            directoriesToScan.Push(currentDir);

            while (directoriesToScan.Count > 0)
            {
                DirectoryInfo dir = directoriesToScan.Pop();

                try
                {
                    // With "*", each directory below the root is added exactly once, when its
                    // parent is scanned.
                    var newList = new List<DirectoryInfo>(dir.GetDirectories(searchPattern, SearchOption.TopDirectoryOnly));
                    if (newList.Count > 0)
                    {
                        lock (listToFill)
                        {
                            listToFill.AddRange(newList);
                            if (filesAdded != null)
                                filesAdded.Set();
                        }
                    }

                    foreach (DirectoryInfo directoryInfo in dir.GetDirectories())
                    {
                        if (directoryInfo.Name.Trim() != string.Empty && (directoryInfo.Attributes & FileAttributes.ReparsePoint) == 0)
                        {
                            directoriesToScan.Push(directoryInfo);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public static void FillListWithDirectoryInfos(ref List<DirectoryInfo> listToFill, string currentDirPath, string searchPattern, System.Threading.AutoResetEvent filesAdded = null)
        {
            if (currentDirPath == null)
                return;

            // Whitespace and trailing separators are removed; a path that ends up empty is
            // ignored.
            currentDirPath = currentDirPath.Trim().TrimEnd(new char[] { Path.DirectorySeparatorChar });
            if (currentDirPath == string.Empty)
                return;

            try
            {
                DirectoryInfo currentDir = new DirectoryInfo(currentDirPath);
                FillListWithDirectoryInfos(ref listToFill, currentDir, searchPattern, filesAdded);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works like FillListWithDirectoryInfos, but adds full path strings produced by
        /// Directory.GetDirectories.
        /// </summary>
        public static void FillListWithDirectoryNames(ref List<string> listToFill, DirectoryInfo currentDir, string searchPattern, System.Threading.AutoResetEvent filesAdded = null)
        {
            if (currentDir == null)
                return;

            var directoriesToScan = new Stack<DirectoryInfo>();

            directoriesToScan.Push(currentDir);

            while (directoriesToScan.Count > 0)
            {
                DirectoryInfo dir = directoriesToScan.Pop();

                try
                {
                    List<string> newList = new List<string>(Directory.GetDirectories(dir.FullName, searchPattern, SearchOption.TopDirectoryOnly));
                    if (newList.Count > 0)
                    {
                        lock (listToFill)
                        {
                            listToFill.AddRange(newList);
                            if (filesAdded != null)
                                filesAdded.Set();
                        }
                    }

                    foreach (DirectoryInfo directoryInfo in dir.GetDirectories())
                    {
                        if (directoryInfo.Name.Trim() != string.Empty && (directoryInfo.Attributes & FileAttributes.ReparsePoint) == 0)
                        {
                            directoriesToScan.Push(directoryInfo);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public static void FillListWithDirectoryNames(ref List<string> listToFill, string currentDirPath, string searchPattern, System.Threading.AutoResetEvent filesAdded = null)
        {
            if (currentDirPath == null)
                return;

            // Same path normalization as the other string overloads.
            currentDirPath = currentDirPath.Trim().TrimEnd(new char[] { Path.DirectorySeparatorChar });
            if (currentDirPath == string.Empty)
                return;

            try
            {
                DirectoryInfo currentDir = new DirectoryInfo(currentDirPath);
                FillListWithDirectoryNames(ref listToFill, currentDir, searchPattern, filesAdded);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the Fill methods, results go to callbacks on the calling thread, with no lock or
        /// event. Each callback gets a new list per directory, and only when that list is
        /// non-empty. directoriesFounded receives the non-reparse, non-blank subdirectories
        /// whatever searchPattern is; searchPattern applies only to files.
        /// </summary>
        public static void FindAllFileSystemEntries(DirectoryInfo currentDir, string searchPattern, Action<List<DirectoryInfo>> directoriesFounded, Action<List<FileInfo>> filesFounded, bool withAccess = true, bool ignoreOurRestrictions = false)
        {
            if (currentDir == null)
                return;

            var directoriesToScan = new Stack<DirectoryInfo>();

            directoriesToScan.Push(currentDir);

            while (directoriesToScan.Count > 0)
            {
                DirectoryInfo dir = directoriesToScan.Pop();

                try
                {
                    List<FileInfo> files = new List<FileInfo>(dir.GetFiles(searchPattern, SearchOption.TopDirectoryOnly));
                    if (withAccess)
                    {
                        files.RemoveAll(fi => !CanGetFullAccess(fi.FullName, ignoreOurRestrictions));
                    }

                    if (files.Count > 0)
                    {
                        filesFounded(files);
                    }

                    var directories = new List<DirectoryInfo>();

                    foreach (DirectoryInfo directoryInfo in dir.GetDirectories())
                    {
                        if (directoryInfo.Name.Trim() != string.Empty && (directoryInfo.Attributes & FileAttributes.ReparsePoint) == 0)
                        {
                            // Subdirectories are pushed before directoriesFounded runs, so the
                            // callback sees exactly the directories that will be scanned later.
                            directoriesToScan.Push(directoryInfo);
                            directories.Add(directoryInfo);
                        }
                    }

                    if (directories.Count > 0)
                    {
                        directoriesFounded(directories);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Asks the shell for the name Explorer would show for the path, which can differ from the
        /// name on disk, for example a localized folder name. A zero return means failure and gives
        /// an empty string.
        /// </summary>
        private static string GetDisplayName(string path)
        {
            SHFILEINFO shinfo = new SHFILEINFO();

            // cbFileInfo must be the marshalled size of the struct, which Marshal.SizeOf supplies.
            if (IntPtr.Zero != SHGetFileInfo(path, FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)), SHGFI_DISPLAYNAME))
            {
                return shinfo.szDisplayName;
            }

            return string.Empty;
        }

        /// <summary>
        /// A null DirectoryInfo gives an empty string; otherwise it forwards its full path.
        /// </summary>
        public static string GenerateLocalizedPath(DirectoryInfo path)
        {
            if (path == null)
                return string.Empty;

            string localizedPath = GenerateLocalizedPath(path.FullName);

            return localizedPath;
        }

        /// <summary>
        /// Replaces each folder component with its shell display name and keeps the file name and
        /// drive as they are. Example: for an existing "C:\\Data\\Docs\\a.txt", localizedPath
        /// starts as "a.txt", the loop prepends the names for "C:\\Data\\Docs" and then "C:\\Data",
        /// stops at "C:" (length 2), and gives "C:\\" + shown Data + "\\" + shown Docs + "\\a.txt".
        /// A path that is neither an existing file nor an existing directory gives an empty string.
        /// </summary>
        public static string GenerateLocalizedPath(string path)
        {
            // Caps the loop at 255 components, so it ends even if the path never shrinks below
            // three characters.
            int depth = 255;

            string localizedPath = string.Empty;

            if (path == null)
                return localizedPath;

            path = path.Trim();

            if (path.Length > 0)
            {
                if (path[path.Length - 1] == '\\')
                    path = path.Substring(0, path.Length - 1);
            }
            else
            {
                return string.Empty;
            }

            if (File.Exists(path))
            {
                localizedPath = Path.GetFileName(path);
                // For a file with no backslash, or with one only at index 0, the parent becomes
                // empty and the loop is skipped.
                path = path.LastIndexOf('\\') > 0 ? path.Substring(0, path.LastIndexOf('\\')) : string.Empty;
            }
            else if (!Directory.Exists(path))
                return string.Empty;

            try
            {
                while (path != string.Empty && path.Length >= 3 && depth > 0)
                {
                    localizedPath = GetDisplayName(path) + '\\' + localizedPath;
                    path = path.LastIndexOf('\\') > 0 ? path.Substring(0, path.LastIndexOf('\\')) : string.Empty;
                    depth--;
                }

                // Whatever remains, usually the drive such as "C:", is added back unchanged; when
                // path became empty, this leaves a leading backslash.
                localizedPath = path + '\\' + localizedPath;
            }
            catch
            {
                return string.Empty;
            }

            if (localizedPath.Length > 0)
            {
                // A directory input ends with a separator after the loop, since its last component
                // was joined with '\\' and an empty string; this removes that separator.
                if (localizedPath[localizedPath.Length - 1] == '\\')
                    localizedPath = localizedPath.Substring(0, localizedPath.Length - 1);
            }
            else
            {
                return string.Empty;
            }

            return localizedPath;
        }

        /// <summary>
        /// Returns false when the file is missing or the delete throws. It does not throw itself.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    // Clears read-only, hidden and system attributes first, because File.Delete
                    // refuses read-only files.
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// When recursive is false, a non-empty directory makes Directory.Delete throw, and the
        /// method returns false.
        /// </summary>
        public static bool DeleteDirectory(string path, bool recursive = false)
        {
            if (Directory.Exists(path))
            {
                try
                {
                    Directory.Delete(path, recursive);

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a per-user folder under the common application data folder, sizes the file to
        /// 102400 bytes (100 × 1024), and opens Explorer with that file selected. It returns true
        /// once Explorer has been started, without waiting for it.
        /// </summary>
        public static bool CreateAndShowTestFile(out string testFileName)
        {
            try
            {
                String dataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SecureIsland\" + System.Environment.UserName + @"\recommendations\";

                testFileName = dataFolder + @"description.sirf";

                if (!Directory.Exists(dataFolder))
                {
                    DirectoryInfo fl = Directory.CreateDirectory(dataFolder);
                }
                // OpenOrCreate keeps an existing file; SetLength then cuts it or pads it to
                // exactly 102400 bytes.
                FileStream fs = File.Open(testFileName, System.IO.FileMode.OpenOrCreate);
                fs.SetLength(102400);
                fs.Close();

                // Explorer's "/select," switch opens the parent folder with the named item
                // highlighted.
                string args = @"/select,""" + testFileName;
                System.Diagnostics.Process.Start("explorer.exe", args);

                return true;
            }
            catch
            {
                // An out parameter must be assigned on every path, so failure reports an empty
                // name.
                testFileName = "";
                return false;
            }
        }
    }
}
