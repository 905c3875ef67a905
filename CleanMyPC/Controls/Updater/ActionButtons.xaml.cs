/*
 * Relays each of three button clicks as its own event with no data, leaving what skip, remind
 * later and install actually do to the subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls.Updater
{
    /// <summary>
    /// The update window's choices: skip this version, remind later, install.
    /// </summary>
    public partial class ActionButtons : UserControl
    {
        public ActionButtons()
        {
            InitializeComponent();
        }

        public event EventHandler SkipClicked;

        public event EventHandler InstallClicked;

        public event EventHandler RemindLaterClicked;

        private void Skip_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber the click does nothing.
            SkipClicked?.Invoke(this, EventArgs.Empty);
        }

        private void RemindLater_Click(object sender, RoutedEventArgs e)
        {
            RemindLaterClicked?.Invoke(this, EventArgs.Empty);
        }

        private void Install_Click(object sender, RoutedEventArgs e)
        {
            InstallClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
