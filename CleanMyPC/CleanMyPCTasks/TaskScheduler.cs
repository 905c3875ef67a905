using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CleanMyPC.Controls;
using CleanMyPC.MainControls;

namespace CleanMyPC.CleanMyPCTasks
{
    /// <summary>
    /// Scans the tool pages of the left menu that have a cleaner of their own one after another,
    /// from top to bottom, once the My Computer scan is over.
    /// </summary>
    public static class TaskScheduler
    {
        private static readonly List<UtilMenuItem> Waiting = new List<UtilMenuItem>();

        /// <summary>
        /// Puts every cleaner page of the left menu that is not waiting yet at the bottom of the
        /// queue.
        /// </summary>
        public static void ScanAllToBottom()
        {
            var window = MainWindow.Current;
            if (window == null)
                return;
            foreach (UtilMenuItem item in window.LeftList.Items.OfType<UtilMenuItem>())
            {
                if (item.AssociatedControl is Cleaner && !Waiting.Contains(item))
                    Waiting.Add(item);
            }
        }

        /// <summary>
        /// Starts the scan of the first waiting page below finished in the left menu; the end of
        /// that scan starts the next one. A page whose check box is off, or that already scans,
        /// is passed over.
        /// </summary>
        public static void ScanNextIfNeeded(UtilMenuItem finished)
        {
            var window = MainWindow.Current;
            if (window == null)
                return;
            int after = window.LeftList.Items.IndexOf(finished);
            UtilMenuItem next = Waiting.FirstOrDefault(item => window.LeftList.Items.IndexOf(item) > after);
            if (next == null)
                return;
            Waiting.Remove(next);

            var cleaner = (Cleaner)next.AssociatedControl;
            if (next.CheckBox.IsChecked == false || cleaner.ScanningState == CleanMyPCItemsControlState.Scanning)
            {
                ScanNextIfNeeded(next);
                return;
            }
            ThreadStart ended = null;
            ended = () =>
            {
                cleaner.ScanningEnded -= ended;
                ScanNextIfNeeded(next);
            };
            cleaner.ScanningEnded += ended;
            cleaner.StartScan(false);
        }
    }
}
