using System.Windows;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// A message in the program's own window. The caption's parts are separated by 'ü' (program
    /// name, then the window's caption). Yes or OK closes it with true, No or Cancel with false.
    /// </summary>
    public partial class CustomMessageWindow : CleanMyPcWindowBase
    {
        public CustomMessageWindow(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            InitializeComponent();
            MessageText.Text = text;
            Title = string.Join(" - ", caption.Split('ü'));
            bool yesNo = button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel;
            PositiveButton.Content = yesNo ? "Yes" : "OK";
            NegativeButton.Content = yesNo ? "No" : "Cancel";
            if (button == MessageBoxButton.OK)
                NegativeButton.Visibility = Visibility.Collapsed;
        }

        private void PositiveButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void NegativeButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
