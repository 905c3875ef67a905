using System.IO;
using System.Linq;
using Alvario.Infrastructure.Uninstall.Interfaces;

namespace Alvario.Common.Uninstall.Leftovers
{
    /// <summary>
    /// A leftover file or directory found on a USB drive, with its size at scan time.
    /// </summary>
    public class UsbLeftoversModel
    {
        public UsbLeftoversModel(TrashType trashType, FileSystemInfo info)
        {
            TrashType = trashType;
            Info = info;
            var fileInfo = info as FileInfo;
            try
            {
                Size = fileInfo != null
                    ? fileInfo.Length
                    : ((DirectoryInfo)info).EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
            }
            catch
            {
                // An unreadable directory counts as empty.
            }
        }

        public TrashType TrashType { get; }

        public FileSystemInfo Info { get; }

        public long Size { get; }

        /// <summary>
        /// Deletes the file, or the directory with all it holds; false when that fails.
        /// </summary>
        public bool Remove()
        {
            try
            {
                if (TrashType == TrashType.Directory)
                    Directory.Delete(Info.FullName, true);
                else
                    File.Delete(Info.FullName);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
