using System.Windows;
using Alvario.Infrastructure.Base;
using CleanMyPC.Common;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// The welcome screen. Opened by the user (not at start), it offers the choice to show it at
    /// every start; the choice is saved on OK.
    /// </summary>
    public partial class WelcomeScreen3 : CleanMyPcWindowBase
    {
        public WelcomeScreen3(bool openedByUser)
        {
            InitializeComponent();
            TitleText.Text = App.CurrentApp.Locale.WelcomeScreenTitle;
            ShowAtStartup.Visibility = openedByUser ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            UserSettings.Current.Save();
            Close();
        }
    }
}
