/*
 * Every handler passes its sender and event arguments unchanged to one method of the view model
 * held in DataContext. It does nothing when DataContext is null or of another type. The view model
 * is looked up again on each event, so a DataContext set later is reached without rewiring any
 * handler.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.ViewModel;

namespace CleanMyPC.View.Activation
{
    /// <summary>
    /// The activation window's events go to its view model (the constructor, with the view
    /// model, is in View/CleanMyPC.cs).
    /// </summary>
    public partial class UniversalActivationView
    {
        /// <summary>
        /// The as cast yields null instead of throwing when DataContext is missing or of another
        /// type, which the handlers' null checks rely on.
        /// </summary>
        private UniversalActivationViewModel ViewModel
        {
            get { return DataContext as UniversalActivationViewModel; }
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.WindowLoaded(sender, e);
        }

        /// <summary>
        /// Passing the CancelEventArgs through lets the view model keep the window open by setting
        /// Cancel.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.WindowClosing(sender, e);
        }

        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.UniversalActivationView_KeyDown(sender, e);
        }

        private void WindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.UniversalActivationView_OnMouseLeftButtonDown(sender, e);
        }

        private void ActivationKeyTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.TextBox_OnLoaded(sender, e);
        }

        private void ActivationKeyTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.ActivationTextBoxKeyDown(sender, e);
        }
    }
}
