// Stand-in for the Windows7.DesktopIntegration library (Windows 7 taskbar jump list and window
// flashing), which no registry here serves. Win7.JumpList.ShellLink and Win7.WindowExtensions are
// its types under the names the program uses. The jump list is put on the taskbar through WPF's
// own System.Windows.Shell.JumpList; a window is flashed with user32 FlashWindowEx.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Shell;

namespace Windows7.DesktopIntegration
{
    /// <summary>
    /// The program's jump-list tasks: collected with AddUserTask, shown by Refresh.
    /// </summary>
    public class JumpListManager
    {
        private readonly List<Win7.JumpList.ShellLink> tasks = new List<Win7.JumpList.ShellLink>();

        public void AddUserTask(Win7.JumpList.ShellLink task)
        {
            tasks.Add(task);
        }

        public void ClearTasks()
        {
            tasks.Clear();
        }

        /// <summary>
        /// Puts the tasks on the application's jump list; false when the shell refuses it.
        /// Separators have no place in a WPF jump list and are left out.
        /// </summary>
        public bool Refresh()
        {
            try
            {
                var list = new System.Windows.Shell.JumpList();
                foreach (Win7.JumpList.ShellLink task in tasks)
                {
                    if (task.IsSeparator)
                        continue;
                    list.JumpItems.Add(new JumpTask
                    {
                        Title = task.Title,
                        Arguments = task.Arguments,
                        ApplicationPath = task.Path,
                        IconResourcePath = task.IconLocation,
                        IconResourceIndex = task.IconIndex,
                        CustomCategory = task.Category == "Tasks" ? null : task.Category
                    });
                }
                System.Windows.Shell.JumpList.SetJumpList(Application.Current, list);
                list.Apply();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace Win7.JumpList
{
    /// <summary>
    /// A jump-list task: the program started with Arguments, or a separator.
    /// </summary>
    public class ShellLink
    {
        public string Path { get; set; }

        public string Title { get; set; }

        public string Category { get; set; }

        public string IconLocation { get; set; }

        public int IconIndex { get; set; }

        public string Arguments { get; set; }

        public bool IsSeparator { get; set; }
    }
}

namespace Win7
{
    public static class WindowExtensions
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        private const uint FLASHW_ALL = 3;

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO info);

        /// <summary>
        /// Flashes the window's caption and taskbar button count times.
        /// </summary>
        public static bool FlashWindow(Window window, int count)
        {
            try
            {
                var info = new FLASHWINFO
                {
                    hwnd = new WindowInteropHelper(window).Handle,
                    dwFlags = FLASHW_ALL,
                    uCount = (uint)count
                };
                info.cbSize = (uint)Marshal.SizeOf(info);
                return FlashWindowEx(ref info);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
