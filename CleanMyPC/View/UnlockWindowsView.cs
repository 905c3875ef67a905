using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Common;
using CleanMyPC;
using CleanMyPC.Common;
using CleanMyPC.Controls.Buttons;
using CleanMyPC.Windows;
using Alvario.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;

namespace CleanMyPC.View
{
    /// <summary>
    /// Interaction logic for UnlockWindowsView.xaml
    /// </summary>
    public partial class UnlockWindowsView : Window
    {
        public UnlockWindowsView()
        {
            InitializeComponent();
        }

        private void PurchaseBtn_OnClick(object sender, RoutedEventArgs e)
        {
            Close();

            // The special-offer page is chosen only when the install is under six whole days old
            // and the first scan statistics entry records at least one action. For example, 5.9
            // days truncates to 5 and qualifies, while 6.2 truncates to 6 and does not. Any
            // exception while reading these settings leaves the flag false, so the license path
            // runs.
            bool isOurSpecialoffer = false;
            try
            {
                int daysToReturn = (int)(DateTime.Now - UserSettings.CMPInstallDate.Value).TotalDays;
                int spaceCleanPerformedCount = UserSettings.Current.ScanStatistics[0].ActionsCount;
                if (daysToReturn < 6 && spaceCleanPerformedCount >= 1)
                {
                    isOurSpecialoffer = true;
                }
            } 
            catch
            {
            }

            if (!isOurSpecialoffer)
            {
                Activation2.ByLicense();
            }
            else
            {
                if (!HelpfulClass.SafeStartBrowserLink(UserSettings.Current.BuyLicenseKeyPageSpecialoffer))
                {
                    MessageManager.ShowMessage(MessageTypes.DefaultBrowserIsNotSet, Application.Current.MainWindow);
                }
            }

            AnalyticsTracker.Current.SendEvent(CategoryAnalytics.ActionWithLicense, ActionAnalytics.OpenActivateWindow,
                "PAY WITH LINK&CODE");

            // This runs after either branch, so number entry always follows. The main window is
            // the owner because this window is already closed.
            var v = new Activation2() { Owner = MainWindow.Current, CurrentState = ActivationWindowState.EnteringNumber };
            v.ShowDialog();

        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // DragMove lets a press anywhere on the window move it.
            base.DragMove();
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// "I have a key": the view model closes this window and opens the key entry; the press
        /// is kept from starting a drag of the window.
        /// </summary>
        private void OfflineActivation_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var viewModel = DataContext as ViewModel.UnlockWindowsViewModel;
            if (viewModel != null)
                viewModel.HandleIHaveOnMouseLeftButtonUp(sender, e);
        }

        private void OfflineActivation_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = DataContext as ViewModel.UnlockWindowsViewModel;
            if (viewModel != null)
                viewModel.IHaveOnMouseLeftButtonUp(sender, e);
        }

        private void UnlockWindowsView_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                // The same handler is reused, so the keyboard follows the same closing, offer and
                // activation sequence as the button.
                PurchaseBtn_OnClick(this, new RoutedEventArgs());
            }
        }
    }
}
