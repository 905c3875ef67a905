using System.Linq;
using System.Windows;
using Common;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// The ignore list (UserLists.Current.BlackList): what the junk scan leaves out. Items are
    /// put on it from the results; here they can be taken off again.
    /// </summary>
    public partial class BlackListWindow : Window
    {
        public BlackListWindow()
        {
            InitializeComponent();
            Refresh();
        }

        private void Refresh()
        {
            BlackList.ItemsSource = null;
            BlackList.ItemsSource = UserLists.Current.BlackList;
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (UserListItem item in BlackList.SelectedItems.Cast<UserListItem>().ToList())
            {
                UserLists.Current.BlackList.Remove(item);
            }
            XmlParser<UserLists>.SaveObject(UserLists.Current, UserLists.PathToSave);
            Refresh();
        }
    }
}
