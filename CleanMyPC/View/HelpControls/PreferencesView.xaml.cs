/*
 * The view model given to the constructor is kept in a field and also set as DataContext. Each
 * handler calls one view-model method with its sender and arguments, without a null check, so the
 * constructor needs a non-null view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.View.HelpControls
{
    /// <summary>
    /// The preferences window the shell's options command opens: edits go to the settings' copy
    /// and its view model applies them on OK. The window hands its events to the view model.
    /// </summary>
    public partial class PreferencesView : CleanMyPcWindowBase
    {
        private readonly IPreferencesViewModel _viewModel;

        public PreferencesView(IPreferencesViewModel viewModel)
        {
            // Held apart from DataContext, so the handlers keep reaching this view model even if
            // DataContext is replaced later.
            _viewModel = viewModel;
            // DataContext is set before InitializeComponent, so bindings and handlers attached
            // from the markup already find the view model.
            DataContext = viewModel;
            InitializeComponent();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _viewModel.PreferencesView_OnMouseLeftButtonDown(sender, e);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            _viewModel.PreferencesView_KeyDown(sender, e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            _viewModel.PreferencesView_OnLoaded(sender, e);
        }

        /// <summary>
        /// WPF raises Initialized before Loaded, so the view model's initialized step runs before
        /// its loaded step.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            _viewModel.PreferencesView_OnInitialized(sender, e);
        }

        /// <summary>
        /// Closed comes after the window has closed and carries no Cancel flag, so the view model
        /// can no longer stop the close here.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            _viewModel.PreferencesView_OnClosed(sender, e);
        }

        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.TabCtrlMain_OnSelectionChanged(sender, e);
        }

        private void OnLangSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.LangCBox_OnSelectionChanged(sender, e);
        }

        private void OnDisabledByUserChanged(object sender, RoutedEventArgs e)
        {
            _viewModel.DisabledByUserChanged(sender, e);
        }
    }
}
