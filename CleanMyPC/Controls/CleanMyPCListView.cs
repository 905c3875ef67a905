using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The screens' list. Each row is a CleanMyPCListViewItem holding its data object in
    /// DataItem; the Delete, Enter and Space keys and a right click on a row are handed to the
    /// screen as events.
    /// </summary>
    public class CleanMyPCListView : ListView
    {
        public class DeleteEventArgs : EventArgs
        {
            public DeleteEventArgs(List<CleanMyPCListViewItem> items)
            {
                Items = items;
            }

            public List<CleanMyPCListViewItem> Items { get; private set; }
        }

        public class ItemMouseUpEventArgs : EventArgs
        {
            public ItemMouseUpEventArgs(CleanMyPCListViewItem item)
            {
                Item = item;
            }

            public CleanMyPCListViewItem Item { get; private set; }
        }

        public CleanMyPCListView()
        {
            ItemHeight = double.NaN;
            CanCheckUncheck = true;
            CanDeleteFromList = true;
        }

        /// <summary>
        /// The selected rows, on the Delete key.
        /// </summary>
        public event EventHandler<DeleteEventArgs> OnDeleteItemsInvoked;

        /// <summary>
        /// The row the right mouse button was released on.
        /// </summary>
        public event EventHandler<ItemMouseUpEventArgs> OnMouseRightUpInvoked;

        public event Action<CleanMyPCListViewItem> OnEnterItemInvoked;

        /// <summary>
        /// The focused row, on the Space key while rows may be checked and unchecked.
        /// </summary>
        public event Action<CleanMyPCListViewItem> OnSpaceItemInvoked;

        /// <summary>
        /// The height of each row; NaN sizes rows to their content.
        /// </summary>
        public double ItemHeight { get; set; }

        public bool CanCheckUncheck { get; set; }

        /// <summary>
        /// Whether the Delete key hands the selected rows to OnDeleteItemsInvoked.
        /// </summary>
        public bool CanDeleteFromList { get; set; }

        /// <summary>
        /// The columns of the list's grid view (made on first use).
        /// </summary>
        public GridViewColumnCollection Columns
        {
            get
            {
                var gridView = View as GridView;
                if (gridView == null)
                {
                    View = gridView = new GridView();
                }
                return gridView.Columns;
            }
        }

        /// <summary>
        /// The row of the selected object; null when nothing is selected.
        /// </summary>
        public new CleanMyPCListViewItem SelectedItem
        {
            get { return ItemContainerGenerator.ContainerFromItem(base.SelectedItem) as CleanMyPCListViewItem; }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CleanMyPCListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CleanMyPCListViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var row = (CleanMyPCListViewItem)element;
            row.DataItem = item;
            if (!double.IsNaN(ItemHeight))
            {
                row.Height = ItemHeight;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var row = ContainerFromElement(e.OriginalSource as DependencyObject) as CleanMyPCListViewItem;
            switch (e.Key)
            {
                case Key.Delete:
                    var handler = OnDeleteItemsInvoked;
                    if (handler != null && CanDeleteFromList)
                    {
                        handler(this, new DeleteEventArgs(SelectedItems.Cast<object>()
                            .Select(item => ItemContainerGenerator.ContainerFromItem(item) as CleanMyPCListViewItem)
                            .Where(item => item != null).ToList()));
                    }
                    e.Handled = true;
                    return;
                case Key.Enter:
                    if (row != null && OnEnterItemInvoked != null)
                    {
                        OnEnterItemInvoked(row);
                        e.Handled = true;
                        return;
                    }
                    break;
                case Key.Space:
                    if (row != null && CanCheckUncheck && OnSpaceItemInvoked != null)
                    {
                        OnSpaceItemInvoked(row);
                        e.Handled = true;
                        return;
                    }
                    break;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Left unhandled, so the context menu the screen gives the row opens.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            var row = ContainerFromElement(e.OriginalSource as DependencyObject) as CleanMyPCListViewItem;
            var handler = OnMouseRightUpInvoked;
            if (row != null && handler != null)
            {
                handler(this, new ItemMouseUpEventArgs(row));
            }
            base.OnMouseRightButtonUp(e);
        }
    }

    /// <summary>
    /// A row of CleanMyPCListView.
    /// </summary>
    public class CleanMyPCListViewItem : ListViewItem
    {
        /// <summary>
        /// The object the row shows.
        /// </summary>
        public object DataItem { get; set; }
    }
}
