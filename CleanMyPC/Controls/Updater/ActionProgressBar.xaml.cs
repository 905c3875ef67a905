/*
 * The CurrentState setter maps an update step onto the bar's text, button and progress mode, and
 * clicks are reported with the step they happened in, so one handler can tell cancel from install.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls.Updater
{
    /// <summary>
    /// Progress of an update: the step, its percentage, and one button that reports the step it
    /// was clicked in (cancel while downloading, install once verified).
    /// </summary>
    public partial class ActionProgressBar : UserControl
    {
        private ActionProgressBarStates _currentState;

        public ActionProgressBar()
        {
            InitializeComponent();
            // Going through the property, not the field, applies the Download look at start.
            CurrentState = ActionProgressBarStates.Download;
        }

        public event EventHandler<ActionProgressArgs> ButtonClicked;

        public ActionProgressBarStates CurrentState
        {
            get { return _currentState; }
            set
            {
                _currentState = value;
                // Shows the enum name, e.g. Verifying.
                StateText.Text = value.ToString();
                ActionButton.Content = value == ActionProgressBarStates.Install ? "Install" : "Cancel";
                // No clicks arrive while Verifying; the bar is determinate only in Download, so
                // ProgressValue shows only there.
                ActionButton.IsEnabled = value != ActionProgressBarStates.Verifying;
                Progress.IsIndeterminate = value != ActionProgressBarStates.Download;
            }
        }

        public double ProgressValue
        {
            get { return Progress.Value; }
            set { Progress.Value = value; }
        }

        private void ActionButton_Click(object sender, RoutedEventArgs e)
        {
            ButtonClicked?.Invoke(this, new ActionProgressArgs(CurrentState));
        }
    }
}
