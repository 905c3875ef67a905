/*
 * Hosts a list of left-menu elements in a templated control and tracks one selected UtilMenuItem.
 * ShowItems copies the Items list into the template's pItemsPanel when the template is applied and
 * when Items is replaced. Assigning SelectedItem runs its change callback, which clears IsSelected
 * on the old item, sets it and keyboard focus on the new one, and raises SelectedItemChenged.
 * Mouse presses are hit-tested to find the clicked item unless they start inside a check box. Up
 * and Down move the selection, and Right hands focus to the selected item's AssociatedControl.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using CleanMyPC.Common;

#endregion

namespace CleanMyPC.Controls
{
    /// <summary>
    /// The list of left menu items
    /// </summary>
    [ContentProperty("Items")]
    public class LeftMenuList : Control
    {
        #region Static fields

        /// <summary>
        /// Presses that start in these types must not change the selection, so a check box inside a
        /// menu item toggles without selecting the item. Matching compares exact runtime types, so
        /// a subclass of either type is not excluded.
        /// </summary>
        private static List<Type> IgnoreMouseClickTypes = new List<Type>
                                                              {
                                                          typeof (CheckBox), typeof (CleanMyPCCheckBox)
                                                          };
        #endregion Static fields

        #region Dependency Proeprties

        /// <summary>
        /// Items dependency property
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof (List<UIElement>), typeof (LeftMenuList),
                                        new FrameworkPropertyMetadata(new List<UIElement>(), OnItemsChanged));

        /// <summary>
        /// SelectedItem dependency property
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof (UtilMenuItem), typeof (LeftMenuList),
                                        new FrameworkPropertyMetadata(null, OnSelectedItemChanged));

        /// <summary>
        /// The constructor binds this to the Value property of ActivationApp.IsActivatedContainer.
        /// When it is false, the Right key will not move focus into the views listed in
        /// OnPreviewKeyDown.
        /// </summary>
        public static readonly DependencyProperty IsFeatureAvailableProperty = DependencyProperty.Register("IsFeatureAvailable", typeof(bool), typeof(LeftMenuList),
                                                                    new FrameworkPropertyMetadata(false));

        #endregion Dependency Properties

        #region Fields
        
        /// <summary>
        /// Template parts looked up in OnApplyTemplate. Both stay null until a template supplying
        /// them is applied, and ShowItems and the mouse handling do nothing while either one is
        /// null.
        /// </summary>
        private ScrollViewer svItemsScroller;
        private Panel pItemsPanel;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes static members of the <see cref="LeftMenuList"/> class.
        /// </summary>
        static LeftMenuList()
        {
            // Makes the control use the default style keyed by its own type, which is where the
            // template holding svItemsScroller and pItemsPanel is expected to come from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (LeftMenuList),
                                                     new FrameworkPropertyMetadata(typeof (LeftMenuList)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeftMenuList"/> class.
        /// </summary>
        public LeftMenuList()
        {
            // The metadata default is one list shared by every instance, so each control gets its
            // own list here. Without this, elements added through the Items content property would
            // all go into that shared list.
            Items = new List<UIElement>();
            SetBinding(IsFeatureAvailableProperty, new Binding { Source = ActivationApp.IsActivatedContainer, Path = new PropertyPath("Value") });
        }

        #endregion Constructor

        #region Overrides

        #region OnApplyTemplate

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.FrameworkElement.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Elements still in a previous panel are removed first, because an element can have
            // only one visual parent and ShowItems is about to add the same elements to the newly
            // found panel.
            if (pItemsPanel != null)
            {
                pItemsPanel.Children.Clear();
            }

            // FindName returns null when the template has no part of that name, and the as casts
            // give null for a part of another type. In either case ShowItems leaves the items
            // unshown.
            svItemsScroller = Template.FindName("svItemsScroller", this) as ScrollViewer;
            pItemsPanel = Template.FindName("pItemsPanel", this) as Panel;
            ShowItems();
        }

        #endregion OnApplyTemplate

        #endregion Overrides

        #region Events

        /// <summary>
        /// Carries the previous and the new selection; either may be null when the selection is
        /// first set or is cleared.
        /// </summary>
        public class SelectedItemChengedEventArgs : EventArgs
        {

            #region Constructor

            public SelectedItemChengedEventArgs(UtilMenuItem oldValue, UtilMenuItem newValue)
            {
                OldValue = oldValue;
                NewValue = newValue;
            }

            #endregion Constructor
            #region Properties

            public UtilMenuItem OldValue { get; private set; }
            public UtilMenuItem NewValue { get; private set; }
            #endregion Properties
        }

        /// <summary>
        /// Raised from OnSelectedItemChanged after IsSelected and focus have been updated.
        /// </summary>
        public event EventHandler<SelectedItemChengedEventArgs> SelectedItemChenged;

        #endregion Events

        #region Static metods

        /// <summary>
        /// Called when [items changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var menuList = (LeftMenuList) sender;
            var oldValue = (List<UIElement>) e.OldValue;
            var newValue = (List<UIElement>) e.NewValue;
            // The instance overload ignores both lists and simply rebuilds the panel from the
            // current Items.
            menuList.OnItemsChanged(oldValue, newValue);
        }

        /// <summary>
        /// Called when [selected item changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var menuList = (LeftMenuList) sender;
            var oldValue = (UtilMenuItem) e.OldValue;
            var newValue = (UtilMenuItem) e.NewValue;
            // Dependency property callbacks run only when the new value differs from the old one,
            // so assigning the current item again never reaches this point.
            menuList.OnSelectedItemChanged(oldValue, newValue);
        }

        #endregion Static metods

        #region Properties

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
        public List<UIElement> Items
        {
            get { return (List<UIElement>) GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        public UtilMenuItem SelectedItem
        {
            get { return (UtilMenuItem) GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsFeatureAvailable
        {
            get { return (bool)GetValue(IsFeatureAvailableProperty); }
            set { SetValue(IsFeatureAvailableProperty, value); }
        }

        /// <summary>
        /// Position of SelectedItem within Items, counting elements of other types too. It is -1
        /// when nothing is selected or when the selected item is not in Items. The setter indexes
        /// Items directly, so an index outside the list throws, and an element that is not a
        /// UtilMenuItem clears the selection.
        /// </summary>
        public int SelectedIndex
        {
            get { return SelectedItem == null ? -1 : Items.IndexOf(SelectedItem); }
            set { SelectedItem = Items[value] as UtilMenuItem; }
        }

        #endregion Properties

        #region Private methods

        #region OnItemsChanged

        /// <summary>
        /// Called when [items changed].
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnItemsChanged(List<UIElement> oldValue, List<UIElement> newValue)
        {
            ShowItems();
        }

        #endregion OnItemsChanged

        #region ShowItems

        /// <summary>
        /// Replaces the panel's children with the elements of Items, in list order. It runs only
        /// when the Items property is assigned or the template is applied, not when the existing
        /// list's contents change.
        /// </summary>
        private void ShowItems()
        {
            if (svItemsScroller == null || pItemsPanel == null)
            {
                return;
            }

            pItemsPanel.Children.Clear();
            foreach (UIElement item in Items)
            {
                int itemIndex = pItemsPanel.Children.Add(item);
            }
        }

        #endregion ShowItems

        #region OnSelectedItemChanged

        /// <summary>
        /// Called when [selected item changed].
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnSelectedItemChanged(UtilMenuItem oldValue, UtilMenuItem newValue)
        {
            // The old item is deselected before the new one is selected, so the two are not both
            // marked selected once the change completes.
            if (oldValue != null)
            {
                oldValue.IsSelected = false;
            }

            if (newValue != null)
            {
                newValue.IsSelected = true;
                // Both logical and keyboard focus go to the new item, so later arrow keys tunnel
                // through this control's OnPreviewKeyDown on their way to it.
                newValue.Focus();
                Keyboard.Focus(newValue);
            }

            if(SelectedItemChenged != null)SelectedItemChenged(this, new SelectedItemChengedEventArgs(oldValue, newValue));
        }

        #endregion OnSelectedItemChanged

        #region NotIgnoredSourceType

        /// <summary>
        /// Selection by mouse happens in the tunnelling preview phase, before the clicked element
        /// handles the press. Presses that start in an ignored check box type, or that arrive
        /// before the template parts exist, are left alone.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (!NotIgnoredSourceType(e.Source, e.OriginalSource)
                || svItemsScroller == null || pItemsPanel == null)
            {
                return;
            }

            Point p = e.GetPosition(this);
            // Hit-tests the visuals under the pointer from the topmost down, handing each one to
            // GetHitTestResultBehavior until it returns Stop.
            VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(GetHitTestResultBehavior),
                                            new PointHitTestParameters(p));
        }

        /// <summary>
        /// Decides for each hit visual whether it belongs to a menu entry: it does when the visual
        /// is in Items or when its TemplatedParent is. A click on an element inside a
        /// UtilMenuItem's template therefore resolves to that item. A different item becomes
        /// SelectedItem. The item already selected only regains focus, because assigning it again
        /// would not run the change callback. A matching element that is not a UtilMenuItem still
        /// stops the test without changing the selection.
        /// </summary>
        private HitTestResultBehavior GetHitTestResultBehavior(HitTestResult result)
        {
            var uie = result.VisualHit as UIElement;

            UtilMenuItem newSelMenuItem;

            if (uie != null && Items.Contains(uie))
            {
                if (uie is UtilMenuItem)
                {
                    newSelMenuItem = (UtilMenuItem)uie;
                    if (newSelMenuItem != SelectedItem)
                    {
                        SelectedItem = newSelMenuItem;
                    }
                    else
                    {
                        newSelMenuItem.Focus();
                       Keyboard.Focus(newSelMenuItem);
                    }
                }

                return HitTestResultBehavior.Stop;
            }

            // Only one level of TemplatedParent is checked. An element nested deeper in templates
            // does not match here, and the test moves on to the next visual underneath.
            var fe = uie as FrameworkElement;

            if (fe != null)
            {
                uie = fe.TemplatedParent as UIElement;
                if (uie != null && Items.Contains(uie))
                {
                    if (uie is UtilMenuItem)
                    {
                        newSelMenuItem = (UtilMenuItem)uie;
                        if (newSelMenuItem != SelectedItem)
                        {
                            SelectedItem = newSelMenuItem;
                        }
                        else
                        {
                            newSelMenuItem.Focus();
                           Keyboard.Focus(newSelMenuItem);
                        }
                    }

                    return HitTestResultBehavior.Stop;
                }
            }

            return HitTestResultBehavior.Continue;
        }

        /// <summary>
        /// Returns false when the press came from inside a check box. It walks visual parents from
        /// the original source up to the routed source and, for each of them, the chain of
        /// templated parents, rejecting any match to IgnoreMouseClickTypes. For example, a border
        /// inside a CheckBox's template has that CheckBox as its templated parent, so a press on it
        /// is rejected.
        /// </summary>
        private bool NotIgnoredSourceType(object source, object originalSource)
        {
            var originalSourceDO = originalSource as DependencyObject;
            while (originalSourceDO != null && originalSourceDO != source)
            {
                if(IgnoreMouseClickTypes.Contains(originalSourceDO.GetType()))return false;
                if(!CheckTemplatedParents(originalSourceDO))return false;
                originalSourceDO = VisualTreeHelper.GetParent(originalSourceDO);
            }

            // The loop stops before examining the routed source itself, so it is checked here
            // through its templated parents and by its own type.
            return CheckTemplatedParents(originalSourceDO) && !IgnoreMouseClickTypes.Contains(source.GetType());
        }

        /// <summary>
        /// True when neither the element nor any templated parent above it is an ignored type. A
        /// null or non-FrameworkElement input returns true.
        /// </summary>
        private bool CheckTemplatedParents(DependencyObject current)
        {
            var fe = current as FrameworkElement;
            while(fe != null)
            {
                if (IgnoreMouseClickTypes.Contains(fe.GetType()))
                {
                    return false;
                }

                fe = fe.TemplatedParent as FrameworkElement;
            }

            return true;
        }

        #endregion NotIgnoredSourceType

        /// <summary>
        /// Handles keys in the tunnelling phase, so they are seen before the focused menu item or
        /// its children get them.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            bool control = (e.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0;
            bool shift = (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0;

            switch (e.Key)
            {
                // Right makes the selected item's AssociatedControl focusable and gives it
                // keyboard focus. When IsFeatureAvailable is false and the control is one of the
                // listed views, the case breaks before e.Handled is set, so the key keeps routing
                // normally.
                case Key.Right:
                    if(SelectedItem != null)
                    {
                        var menuItem = SelectedItem;
                        if (menuItem != null && menuItem.AssociatedControl != null)
                        {
                            if (!IsFeatureAvailable && (menuItem.AssociatedControl is MainControls.PrivacyKeeper ||
                                menuItem.AssociatedControl is MainControls.QuickEraseView ||
                                menuItem.AssociatedControl is MainControls.AutorunServices ||
                                menuItem.AssociatedControl is MainControls.ExtensionManager ||
                                menuItem.AssociatedControl is MainControls.RegistryManager ||
                                menuItem.AssociatedControl is MainControls.UninstallManager))
                            {
                                break;
                            }

                            menuItem.AssociatedControl.Focusable = true;
                            menuItem.AssociatedControl.Focus();
                            Keyboard.Focus(menuItem.AssociatedControl);

                        }
                    }
                    e.Handled = true;
                    break;
                // Down selects the next UtilMenuItem after the current index, skipping elements of
                // other types. With nothing selected, SelectedIndex is -1, so the search starts at
                // index 0. Example: for Items [header, A, separator, B] with A at index 1, index 2
                // holds no menu item, so B at index 3 is selected. At the last menu item nothing
                // changes.
                case Key.Down:
                    int itemIndex = SelectedIndex;
                    var list = Items;
                    UtilMenuItem item = null;
                    while (++itemIndex < list.Count && (item = list[itemIndex] as UtilMenuItem) == null)
                    { }
                    if (item != null)
                    {
                        SelectedItem = item;
                    }

                    e.Handled = true;
                    break;
                // Up searches backwards the same way. With nothing selected the first index tried
                // is -2, so no item is chosen. From B at index 3 in the example above, index 2 is
                // skipped and A at index 1 is selected.
                case Key.Up:
                    int itemIndexUp = SelectedIndex;
                    var listUp = Items;
                    UtilMenuItem itemUp = null;
                    while (--itemIndexUp >= 0 && (itemUp = listUp[itemIndexUp] as UtilMenuItem) == null)
                    { }
                    if (itemUp != null)
                    {
                        SelectedItem = itemUp;
                    }

                    e.Handled = true;
                    break;
            }
        }

        #endregion Private methods
    }
}
