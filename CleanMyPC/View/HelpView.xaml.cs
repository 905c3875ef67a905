namespace CleanMyPC.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Alvario.Infrastructure.Base;
    using CleanMyPC.Interfaces;

    /// <summary>
    /// Interaction logic for HelpView.xaml
    /// </summary>
    public partial class HelpView : CleanMyPcWindowBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpView"/> class.
        /// </summary>
        public HelpView()
        {
            // Builds the tabs, support buttons and OK button from the XAML; no data context is set
            // here.
            InitializeComponent();
        }

        // The window's events go to its view model, the data context the help view model sets.
        private IHelpViewModel ViewModel
        {
            get { return DataContext as IHelpViewModel; }
        }

        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            ViewModel?.WindowKeyDown(sender, e);
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel?.WindowLoaded(sender, e);
        }

        private void TabCtrlMain_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel?.TabCtrlMain_OnSelectionChanged(sender, e);
        }

        private void GoToWebSiteMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel?.GoToWebSiteMouseLeftButtonUp(sender, e);
        }

        private void GoEULAMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel?.GoEULAMouseLeftButtonUp(sender, e);
        }

        private void ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ViewModel?.ScrollChanged(sender, e);
        }
    }
}
