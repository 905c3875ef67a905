using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// The help screen's view model: the shell shows the help window through it, the help window
    /// hands it its events, and the licence can be shown over a given window.
    /// </summary>
    public interface IHelpViewModel
    {
        void Show();

        void ShowEula(Window windowOwner);

        void WindowKeyDown(object sender, KeyEventArgs e);

        void WindowLoaded(object sender, RoutedEventArgs e);

        void GoToWebSiteMouseLeftButtonUp(object sender, MouseButtonEventArgs e);

        void GoEULAMouseLeftButtonUp(object sender, MouseButtonEventArgs e);

        void ScrollChanged(object sender, ScrollChangedEventArgs e);

        void TabCtrlMain_OnSelectionChanged(object sender, SelectionChangedEventArgs e);
    }
}
