/*
 * Lists the system restore points by querying the WMI SystemRestore class in root\default, and
 * deletes one by sequence number through srclient.dll. For each point, it looks for a folder named
 * RP plus the sequence number inside a _restore* folder of the system drive's System Volume
 * Information; when found, the point gets that path and its size from DeleteList.GetItemSize.
 * Errors are swallowed: listing returns what it has, deleting returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using Common.Classes;
using Common.FileRemover;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Lists the system restore points (WMI root\default SystemRestore) and deletes one
    /// (srclient.dll SRRemoveRestorePoint).
    /// </summary>
    public static class RestorePointsHelper
    {
        [DllImport("srclient.dll")]
        private static extern int SRRemoveRestorePoint(int sequenceNumber);

        /// <summary>
        /// The restore points, oldest first; empty when they cannot be listed.
        /// </summary>
        public static List<SystemRestorePointInfoWithSize> FindRestorePoints()
        {
            var result = new List<SystemRestorePointInfoWithSize>();
            try
            {
                using (var searcher = new ManagementObjectSearcher(@"root\default", "SELECT * FROM SystemRestore"))
                {
                    foreach (ManagementBaseObject point in searcher.Get())
                    {
                        var info = new SystemRestorePointInfoWithSize
                        {
                            sysRestPoint = new SystemRestorePoint
                            {
                                CreationTime = ManagementDateTimeConverter.ToDateTime((string)point["CreationTime"]),
                                Description = (string)point["Description"],
                                SequenceNumber = Convert.ToInt32(point["SequenceNumber"])
                            }
                        };
                        // FileName stays null when no folder matches, and the size is then left at
                        // its default.
                        info.FileName = FindFolder(info.SequenceNumber);
                        if (info.FileName != null)
                            info.SizeRestorePoint = DeleteList.GetItemSize(info.FileName);
                        result.Add(info);
                    }
                }
            }
            catch (Exception)
            {
            }
            // If the query fails partway through, the points read before the failure are still
            // returned.
            return result;
        }

        /// <summary>
        /// True when the system removed the point.
        /// </summary>
        public static bool DeleteRestorePoint(int sequenceNumber)
        {
            try
            {
                // Only a return code of 0 counts as removed. A failing DLL load or call lands in
                // the catch and gives false.
                return SRRemoveRestorePoint(sequenceNumber) == 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string FindFolder(int sequenceNumber)
        {
            try
            {
                // For example, a system directory of C:\Windows\System32 gives C:\System Volume
                // Information.
                string volumeInfo = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), "System Volume Information");
                foreach (string restore in Directory.GetDirectories(volumeInfo, "_restore*"))
                {
                    // Sequence number 12 gives <_restore folder>\RP12. The first _restore* folder
                    // that holds it wins.
                    string folder = Path.Combine(restore, "RP" + sequenceNumber);
                    if (Directory.Exists(folder))
                        return folder;
                }
            }
            catch (Exception)
            {
            }
            // Reached when no folder matches, or when the folder cannot be listed, for instance
            // when access is denied.
            return null;
        }
    }
}
