using System;
using System.Diagnostics;
using System.Windows;
using Alvario.Infrastructure.Base;
using SearchHelper.Extensions;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Asks the user to close the programs that hold what is to be cleaned. It shows the running
    /// ones of the monitor it is given and closes by itself (DialogResult true) once the monitor
    /// finds none running; Force Quit ends their processes, Cancel closes it with false.
    /// </summary>
    public partial class ForceQuit : CleanMyPcWindowBase
    {
        public ForceQuit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The started monitor of the programs to be closed.
        /// </summary>
        public HolderProgramMonitor Monitor { get; set; }

        private void ForceQuit_OnLoaded(object sender, RoutedEventArgs e)
        {
            HoldersList.ItemsSource = Monitor.RunningHolders;
            Monitor.MonitoringEnded += Monitor_MonitoringEnded;
            // The monitor may have ended before the window was shown.
            if (Monitor.RunningHolders.Count == 0)
                Monitor_MonitoringEnded();
        }

        private void ForceQuit_OnClosed(object sender, EventArgs e)
        {
            Monitor.MonitoringEnded -= Monitor_MonitoringEnded;
        }

        /// <summary>
        /// Raised on the monitor's timer thread.
        /// </summary>
        private void Monitor_MonitoringEnded()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (IsVisible)
                    DialogResult = true;
            }));
        }

        private void ForceQuitButton_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (ExtensionHolder holder in Monitor.RunningHolders)
            {
                foreach (Process process in Process.GetProcessesByName(holder.ProcessName))
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (Exception)
                    {
                    }
                    process.Dispose();
                }
            }
        }
    }
}
