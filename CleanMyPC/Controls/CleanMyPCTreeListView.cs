/*
 * Flattens a tree of items into list rows so a plain ListView can show it. Whatever the page puts
 * in ItemsSource is kept aside as the source, and the control shows its own row collection
 * instead. That collection is rebuilt from the source whenever a watched list changes or an item
 * opens or closes. Each row's depth is kept in a table, and each row's container reads that table
 * to indent itself. Keys and right clicks are turned into events for the page, which does the
 * deleting and the menus itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Common;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A result tree shown as list rows: ItemsSource takes the top items (a ResultInfo's
    /// VisualChild) and the rows are those items with the visible children of every expanded
    /// item under it. Delete and Enter, and a right click on a row, are handed to the page.
    /// Rows of other types are shown through the page's own templates (ItemTemplate, or a
    /// DataTemplate for their type), the items of a HierarchicalDataTemplate's ItemsSource under them.
    /// </summary>
    public class CleanMyPCTreeListView : ListView
    {
        /// <summary>
        /// The collection the ListView actually shows; the ItemsSource coercion always hands this
        /// back in place of the page's collection.
        /// </summary>
        private readonly ObservableCollection<object> rows = new ObservableCollection<object>();
        /// <summary>
        /// The depth of each row object, filled on each rebuild; a row's container reads it through
        /// LevelOf to set its indent.
        /// </summary>
        private readonly Dictionary<object, int> levels = new Dictionary<object, int>();
        private readonly GridView gridView = new GridView();
        /// <summary>
        /// The lists and items the last rebuild subscribed to, kept so the next rebuild can
        /// unsubscribe them all before it walks the tree again.
        /// </summary>
        private readonly List<INotifyCollectionChanged> watchedLists = new List<INotifyCollectionChanged>();
        private readonly List<ResultInfo> watchedItems = new List<ResultInfo>();
        private IEnumerable source;
        /// <summary>
        /// Set while a rebuild is waiting on the dispatcher, so a burst of list changes queues only
        /// one rebuild.
        /// </summary>
        private bool rebuildQueued;

        static CleanMyPCTreeListView()
        {
            // The coerce callback swaps the assigned collection for rows, so the base ListView
            // only ever sees the flattened list.
            ItemsSourceProperty.OverrideMetadata(typeof(CleanMyPCTreeListView),
                new FrameworkPropertyMetadata(null, null, (d, value) => ((CleanMyPCTreeListView)d).SetSource((IEnumerable)value)));
        }

        public CleanMyPCTreeListView()
        {
            CanCheckUncheck = true;
            CanDeleteFromList = true;
            SelectionMode = SelectionMode.Extended;
            View = gridView;
            // The name column holds the expander, the check box and the name; the second column
            // shows Size through the size converter.
            Columns.Add(new CleanMyPCGridViewColumn { CellTemplate = NameTemplate(), Width = 400 });
            Columns.Add(new CleanMyPCGridViewColumn
            {
                DisplayMemberBinding = new Binding("Size") { Converter = new Converters.SizeToStringConverter() },
                Width = 100
            });
        }

        public class DeleteEventArgs : EventArgs
        {
            public DeleteEventArgs(bool justDelete)
            {
                JustDelete = justDelete;
            }

            /// <summary>
            /// False when the items also go to the black list.
            /// </summary>
            public bool JustDelete { get; private set; }
        }

        public class ItemMouseUpEventArgs : EventArgs
        {
            public ItemMouseUpEventArgs(CleanMyPCTreeListViewItem item)
            {
                Item = item;
            }

            public CleanMyPCTreeListViewItem Item { get; private set; }
        }

        public event EventHandler<DeleteEventArgs> DeleteItemsInvoked;

        public event Action<CleanMyPCTreeListView> EnterItemInvoked;

        public event EventHandler<ItemMouseUpEventArgs> MouseRightUpItemInvoked;

        public GridViewColumnCollection Columns
        {
            get { return gridView.Columns; }
        }

        public bool CanCheckUncheck { get; set; }

        public bool CanDeleteFromList { get; set; }

        /// <summary>
        /// The rows of the selected items.
        /// </summary>
        public new List<CleanMyPCTreeListViewItem> SelectedItems
        {
            // Walks every row on each read, so callers that use it more than once pay for each
            // read.
            get { return GetListViewItemContaiers(true); }
        }

        /// <summary>
        /// The rows shown, or only the selected ones.
        /// </summary>
        public List<CleanMyPCTreeListViewItem> GetListViewItemContaiers(bool selectedOnly)
        {
            var result = new List<CleanMyPCTreeListViewItem>();
            foreach (object row in rows)
            {
                // A row whose container hasn't been generated yet gives null here and is left out
                // of the result.
                var container = ItemContainerGenerator.ContainerFromItem(row) as CleanMyPCTreeListViewItem;
                if (container != null && (!selectedOnly || container.IsSelected))
                {
                    result.Add(container);
                }
            }
            return result;
        }

        public bool IsAnySelectedItemDisabled()
        {
            return SelectedItems.Any(item => !item.IsEnabled);
        }

        /// <summary>
        /// Asks the page to take the selected items out of the list (justDelete) or to put them on
        /// the black list as well.
        /// </summary>
        public void DoDeleteOrBlackList(bool justDelete)
        {
            var handler = DeleteItemsInvoked;
            if (handler != null) handler(this, new DeleteEventArgs(justDelete));
        }

        internal int LevelOf(object item)
        {
            int level;
            // An object that isn't in the table, such as one added since the last rebuild, is
            // treated as depth 0.
            return levels.TryGetValue(item, out level) ? level : 0;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CleanMyPCTreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CleanMyPCTreeListViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var container = (CleanMyPCTreeListViewItem)element;
            // Owner must be set before Level is read, because Level looks the depth up through
            // Owner.
            container.Owner = this;
            // Indents 16 units per depth: a row at depth 2 gets a left padding of 32.
            container.Padding = new Thickness(16 * container.Level, 0, 0, 0);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The ListView's own key handling runs first; Delete and Enter are only claimed when
            // at least one row is selected.
            base.OnKeyDown(e);
            if (e.Key == Key.Delete && CanDeleteFromList && SelectedItems.Count > 0)
            {
                DoDeleteOrBlackList(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && SelectedItems.Count > 0)
            {
                var handler = EnterItemInvoked;
                if (handler != null) handler(this);
                e.Handled = true;
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            var element = e.OriginalSource as DependencyObject;
            // Finds the row that holds the clicked element; a click outside any row gives null and
            // raises no event.
            var container = element == null ? null : ItemsControl.ContainerFromElement(this, element) as CleanMyPCTreeListViewItem;
            var handler = MouseRightUpItemInvoked;
            if (container != null && handler != null)
            {
                handler(this, new ItemMouseUpEventArgs(container));
            }
        }

        private object SetSource(IEnumerable value)
        {
            // Assigning rows back to ItemsSource must not replace the source, or the control would
            // flatten its own output.
            if (value == rows)
            {
                return rows;
            }
            source = value;
            Rebuild();
            // A null ItemsSource stays null, after the rebuild has already emptied rows.
            return value == null ? null : rows;
        }

        private void Rebuild()
        {
            // Cleared first, so a change that comes in while this rebuild runs queues a fresh one.
            rebuildQueued = false;
            foreach (INotifyCollectionChanged list in watchedLists)
            {
                list.CollectionChanged -= WatchedListChanged;
            }
            var expanded = DependencyPropertyDescriptor.FromProperty(ResultInfo.IsExpandedProperty, typeof(ResultInfo));
            foreach (ResultInfo item in watchedItems)
            {
                expanded.RemoveValueChanged(item, ExpandedChanged);
            }
            watchedLists.Clear();
            watchedItems.Clear();
            levels.Clear();

            // The rows are gathered depth first. For example, a source [A, D] where A is expanded
            // and its VisualChild is [B, C] gives A at depth 0, B and C at depth 1, and D at depth
            // 0.
            var newRows = new List<object>();
            if (source != null)
            {
                AddRows(source, 0, newRows, expanded);
            }
            // When the first row isn't a ResultInfo, the grid view is dropped so that rows are
            // drawn by the page's templates rather than by the name and size columns.
            View = newRows.Count > 0 && !(newRows[0] is ResultInfo) ? null : gridView;
            // The shown collection is emptied and refilled in place, so the bound collection
            // object stays the same across rebuilds.
            rows.Clear();
            foreach (object row in newRows)
            {
                rows.Add(row);
            }
        }

        private void AddRows(IEnumerable items, int level, List<object> newRows, DependencyPropertyDescriptor expanded)
        {
            var list = items as INotifyCollectionChanged;
            if (list != null)
            {
                list.CollectionChanged += WatchedListChanged;
                watchedLists.Add(list);
            }
            // Walks a copy of the items, so a change to the list during the walk doesn't break the
            // loop; that change is caught through the subscription above.
            foreach (object row in items.Cast<object>().ToList())
            {
                newRows.Add(row);
                levels[row] = level;
                var item = row as ResultInfo;
                if (item == null)
                {
                    // Looks up a HierarchicalDataTemplate for the row's exact type. Children named
                    // by its ItemsSource binding are always listed, because such rows have no
                    // expanded state to watch.
                    var template = TryFindResource(new DataTemplateKey(row.GetType())) as HierarchicalDataTemplate;
                    var children = template == null ? null : template.ItemsSource as Binding;
                    if (children != null)
                    {
                        // The binding's path is read as a property name on the row's type, and
                        // that property's value is walked as the next level down.
                        AddRows((IEnumerable)row.GetType().GetProperty(children.Path.Path).GetValue(row), level + 1, newRows, expanded);
                    }
                    continue;
                }
                // Every ResultInfo row is watched, collapsed or not, so opening one triggers a
                // rebuild.
                expanded.AddValueChanged(item, ExpandedChanged);
                watchedItems.Add(item);
                // A collapsed item's children are neither listed nor subscribed to, so changes
                // under it show only once it is expanded.
                if (item.IsExpanded)
                {
                    AddRows(item.VisualChild, level + 1, newRows, expanded);
                }
            }
        }

        private void WatchedListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Many items come in at once while a scan runs: they are shown in one rebuild.
            if (rebuildQueued)
            {
                return;
            }
            rebuildQueued = true;
            // Deferring the rebuild lets every change raised before the dispatcher gets to it be
            // shown by a single rebuild.
            Dispatcher.BeginInvoke((Action)Rebuild);
        }

        private void ExpandedChanged(object sender, EventArgs e)
        {
            // Rebuilds at once, unlike list changes, so an item's children appear as soon as it is
            // expanded.
            Rebuild();
        }

        /// <summary>
        /// The first column: expander, check box (ResultInfo.Delete) and name.
        /// </summary>
        private static DataTemplate NameTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetValue(ContentControl.ContentProperty, "+");
            // A two-way binding: clicking the expander sets IsExpanded, and the watched change
            // rebuilds the rows.
            expander.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay });
            // Hidden rather than collapsed, so rows without children keep the expander's space and
            // their names stay lined up.
            expander.SetBinding(UIElement.VisibilityProperty, new Binding("Child.Count") { Converter = new ChildCountToVisibilityConverter() });
            panel.AppendChild(expander);

            var check = new FrameworkElementFactory(typeof(CleanMyPCCheckBox));
            // Two-way to Delete; CleanMyPCCheckBox can show the partly checked null state but
            // never sets it by a click.
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("Delete") { Mode = BindingMode.TwoWay });
            panel.AppendChild(check);

            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("LocalizedName"));
            panel.AppendChild(name);

            return new DataTemplate { VisualTree = panel };
        }

        private sealed class ChildCountToVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A value that isn't an int, or a count of 0 or less, hides the expander.
                return value is int && (int)value > 0 ? Visibility.Visible : Visibility.Hidden;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The visibility binding only reads the count, so no value is ever converted back.
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// A row of CleanMyPCTreeListView; DataItem is the item it shows.
    /// </summary>
    public class CleanMyPCTreeListViewItem : ListViewItem
    {
        /// <summary>
        /// Set when the container is prepared; null until then, so Level and IsMultiSelected fall
        /// back to 0 and false.
        /// </summary>
        internal CleanMyPCTreeListView Owner { get; set; }

        public ResultInfo DataItem
        {
            // Null for rows that aren't ResultInfo, which the properties below treat as having no
            // children or path.
            get { return Content as ResultInfo; }
        }

        /// <summary>
        /// How deep the row is under the top items (0 for a top item).
        /// </summary>
        public int Level
        {
            get { return Owner == null || Content == null ? 0 : Owner.LevelOf(Content); }
        }

        public bool IsMultiSelected
        {
            // True only for a selected row while more than one row is selected.
            get { return IsSelected && Owner != null && Owner.SelectedItems.Count > 1; }
        }

        public int ChildDataItemsCount
        {
            // Counts Child, while expanding lists VisualChild.
            get { return DataItem == null ? 0 : DataItem.Child.Count; }
        }

        public string PathToFolder
        {
            get { return DataItem == null ? null : DataItem.PathToFolder; }
        }

        /// <summary>
        /// A double click opens or closes the row's children.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only items that have children toggle; the change to IsExpanded is watched by the
            // list, which rebuilds its rows.
            if (DataItem != null && DataItem.Child.Count > 0)
            {
                DataItem.IsExpanded = !DataItem.IsExpanded;
            }
        }
    }
}
