using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The main window's view model: the window hands it its events, and the application steers
    /// the left menu through it when a second start passes on its arguments.
    /// </summary>
    public interface IShellViewModel
    {
        void WindowLoaded(object sender, RoutedEventArgs e);

        void ShellView_OnClosing(object sender, CancelEventArgs e);

        void WindowKeyDown(object sender, KeyEventArgs e);

        void LeftMenuList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// Shows the My Computer screen.
        /// </summary>
        void LeftMenuSelectedView();

        /// <summary>
        /// Shows the My Computer screen and starts its scan.
        /// </summary>
        void LeftMenuSelectedMyComputerAndScan();
    }
}
