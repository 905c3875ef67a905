using System.Windows.Controls;
using System.Windows.Input;

namespace CleanMyPC.Controls.ModernListView
{
    /// <summary>
    /// A row of a ModernListView; DataItem is the object it shows.
    /// </summary>
    public class ModernListViewItem : ListViewItem
    {
        public object DataItem
        {
            get { return Content; }
        }

        /// <summary>
        /// The list is told first, so a context menu it sets opens on this release.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            (ItemsControl.ItemsControlFromItemContainer(this) as ModernListView)?.RaiseMouseRightUp(this);
            base.OnMouseRightButtonUp(e);
        }
    }
}
