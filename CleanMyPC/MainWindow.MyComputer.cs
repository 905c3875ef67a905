using System;
using System.Windows.Input;
using CleanMyPC.Controls;
using CleanMyPC.MainControls;
using Common;
using Windows7.DesktopIntegration;

namespace CleanMyPC
{
    /// <summary>
    /// What the older junk cleaner's controls (Cleaner, DashboardSlider) reach on the main window:
    /// its left menu with the My Computer entry, the re-check of the pages' states and the
    /// taskbar jump list. The window that is the main one (ShellView) is made Current.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The jump list's tasks follow the My Computer scan and clean (Windows 7 and later).
        /// </summary>
        public static JumpListManager _jumpListManager;

        /// <summary>
        /// The My Computer entry of the left menu; the My Computer screen sets it.
        /// </summary>
        public UtilMenuItem myComputerMenu;

        public MainWindow()
        {
            Current = this;
            LeftList = new LeftMenuList();
            if (_jumpListManager == null && SystemProfiler.OsVersion >= OsVersion.Windows7)
            {
                _jumpListManager = new JumpListManager();
            }
        }

        public LeftMenuList LeftList { get; private set; }

        /// <summary>
        /// Raised after each re-check of the pages' states.
        /// </summary>
        public event Action ScanningStateChecked;

        /// <summary>
        /// Called when a page's state changes.
        /// </summary>
        public void CheckScanningState()
        {
            var handler = ScanningStateChecked;
            if (handler != null) handler();
        }

        public void FocusLeftListSelectedItem()
        {
            var item = LeftList.SelectedItem;
            if (item != null)
            {
                item.Focus();
                Keyboard.Focus(item);
            }
        }

        /// <summary>
        /// Adds the tasks that open the program's other tools. The program's start handles no
        /// command-line verb for them (only the My Computer ones), so there are none to add.
        /// </summary>
        public static void AddMainUtilitesForUserTask()
        {
        }
    }
}
