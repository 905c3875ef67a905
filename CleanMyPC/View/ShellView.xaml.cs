/*
 * Each handler forwards its arguments to the ShellViewModelModel in DataContext, reading
 * DataContext again on every event, and skips the call when DataContext is null or of another
 * type.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.ViewModel.Shell;

namespace CleanMyPC.View
{
    /// <summary>
    /// The main window's events, handed to its view model (its constructors are in CleanMyPC.cs).
    /// </summary>
    public partial class ShellView
    {
        private ShellViewModelModel ShellViewModel
        {
            get { return DataContext as ShellViewModelModel; }
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            if (ShellViewModel != null)
            {
                ShellViewModel.WindowLoaded(sender, e);
            }
        }

        /// <summary>
        /// The CancelEventArgs reaches the view model unchanged, so setting Cancel there keeps the
        /// main window open.
        /// </summary>
        private void ShellView_OnClosing(object sender, CancelEventArgs e)
        {
            if (ShellViewModel != null)
            {
                ShellViewModel.ShellView_OnClosing(sender, e);
            }
        }

        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (ShellViewModel != null)
            {
                ShellViewModel.WindowKeyDown(sender, e);
            }
        }

        /// <summary>
        /// Preview events tunnel from the root down, so the view model sees the left-button release
        /// on the menu list before its items handle it.
        /// </summary>
        private void LeftMenuList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ShellViewModel != null)
            {
                ShellViewModel.LeftMenuList_PreviewMouseLeftButtonUp(sender, e);
            }
        }
    }
}
