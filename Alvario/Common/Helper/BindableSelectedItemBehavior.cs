/*
 * Keeps a TreeView's selection and a bindable SelectedItem property in step, so the selection can
 * be bound from XAML. Attaching subscribes to the tree's SelectedItemChanged event, which copies
 * each new selection into the property. Setting the property from outside marks the new value
 * selected only when that value is itself a TreeViewItem.
 */
using System.Windows.Controls;

namespace Alvario.Common.Helper
{
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

    public class BindableSelectedItemBehavior : Behavior<TreeView>
    {
        public static readonly DependencyProperty SelectedItemProperty =
           DependencyProperty.Register("SelectedItem", typeof(object), typeof(BindableSelectedItemBehavior),
           new UIPropertyMetadata(null, OnSelectedItemChanged));

        public object SelectedItem
        {
            get
            {
                return GetValue(SelectedItemProperty);
            }

            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary>
        /// Any other kind of value, such as a bound data object, is stored but leaves the tree's
        /// selection unchanged.
        /// </summary>
        private static void OnSelectedItemChanged(
              DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var item = e.NewValue as TreeViewItem;

            if (item != null)
            {
                item.SetValue(TreeViewItem.IsSelectedProperty, true);
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Skips the unsubscribe when no tree is associated.
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.SelectedItemChanged -= this.OnTreeViewSelectedItemChanged;
            }
        }

        private void OnTreeViewSelectedItemChanged(
             object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItem = e.NewValue;
        }
    }
}
