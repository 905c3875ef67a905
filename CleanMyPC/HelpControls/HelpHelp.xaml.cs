/*
 * Code-behind for a help panel whose ignore-list link opens BlackListWindow as a modal dialog
 * owned by the main shell window.
 */
namespace CleanMyPC.HelpControls
{
    using CleanMyPC.Common;
    using CleanMyPC.Windows;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// HelpHelp.xaml 的交互逻辑
    /// </summary>
    public partial class HelpHelp : UserControl
    {
        public HelpHelp()
        {
            this.InitializeComponent();
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TBlManageIgnoreList_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Window blackListWindow = new BlackListWindow();
            // Setting the owner ties the dialog to the main shell window, and ShowDialog blocks
            // this handler until the dialog closes.
            blackListWindow.Owner = MainWindowHelper.Current.MainShellView;
            blackListWindow.ShowDialog();
        }
    }
}
