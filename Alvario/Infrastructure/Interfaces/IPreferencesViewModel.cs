using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The preferences window's view model: the window hands it its events (its commands and lists
    /// are bound by name).
    /// </summary>
    public interface IPreferencesViewModel
    {
        void TabCtrlMain_OnSelectionChanged(object sender, SelectionChangedEventArgs e);

        void PreferencesView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e);

        void PreferencesView_KeyDown(object sender, KeyEventArgs e);

        void PreferencesView_OnLoaded(object sender, RoutedEventArgs e);

        void PreferencesView_OnInitialized(object sender, EventArgs e);

        void DisabledByUserChanged(object sender, RoutedEventArgs e);

        void PreferencesView_OnClosed(object sender, EventArgs e);

        void LangCBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e);
    }
}
