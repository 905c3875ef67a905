using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using SearchHelper.Extensions;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Asks the user to close the programs that hold files about to be cleaned (the monitor's
    /// running holders). It closes with true once none of them runs any more; Force quit ends
    /// them, Cancel closes with false.
    /// </summary>
    public partial class ForceQuit : Window
    {
        private HolderProgramMonitor monitor;
        private bool ended;

        public ForceQuit()
        {
            InitializeComponent();
        }

        public HolderProgramMonitor Monitor
        {
            get { return monitor; }
            set
            {
                monitor = value;
                // The monitor tells from its own thread.
                monitor.MonitoringEnded += () => Dispatcher.BeginInvoke((ThreadStart)Ended);
            }
        }

        private void Ended()
        {
            ended = true;
            if (IsLoaded)
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (ended)
            {
                DialogResult = true;
                return;
            }
            ProgramsList.ItemsSource = monitor.RunningHolders;
        }

        private void QuitButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (ExtensionHolder holder in monitor.RunningHolders)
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
