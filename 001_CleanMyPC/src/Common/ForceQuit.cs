using System;
using System.Diagnostics;
using System.Windows;
using SearchHelper.Extensions;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Asks the user to close the programs that hold the data to erase. The dialog closes with
    /// true once none of them runs any more (closed by the user or forced to quit here), and with
    /// false when the user cancels.
    /// </summary>
    public partial class ForceQuit : Window
    {
        private HolderProgramMonitor _monitor;

        public ForceQuit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The running monitor whose programs are listed.
        /// </summary>
        public HolderProgramMonitor Monitor
        {
            get { return _monitor; }
            set
            {
                if (_monitor != null) _monitor.MonitoringEnded -= Monitor_MonitoringEnded;
                _monitor = value;
                if (_monitor != null) _monitor.MonitoringEnded += Monitor_MonitoringEnded;
            }
        }

        private void ForceQuit_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_monitor == null || _monitor.RunningHolders.Count == 0)
            {
                DialogResult = true;
                return;
            }
            HoldersList.ItemsSource = _monitor.RunningHolders;
        }

        private void ForceQuit_OnClosed(object sender, EventArgs e)
        {
            Monitor = null;
        }

        /// <summary>
        /// Raised on the monitor's timer thread; before the dialog is shown, Loaded closes it.
        /// </summary>
        private void Monitor_MonitoringEnded()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_monitor != null && IsLoaded) DialogResult = true;
            }));
        }

        /// <summary>
        /// Ends the listed programs; the monitor then sees them gone and closes the dialog.
        /// </summary>
        private void ForceQuitButton_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (ExtensionHolder holder in _monitor.RunningHolders)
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
