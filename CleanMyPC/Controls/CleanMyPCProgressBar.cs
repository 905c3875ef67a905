using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using CleanMyPC.Common;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A page's progress (0 to 100). While it is bound to the taskbar, the main window's taskbar
    /// button shows it too.
    /// </summary>
    public class CleanMyPCProgressBar : ProgressBar
    {
        private ProgressBarColors progressBarColor;
        private bool isBoundToTaskbar;

        public CleanMyPCProgressBar()
        {
            Minimum = 0;
            Maximum = 100;
            ProgressBarColor = ProgressBarColors.Green;
            ValueChanged += (s, e) => UpdateTaskBar();
        }

        public ProgressBarColors ProgressBarColor
        {
            get { return progressBarColor; }
            set
            {
                progressBarColor = value;
                Foreground = value == ProgressBarColors.Blue ? Brushes.RoyalBlue : Brushes.LimeGreen;
            }
        }

        /// <summary>
        /// Shows a running bar while the amount of work is not known.
        /// </summary>
        public bool IndefiniteProgress
        {
            get { return IsIndeterminate; }
            set { IsIndeterminate = value; }
        }

        public bool IsBoundToTaskbar
        {
            get { return isBoundToTaskbar; }
            set
            {
                isBoundToTaskbar = value;
                var window = MainWindowHelper.Current.MainShellView;
                if (!value && window != null && window.TaskbarItemInfo != null)
                {
                    window.TaskbarItemInfo.ProgressState = TaskbarItemProgressState.None;
                }
            }
        }

        /// <summary>
        /// Shows the value on the taskbar button; nothing at 0 or 100.
        /// </summary>
        public void UpdateTaskBar()
        {
            var window = MainWindowHelper.Current.MainShellView;
            if (!IsBoundToTaskbar || window == null)
            {
                return;
            }
            if (window.TaskbarItemInfo == null)
            {
                window.TaskbarItemInfo = new TaskbarItemInfo();
            }
            window.TaskbarItemInfo.ProgressState = Value <= 0 || Value >= 100
                ? TaskbarItemProgressState.None
                : TaskbarItemProgressState.Normal;
            window.TaskbarItemInfo.ProgressValue = Value / 100;
        }
    }
}
