namespace Common
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    public enum IconSize
    {
        Large,
        Small
    }

    public enum FolderType
    {
        Open,
        Closed
    }

    /// <summary>
    /// Reads the shell icon of a file or folder.
    /// </summary>
    public static class IconHelper
    {
        private const uint SHGFI_ICON = 0x000000100;
        private const uint SHGFI_LARGEICON = 0x000000000;
        private const uint SHGFI_SMALLICON = 0x000000001;
        private const uint SHGFI_OPENICON = 0x000000002;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The icon the shell shows for path: for a file its type icon, for a folder the open or
        /// closed folder icon. Null when the shell gives none.
        /// </summary>
        public static Icon GetIcon(string path, bool isFile, IconSize size, FolderType folderType)
        {
            uint flags = SHGFI_ICON | (size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON);
            if (!isFile && folderType == FolderType.Open)
                flags |= SHGFI_OPENICON;

            var info = new FileIOHelper.SHFILEINFO();
            FileIOHelper.SHGetFileInfo(path, 0, ref info, (uint)Marshal.SizeOf(info), flags);
            if (info.hIcon == IntPtr.Zero)
                return null;

            // The shell hands over its own icon handle: copy it, then release the handle.
            var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
            DestroyIcon(info.hIcon);
            return icon;
        }
    }
}
