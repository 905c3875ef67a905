/*
 * Packs a list of log files into a zip archive. SaveToGz creates the target folder if needed and
 * writes name.zip. It adds each file that is non-empty and that CanGetFullAccess can open
 * exclusively for read and write, passing it to CompressFile under a path relative to its parent
 * folder's parent. CanGetFullAccess probes with a native exclusive open and falls back to a
 * managed open where kernel32 is absent.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.IO;
using System.Runtime.InteropServices;

namespace Alvario.Modules.Logging
{
    public class Filesaver : IFilesaver
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern Microsoft.Win32.SafeHandles.SafeFileHandle CreateFile(string lpFileName,
  int dwDesiredAccess, FileShare dwShareMode, IntPtr securityAttrs,
  FileMode dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Returns Result true with the archive path once every file was tried; a failing file is
        /// only dropped, while failure to create the archive itself propagates as an exception.
        /// </summary>
        public ZipWithLogsResult SaveToGz(string strPathToSave, string strFileName, List<FileInfo> logList)
        {
            ZipWithLogsResult result = new ZipWithLogsResult(false, String.Empty);
            if (!Directory.Exists(strPathToSave))
            {
                Directory.CreateDirectory(strPathToSave);
            }
            result.Path = Path.Combine(strPathToSave, strFileName + ".zip");

            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(result.Path)))
            {
                foreach (var item in logList)
                {
                    try
                    {
                        if (item.DirectoryName != null && CanGetFullAccess(item.FullName))
                        {
                            if (item.Length > 0)
                            {
                                // duplicated files in zip not allowed
                                int folderOffset = item.DirectoryName.Length + (item.DirectoryName.EndsWith("\\") ? 0 : 1);
                                // The entry is named relative to the parent of the file's folder,
                                // so the folder name stays in it: C:\ProgramData\CMPC\a.log gives
                                // offset 15 and entry CMPC\a.log, while C:\a.log has no parent,
                                // keeps offset 3 and gives a.log.
                                if (item.Directory != null && item.Directory.Parent != null)
                                {
                                    string parentDirName = item.Directory.Parent.FullName;
                                    folderOffset = parentDirName.Length + (parentDirName.EndsWith("\\") ? 0 : 1);
                                }
                                //files
                                CompressFile(item.FullName, zipStream, folderOffset);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Finish writes the zip central directory, without which the archive cannot be
                // read.
                zipStream.Finish();
                zipStream.Close();
                result.Result = true;
            }

            return result;
        }

        void CompressFile(string filename, ZipOutputStream zipStream, int folderOffset)
        {
            var fi = new FileInfo(filename);

            string entryName = filename.Substring(folderOffset);
            // CleanName strips the drive and leading separators and turns backslashes into the
            // forward slashes zip entries use.
            entryName = ZipEntry.CleanName(entryName);
            var newEntry = new ZipEntry(entryName);
            newEntry.DateTime = fi.LastWriteTime; // Note the zip format stores 2 second granularity
            // Size and timestamp are set before PutNextEntry so the entry header carries them.
            newEntry.Size = fi.Length;
            zipStream.PutNextEntry(newEntry);

            var buffer = new byte[4096];
            using (FileStream streamReader = File.OpenRead(filename))
            {
                // Streams the file into the open entry in 4 KB chunks rather than loading it
                // whole.
                StreamUtils.Copy(streamReader, zipStream,  buffer);
            }
            zipStream.CloseEntry();
        }

        /// <summary>
        /// Returns true only if the code-access demand passes and the file opens for read and write
        /// with no sharing, so it must exist and no other handle, such as an active appender, may
        /// hold it; the handle is closed at once.
        /// </summary>
        public static bool CanGetFullAccess(string fileName)
        {
            try
            {
                AccessControlActions action = AccessControlActions.Change;
                var fSecurity = new FileIOPermission(FileIOPermissionAccess.AllAccess, action, new[] { fileName });
                fSecurity.Demand();
                var safeHandle =
                    CreateFile(fileName, unchecked ((int)0xC0000000), FileShare.None,
                    IntPtr.Zero, FileMode.Open, 0x00100000, IntPtr.Zero);

                // CreateFile reports failure as an invalid handle, not an exception.
                if (safeHandle.IsInvalid)
                {
                    safeHandle.Close();
                    return false;
                }

                safeHandle.Close();

                return true;

            }
            catch (Exception e) when (e is DllNotFoundException || e is NotImplementedException)
            {
                // No kernel32 and no code access security (Mono off Windows): the same exclusive
                // read-write probe, managed.
                try
                {
                    using (File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                        return true;
                }
                catch
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

        }
    }
}
