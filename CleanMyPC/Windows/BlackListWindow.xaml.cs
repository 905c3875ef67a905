using System.Linq;
using System.Windows;
using Alvario.Infrastructure.Base;
using Common;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// The ignore list: the paths the user took out of the scan results (UserLists' black list,
    /// which the scanner leaves out). Removing paths puts them back into the next scan; the list
    /// is saved at once.
    /// </summary>
    public partial class BlackListWindow : CleanMyPcWindowBase
    {
        public BlackListWindow()
        {
            InitializeComponent();
            IgnoreList.ItemsSource = UserLists.Current.BlackList;
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (UserListItem item in IgnoreList.SelectedItems.Cast<UserListItem>().ToList())
            {
                UserLists.Current.BlackList.Remove(item);
            }
            XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);
            IgnoreList.Items.Refresh();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
