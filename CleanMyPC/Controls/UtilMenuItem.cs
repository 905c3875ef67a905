using System;
using System.Windows;
using System.Windows.Controls;
using CleanMyPC.MainControls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A tool page's entry of the left menu: its check box (scan and clean it or not), progress
    /// and the label under it (found size), and the page it opens.
    /// </summary>
    public class UtilMenuItem : ContentControl
    {
        public static readonly DependencyProperty LabelFoundedVisibilityProperty =
            DependencyProperty.Register("LabelFoundedVisibility", typeof(Visibility), typeof(UtilMenuItem),
                                        new FrameworkPropertyMetadata(Visibility.Collapsed));

        public UtilMenuItem()
        {
            CheckBox = new CleanMyPCCheckBox();
            Progress = new CleanMyPCProgressBar();
            BottomLabel = new CleanMyPCLabel();
            BottomLabel.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("LabelFoundedVisibility") { Source = this });
            var panel = new StackPanel();
            panel.Children.Add(CheckBox);
            panel.Children.Add(Progress);
            panel.Children.Add(BottomLabel);
            Content = panel;
        }

        public CleanMyPCCheckBox CheckBox { get; private set; }

        public CleanMyPCProgressBar Progress { get; private set; }

        public CleanMyPCLabel BottomLabel { get; private set; }

        public Visibility LabelFoundedVisibility
        {
            get { return (Visibility)GetValue(LabelFoundedVisibilityProperty); }
            set { SetValue(LabelFoundedVisibilityProperty, value); }
        }

        public bool IsSelected { get; set; }

        public CleanMyPCItemsControl AssociatedControl { get; set; }

        /// <summary>
        /// Set when the page failed to load; AssociatedControlException tells why.
        /// </summary>
        public bool HasError { get; set; }

        public Exception AssociatedControlException { get; set; }
    }
}
