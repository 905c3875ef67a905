/*
 * Code-behind for the languages help panel, whose list entries are LocaleViewModel objects shown
 * with check boxes. Checking or unchecking an entry saves the user settings at once. Unchecking
 * the system language first asks for confirmation. The ignore-list link opens the same modal
 * dialog as the other help panels.
 */
namespace CleanMyPC.HelpControls
{
    using CleanMyPC.Common;
    using CleanMyPC.Windows;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// LanguagesHelp.xaml 的交互逻辑
    /// </summary>
    public partial class LanguagesHelp : UserControl
    {
        public LanguagesHelp()
        {
            this.InitializeComponent();
        }

        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            LocaleViewModel item = listBox1.SelectedItem as LocaleViewModel;
            // Space flips the selected entry's IsChecked, but only when an entry is selected and
            // it is enabled; other keys do nothing here.
            if (e.Key == Key.Space)
            {
                if (item != null)
                {
                    if (item.IsEnabled)
                    {
                        item.IsChecked = !item.IsChecked;
                    }
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            UserSettings.Current.Save(true);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox check = sender as CheckBox;
                LocaleViewModel item = check.DataContext as LocaleViewModel;
                // Removing the system language needs confirmation, with its DisplayName shown in
                // the message; settings are saved only if the user agrees.
                if (item.IsSystemLang)
                {
                    if (MessageManager.ShowMessage(MessageManager.MessageTypes.HelpUninstallInitialLanguage, MainWindowHelper.Current.MainShellView, item.DisplayName))
                    {
                        UserSettings.Current.Save(true);
                    }
                    else
                    {
                        // Declining puts the check back, undoing the user's uncheck.
                        check.IsChecked = true;
                    }
                }
                else
                    UserSettings.Current.Save(true);
            }
            catch 
            {
                // If the sender or its DataContext is not of the expected type, the resulting
                // exception ends up here and the settings are still saved.
                UserSettings.Current.Save(true);
            }


        }

        private void TBlManageIgnoreList_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Window blackListWindow = new BlackListWindow();
            blackListWindow.Owner = MainWindowHelper.Current.MainShellView;
            blackListWindow.ShowDialog();
        }
    }
}
