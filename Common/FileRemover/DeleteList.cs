/*
 * Screens a list of user-chosen file and directory paths before removal, then measures what
 * remains. DeleteList holds the paths. Analyze, or AnalyzeNewItems for entries appended since the
 * last run, drops recycle-bin paths and moves entries that hit DeleteListInfo's static rules into
 * Forbidden. It then sizes each remaining entry through GetItemSize or ComputeDirectorySize and
 * moves entries that cannot be sized into ForbiddenAccessDenied. Entries that remain stay in the
 * list and are recorded in ToDelete with their byte counts, which are summed in TotalSize.
 * DeleteListInfo builds its rule lists once, in its static constructor, from the running system's
 * special folders and drives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using System.Text.RegularExpressions;
using Common.VirtualMachine;

namespace Common.FileRemover
{
    /// <summary>
    /// The inherited list is the working set: analysis removes entries in place, so after a call
    /// only the paths that passed every rule remain.
    /// </summary>
    public class DeleteList : List<string>
    {
        public DeleteList()
        {
            ToDelete = new Dictionary<string, long>();
            Forbidden = new List<string>();
            ForbiddenAccessDenied = new List<string>();
        }
        /// <summary>
        /// Maps each path kept by analysis to its byte size; it is written through the indexer, so
        /// a duplicate path keeps one key while each copy still adds to TotalSize.
        /// </summary>
        public Dictionary<string, long> ToDelete { get; private set; }
        /// <summary>
        /// Holds entries rejected by a DeleteListInfo rule or because they lie under the program's
        /// own base directory. Recycle-bin paths are removed without being added here.
        /// </summary>
        public List<string> Forbidden { get; private set; }
        /// <summary>
        /// Holds entries whose size came back negative from ComputeDirectorySize, meaning a listing
        /// failed somewhere inside them.
        /// </summary>
        public List<string> ForbiddenAccessDenied { get; private set; }
        /// <summary>
        /// Sum of the sizes of kept entries; Analyze resets it, while AnalyzeNewItems only adds to
        /// it.
        /// </summary>
        public long TotalSize { get; set; }

        /// <summary>
        /// Number of list entries already analyzed. AnalyzeNewItems starts its scan at this index,
        /// so it must equal the list length left by the previous analysis.
        /// </summary>
        private int lastAnalyzedCount = 0;
        public int LastAnalyzedCount { get { return lastAnalyzedCount; } set { lastAnalyzedCount = value; } }

        /// <summary>
        /// Resets every result collection and the total, then runs a filter pass and a sizing pass
        /// over all entries. Returns true when at least one entry survives both passes, and sets
        /// LastAnalyzedCount to the surviving count either way.
        /// </summary>
        public bool Analyze()
        {
            Forbidden.Clear();
            ForbiddenAccessDenied.Clear();
            TotalSize = 0;
            ToDelete.Clear();

            int i = 0;
            bool last;

            // Each removal is followed by i--, so the i++ at the bottom lands on the element that
            // slid into the removed slot. The flag last marks the entry as already gone, so the
            // later checks skip it.
            while (i < this.Count)
            {
                last = false;
                // A path that starts with a drive, a Recycled folder and an S-1-... folder, e.g.
                // D:\Recycled\S-1-5-21\a.txt, is dropped here without being recorded anywhere.
                if (FindRFileInRecycleBin(this[i]))
                {
                    this.RemoveAt(i);
                    i--;
                    last = true;
                }
                if (!last)
                {
                    if (FindIFileInRecycleBin(this[i]))
                    {
                        this.RemoveAt(i);
                        i--;
                        last = true;
                    }
                } 
                if (!last)
                {
                    // The forbidden directory and file lists match only the whole path, ignoring
                    // case. "C:\" equals the stored "c:\" root, but "C:" and "C:\Program
                    // Files\App" match neither list.
                    foreach (string s in DeleteListInfo.ForbiddenDirectories)
                    {
                        if (String.Compare(this[i], s, true) == 0)
                        {
                            Forbidden.Add(this[i]);
                            this.RemoveAt(i);
                            i--;
                            last = true;
                            break;
                        }
                    }
                }
                if (!last)
                {
                    foreach (string s in DeleteListInfo.ForbiddenFiles)
                    {
                        if (String.Compare(this[i], s, true) == 0)
                        {
                            Forbidden.Add(this[i]);
                            this.RemoveAt(i);
                            i--;
                            last = true;
                            break;
                        }
                    }
                }
                if (!last)
                {
                    // Unlike the two lists above, this is a substring match, so any path
                    // containing a listed entry is rejected, such as a file deep under the system
                    // folder.
                    foreach (string s in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
                    {
                        if (this[i].IndexOf(s, StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            Forbidden.Add(this[i]);
                            this.RemoveAt(i);
                            i--;
                            last = true;
                            break;
                        }
                    }
                }
                if (!last)
                {
                    // Both sides are lowercased, so a path under the application's own folder is
                    // caught whatever its case.
                    if (this[i].ToLower().Contains(AppDomain.CurrentDomain.BaseDirectory.ToLower()))
                    {
                        Forbidden.Add(this[i]);
                        this.RemoveAt(i);
                        i--;
                        last = true;
                    }
                }
                i++;
            }

            // When filtering leaves nothing, the sizing pass is skipped and the call returns
            // false.
            if (Count == 0)
            {
                lastAnalyzedCount = 0;
                return false;
            }

            i = 0;
            while (i < this.Count)
            {
                string file = this[i];
                long size = 0;

                // A path that is neither an existing file nor an existing directory keeps size 0
                // and stays in the list. GetItemSize has no catch of its own, so an I/O error
                // while sizing a file propagates out of Analyze.
                if (File.Exists(file)) size = GetItemSize(file);
                // No ResultInfo is passed, so an unreadable directory yields -1 and an unreadable
                // subdirectory anywhere below yields -2, not a partial total.
                if (Directory.Exists(file)) size = ComputeDirectorySize(new DirectoryInfo(file), null);

                // A negative size moves the entry to ForbiddenAccessDenied and out of the list.
                if (size < 0)
                {
                    ForbiddenAccessDenied.Add(file);
                    this.RemoveAt(i);
                    i--;
                }
                else
                {
                    TotalSize += size;
                    ToDelete[file] = size;
                }
                i++;
            }

            // Access failures may have removed every entry, in which case the call also returns
            // false.
            if (Count == 0)
            {
                lastAnalyzedCount = 0;
                return false;
            }

            lastAnalyzedCount = Count;
            return true;
        }
        /// <summary>
        /// Analyzes only the items added since the last analysis
        /// </summary>
        /// <returns></returns>
        public bool AnalyzeNewItems()
        {
            // Keeps Forbidden, ForbiddenAccessDenied, ToDelete and TotalSize from earlier runs and
            // processes only indices from LastAnalyzedCount on, so new paths must have been
            // appended at the end. The recycle-bin checks are not applied. Example: Analyze left 3
            // entries and 2 were added, so indices 3 and 4 are filtered and sized.
            int i = lastAnalyzedCount;
            bool last;

            while (i < this.Count)
            {
                last = false;
                foreach (string s in DeleteListInfo.ForbiddenDirectories)
                {
                    if (string.Compare(this[i], s, true) == 0)
                    {
                        Forbidden.Add(this[i]);
                        this.RemoveAt(i);
                        i--;
                        last = true;
                        break;
                    }
                }
                if (!last)
                {
                    foreach (string s in DeleteListInfo.ForbiddenFiles)
                    {
                        if (String.Compare(this[i], s, true) == 0)
                        {
                            Forbidden.Add(this[i]);
                            this.RemoveAt(i);
                            i--;
                            last = true;
                            break;
                        }
                    }
                }
                if (!last)
                {
                    foreach (string s in DeleteListInfo.ForbiddenDirectoriesToDeleteIn)
                    {
                        if (this[i].IndexOf(s, StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            Forbidden.Add(this[i]);
                            this.RemoveAt(i);
                            i--;
                            last = true;
                            break;
                        }
                    }
                }
                if (!last)
                {
                    if (this[i].ToLower().Contains(AppDomain.CurrentDomain.BaseDirectory.ToLower()))
                    {
                        Forbidden.Add(this[i]);
                        this.RemoveAt(i);
                        i--;
                        last = true;
                    }
                }
                i++;
            }

            // If filtering removed every new entry, Count has fallen back to LastAnalyzedCount;
            // the counter is resynced and false is returned.
            if (Count <= lastAnalyzedCount)
            {
                lastAnalyzedCount = Count;
                return false;
            }

            i = lastAnalyzedCount;
            while (i < this.Count)
            {
                string file = this[i];
                long size = 0;
                // Files here are sized by their plain length, not through GetItemSize.
                if (File.Exists(file)) size = new FileInfo(file).Length;
                if (Directory.Exists(file)) size = ComputeDirectorySize(new DirectoryInfo(file), null);
                if (size < 0)
                {
                    ForbiddenAccessDenied.Add(file);
                    this.RemoveAt(i);
                    i--;
                }
                else
                {
                    TotalSize += size;
                    ToDelete[file] = size;
                }
                i++;
            }

            // The same check runs after sizing, since access failures can remove the remaining new
            // entries.
            if (Count <= lastAnalyzedCount)
            {
                lastAnalyzedCount = Count;
                return false;
            }

            lastAnalyzedCount = Count;
            return true;
        }
        /// <summary>
        /// Concrete directory size and return. 
        /// Returns -1 if issue with access 
        /// Returns -2 if the size of a subdirectory could not be computed
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static long ComputeDirectorySize(DirectoryInfo info, ResultInfo resultInfo)
        {
            // Sums the file sizes in this directory, then recurses into each subdirectory. Without
            // a ResultInfo, any listing error returns -1, and a negative child result makes the
            // parent return -2 at once. With a ResultInfo, errors return the partial total
            // gathered so far, so no negative value comes back. Example: files of 10 and 20 bytes
            // plus an unreadable subdirectory give -2 with null and 30 with a ResultInfo.
            long totalSizeEx = 0;

            try
            {
                foreach (FileInfo subInfo in info.GetFiles())
                {
                    long length = GetItemSize(subInfo.FullName);
                    totalSizeEx += length;

                    if (resultInfo != null)
                    {
                        // Invoke runs the increment on the thread that owns resultInfo's
                        // Dispatcher and waits for it, so Size grows file by file even when this
                        // method runs on another thread.
                        object tmp = resultInfo.Dispatcher.Invoke(DispatcherPriority.Normal, (ThreadStart)delegate() { resultInfo.Size += length; });
                    }
                }
            }
            catch
            {
                // Returning from this catch also skips the subdirectory pass, so nothing below
                // this directory is counted.
                if (resultInfo == null) return -1;
                else return totalSizeEx;
            }

            try
            {
                foreach (DirectoryInfo subInfo in info.GetDirectories())
                {
                    long size = ComputeDirectorySize(subInfo, resultInfo);
                    if (size >= 0)
                    {
                        totalSizeEx += size;
                    }
                    else
                    {
                        // A negative child result ends the loop and discards the sizes already
                        // summed.
                        return -2;
                    }
                    
                }
            }
            catch
            {
                if (resultInfo == null) return -1;
                else return totalSizeEx;
            }
            return totalSizeEx;
        }
        /// <summary>
        /// Checks if the path is a recycle bin item whose counterpart no longer exists.
        /// If yes returns true.
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static bool FindIFileInRecycleBin(string FileName)
        {
            // The pattern is anchored at both ends, so it matches only the S-1-... folder itself
            // and not a file inside it. The method returns true only when that path exists neither
            // as a file nor as a directory.
            string recycleBinFolderPattern = @"^[a-zA-Z]:\\[\$Rr][Ee][Cc][Yy][Cc][Ll][Ee][Dd]\\S-1-[0-9a-fA-F]+(-[0-9a-fA-F]+)+$";
            if (Regex.Match(FileName, recycleBinFolderPattern).Success)
            {
                string file = FileName;
                file = Regex.Replace(file, recycleBinFolderPattern, "$0");
                file = file.Replace(@"\\", @"\");

                FileInfo onlyFile = new FileInfo(file);
                if (!onlyFile.Exists)
                {
                    if (!Directory.Exists(file))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public static bool FindRFileInRecycleBin(string FileName)
        {
            // With no end anchor, this also matches every path below such a folder, e.g.
            // C:\RECYCLED\S-1-5-21-1\Dc1.txt.
            string pat = @"^[a-zA-Z]:\\[\$Rr][Ee][Cc][Yy][Cc][Ll][Ee][Dd]\\S-1-[0-9a-fA-F]+(-[0-9a-fA-F]+)+";
            if (Regex.Match(FileName, pat).Success)
            {
                return true;
            }
            return false;
        }
        // Get Total size of directory or file
        public static long GetItemSize(string path)
        {
            // Returns a file's byte length, or the recursive sum of all file lengths under a
            // directory. A path that does not exist gives 0. Listing errors are not caught here
            // and reach the caller.
            long length = 0;
            // If directory
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (dirInfo.Exists)
            {
                foreach (FileInfo subInfo in dirInfo.GetFiles("*"))
                {
                    length += subInfo.Length;
                }

                foreach (DirectoryInfo subInfo in dirInfo.GetDirectories())
                {
                    length += GetItemSize(subInfo.FullName);
                }
            }
            // If file
            else if (File.Exists(path))
            {
                // For an existing file the recycle-bin test is false, because it requires the path
                // not to exist, so the body below runs and returns the file's length.
                if (!FindIFileInRecycleBin(path))
                {
                    string recycleBinFolderPattern = @"^[a-zA-Z]:\\[\$Rr][Ee][Cc][Yy][Cc][Ll][Ee][Dd]\\S-1-[0-9a-fA-F]+(-[0-9a-fA-F]+)+$";

                    string file = path;
                    file = Regex.Replace(file, recycleBinFolderPattern, "$0");
                    file = file.Replace(@"\\", @"\");


                    if (Directory.Exists(file))
                    {
                        dirInfo = new DirectoryInfo(file);
                        if (dirInfo.Exists)
                        {
                            foreach (FileInfo subInfo in dirInfo.GetFiles("*"))
                            {
                                length += subInfo.Length;
                            }

                            foreach (DirectoryInfo subInfo in dirInfo.GetDirectories())
                            {
                                length += GetItemSize(subInfo.FullName);
                            }
                        }
                    }
                    else
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        if (fileInfo.Exists)
                        {
                            length = fileInfo.Length;
                        }
                    }
                }
            }
            else
            {
                // This branch is reached when the path is neither a directory nor a file;
                // FileInfo.Exists is then false as well, so 0 is returned.
                FileInfo fileInfo = new FileInfo(path);
                if (fileInfo.Exists)
                {
                    length = fileInfo.Length;
                }
            }

            return length;
        }
    }

    /// <summary>
    /// This class has two global lists
    /// ForbiddenDirectories
    /// ForbiddenFiles
    /// ForbiddenDirectories takes into account only the part of path which represents directory
    /// ForbiddenFiles takes into account only the part of path which reprsents file
    /// First was developed to exclude from reomove proccess directories
    /// generally: windows, program files, common program files etc.
    /// Second was developed to exclude from remove proccess files:
    /// for example windows\system32\shdocvw.dll
    /// </summary>
    public static class DeleteListInfo
    {
        /// <summary>
        /// Whole-path, case-insensitive exclusions: each drive's $extend folder, the system drive
        /// root, and the system, program and program-group folders. Also the program's own folder,
        /// the system drive's temp folder with its direct subfolders, several system-drive folders
        /// and entries from VirtualMachineRestrictionsBase.Current.
        /// </summary>
        public static List<string> ForbiddenDirectories;
        /// <summary>
        /// Substring exclusions: any path containing the program's folder, the system folder, the
        /// system drive's Recycled folder or a VM-supplied entry is rejected.
        /// </summary>
        public static List<string> ForbiddenDirectoriesToDeleteIn;
        /// <summary>
        /// Whole-path, case-insensitive file exclusions on the system drive; the longer set is
        /// added only on Windows XP and Server 2003.
        /// </summary>
        public static List<string> ForbiddenFiles;
        /// <summary>
        /// Entries taken from the environment are lowercased, but DeleteList compares ignoring
        /// case, so mixed-case entries such as System Volume Information still match.
        /// </summary>
        static DeleteListInfo()
        {
            ForbiddenDirectories = new List<string>();
            ForbiddenDirectoriesToDeleteIn = new List<string>();
            ForbiddenFiles = new List<string>();

            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                // DriveInfo.Name includes the trailing backslash, so c:\ becomes c:\$extend.
                ForbiddenDirectories.Add(string.Format(@"{0}$extend", di.Name.ToLower()));
            }

            string winDir = Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower();
            // The system folder path starts with its drive root, e.g. c:\windows\system32 gives
            // c:\. That root prefixes the temp, Recycled and boot-file entries below.
            string drive = winDir.Substring(0, 3);
            ForbiddenDirectories.Add(drive);
            ForbiddenDirectories.Add(winDir);
            ForbiddenDirectories.Add(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower());
            ForbiddenDirectories.Add(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles).ToLower());
#pragma warning disable 612, 618
            ForbiddenDirectories.Add(Environment.GetFolderPath(Environment.SpecialFolder.Programs).ToLower());
#pragma warning restore 612, 618
            ForbiddenDirectories.Add(string.Format(AppDomain.CurrentDomain.BaseDirectory.ToLower()));
            string winTempDir = string.Format(@"{0}temp", drive);
            ForbiddenDirectories.Add(winTempDir);
            try
            {
                // Each existing temp subfolder is forbidden as a whole path; a missing or
                // unreadable temp folder is ignored, leaving only the folder itself listed.
                ForbiddenDirectories.AddRange(Directory.GetDirectories(winTempDir));
            }
            catch (Exception)
            {
            }
            
            ForbiddenDirectories.Add(string.Format(@"{0}SrWritable", drive));
            ForbiddenDirectories.Add(string.Format(@"{0}System Volume Information", drive));
            ForbiddenDirectories.Add(string.Format(@"{0}_sqlmaps_", drive));
            ForbiddenDirectories.Add(string.Format(@"{0}Recycled", drive));

            // Current is read inside this static constructor, so an exception from it surfaces as
            // a type initialization failure of DeleteListInfo.
            ForbiddenDirectories.AddRange(VirtualMachineRestrictionsBase.Current.SecureEraseForbiddenDirectories);



            ForbiddenDirectoriesToDeleteIn.Add(string.Format(AppDomain.CurrentDomain.BaseDirectory.ToLower()));
            ForbiddenDirectoriesToDeleteIn.Add(winDir);
            ForbiddenDirectoriesToDeleteIn.Add(string.Format(@"{0}Recycled", drive));

            ForbiddenDirectoriesToDeleteIn.AddRange(VirtualMachineRestrictionsBase.Current.SecureEraseForbiddenDirectoriesToDeleteIn);

            ForbiddenFiles.Add(string.Format(@"{0}ntdetect.com", drive));
            // On any other version the file list holds only ntdetect.com plus the VM-supplied
            // entries.
            if (SystemProfiler.OsVersion == OsVersion.WindowsXP ||
                SystemProfiler.OsVersion == OsVersion.WindowsServer2003)
            {
                ForbiddenFiles.Add(string.Format(@"{0}win386.swp", drive));
                ForbiddenFiles.Add(string.Format(@"{0}AUTOEXEC.BAT", drive));
                ForbiddenFiles.Add(string.Format(@"{0}CONFIG.SYS", drive));   

                ForbiddenFiles.Add(string.Format(@"{0}NTLDR", drive));
                ForbiddenFiles.Add(string.Format(@"{0}pagefile.sys", drive));
                ForbiddenFiles.Add(string.Format(@"{0}IO.SYS", drive));
                ForbiddenFiles.Add(string.Format(@"{0}MSDOS.SYS", drive));
                ForbiddenFiles.Add(string.Format(@"{0}io.sys", drive)); 
            }

            ForbiddenFiles.AddRange(VirtualMachineRestrictionsBase.Current.SecureEraseForbiddenFiles);

            // Each list is ordered shortest first. DeleteList stops at the first hit, but every
            // hit has the same effect, so the order changes only which entry is tested first, not
            // the outcome.
            Comparison<string> comparison = (item1, item2) => { return item1.Length - item2.Length; };
            ForbiddenDirectories.Sort(comparison);
            ForbiddenDirectoriesToDeleteIn.Sort(comparison);
            ForbiddenFiles.Sort(comparison);
        }
    }




}
