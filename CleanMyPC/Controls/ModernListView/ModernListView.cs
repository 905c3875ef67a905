/*
 * A multi-select list that caps how many rows can be selected, keeps the selection and an outside
 * list in step in both directions, filters rows with a caller-given predicate, and reports
 * right-button releases from its rows. OnSelectionChanged enforces the cap and copies
 * SelectedItems into SelectedItemsSource. OnSelectedItemsSourceChanged copies a newly assigned
 * list into SelectedItems. Both methods share the isSyncingSelection flag, which stops either copy
 * from setting off the other.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls.ModernListView
{
    /// <summary>
    /// A list with several rows selectable up to SelectedItemsLimit (going over takes the new
    /// choice back and runs SelectedItemsLimitAction), the selection mirrored into
    /// SelectedItemsSource, rows filtered by FilterCriterion with FilterText, and an event for a
    /// right-button release on a row.
    /// </summary>
    public class ModernListView : ListView
    {
        public static readonly DependencyProperty SelectedItemsLimitProperty =
            DependencyProperty.Register("SelectedItemsLimit", typeof(int), typeof(ModernListView), new PropertyMetadata(0));

        public static readonly DependencyProperty SelectedItemsLimitActionProperty =
            DependencyProperty.Register("SelectedItemsLimitAction", typeof(Action), typeof(ModernListView), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemsSourceProperty =
            DependencyProperty.Register("SelectedItemsSource", typeof(IList), typeof(ModernListView), new PropertyMetadata(null, OnSelectedItemsSourceChanged));

        public static readonly DependencyProperty FilterCriterionProperty =
            DependencyProperty.Register("FilterCriterion", typeof(Func<object, string, bool>), typeof(ModernListView), new PropertyMetadata(null, OnFilterChanged));

        public static readonly DependencyProperty FilterTextProperty =
            DependencyProperty.Register("FilterText", typeof(string), typeof(ModernListView), new PropertyMetadata(null, OnFilterChanged));

        /// <summary>
        /// True only while one of the two selection copies runs; while it is set,
        /// OnSelectionChanged neither checks the cap nor writes back.
        /// </summary>
        private bool isSyncingSelection;

        public ModernListView()
        {
            // Extended selection lets Ctrl and Shift clicks select the several rows that
            // SelectedItems and the cap work with.
            SelectionMode = SelectionMode.Extended;
        }

        public event EventHandler<ItemMouseUpEventArgs> OnMouseRightUpInvoked;

        public int SelectedItemsLimit
        {
            get { return (int)GetValue(SelectedItemsLimitProperty); }
            set { SetValue(SelectedItemsLimitProperty, value); }
        }

        public Action SelectedItemsLimitAction
        {
            get { return (Action)GetValue(SelectedItemsLimitActionProperty); }
            set { SetValue(SelectedItemsLimitActionProperty, value); }
        }

        public IList SelectedItemsSource
        {
            get { return (IList)GetValue(SelectedItemsSourceProperty); }
            set { SetValue(SelectedItemsSourceProperty, value); }
        }

        public Func<object, string, bool> FilterCriterion
        {
            get { return (Func<object, string, bool>)GetValue(FilterCriterionProperty); }
            set { SetValue(FilterCriterionProperty, value); }
        }

        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }

        internal void RaiseMouseRightUp(ModernListViewItem item)
        {
            OnMouseRightUpInvoked?.Invoke(this, new ItemMouseUpEventArgs(item));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Wrapping each item in a ModernListViewItem is what routes right-button releases back
            // to this list.
            return new ModernListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ModernListViewItem;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // A limit of 0, the default, or below means no cap. Example: with a limit of 3 and 3
            // rows selected, a Shift click adds 2, the count of 5 exceeds 3, both added rows are
            // removed and the action runs once.
            if (!isSyncingSelection && SelectedItemsLimit > 0 && SelectedItems.Count > SelectedItemsLimit)
            {
                // Taking the new rows back raises this again with the selection within the limit.
                foreach (object item in e.AddedItems.Cast<object>().ToList())
                {
                    SelectedItems.Remove(item);
                }
                SelectedItemsLimitAction?.Invoke();
                return;
            }
            // Only reached within the cap, so SelectionChanged listeners never see the over-limit
            // step.
            base.OnSelectionChanged(e);
            IList source = SelectedItemsSource;
            // With the flag set, the change comes from OnSelectedItemsSourceChanged, and writing
            // back would clear the very list being copied in.
            if (isSyncingSelection || source == null)
            {
                return;
            }
            isSyncingSelection = true;
            // Clear then Add leaves the source in SelectedItems order; finally resets the flag
            // even if the list throws, as a read-only IList does on Clear.
            try
            {
                source.Clear();
                foreach (object item in SelectedItems)
                {
                    source.Add(item);
                }
            }
            finally
            {
                isSyncingSelection = false;
            }
        }

        private static void OnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listView = (ModernListView)d;
            string text = listView.FilterText;
            Func<object, string, bool> criterion = listView.FilterCriterion;
            // An empty text or no criterion removes the filter and shows every row; otherwise the
            // predicate captures the current text and criterion, and changing either one rebuilds
            // it.
            listView.Items.Filter = string.IsNullOrEmpty(text) || criterion == null
                ? null
                : new Predicate<object>(item => criterion(item, text));
        }

        private static void OnSelectedItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A list set by the screen (a program picked from outside) becomes the selection.
            var listView = (ModernListView)d;
            // Only assigning a different list object reaches here; adding to or removing from the
            // same list does not change the selection, and a null list leaves the selection as it
            // is.
            if (listView.isSyncingSelection || e.NewValue == null)
            {
                return;
            }
            listView.isSyncingSelection = true;
            try
            {
                // Each change here re-enters OnSelectionChanged with the flag set, so the cap is
                // not applied to a list pushed in from outside.
                listView.SelectedItems.Clear();
                foreach (object item in ((IList)e.NewValue).Cast<object>().ToList())
                {
                    listView.SelectedItems.Add(item);
                }
            }
            finally
            {
                listView.isSyncingSelection = false;
            }
        }
    }
}
