/*
 * Adds three properties to a WPF grid view column: a sort expression string, a resizing flag
 * defaulting to true, and a content alignment defaulting to Left. It also adds a plain
 * sort-direction flag that starts as ascending. The first three live in the WPF property system,
 * so XAML can bind or style them.
 */
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    public class CleanMyPCGridViewColumn : GridViewColumn
    {
        public CleanMyPCGridViewColumn()
        {
            // SortAscending has no metadata default, so without this it would start false.
            SortAscending = true;
        }

        #region Public Properties

        //Create DependencyProperty for SortExpression Property
        public static DependencyProperty SortExpressionProperty = DependencyProperty.Register("SortExpression", typeof (string),
            typeof (CleanMyPCGridViewColumn));

        //Create DependencyProperty for AllowResizing Property
        public static readonly DependencyProperty AllowResizingProperty = DependencyProperty.Register("AllowResizing", typeof(bool),
            typeof(CleanMyPCGridViewColumn), new UIPropertyMetadata(true));

        //Create DependencyProperty for HorizontalContentAlignment Property
        public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register
            ("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(CleanMyPCGridViewColumn), new UIPropertyMetadata(HorizontalAlignment.Left));

        public string SortExpression
        {
            // Registered without metadata, so an unset column yields null here.
            get { return GetValue(SortExpressionProperty) as string; }
            set { SetValue(SortExpressionProperty, value); }
        }

        public bool AllowResizing
        {
            // The cast cannot fail when unset because registration supplies true.
            get { return (bool)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        /// <summary>
        /// A plain property, so it cannot be bound or styled.
        /// </summary>
        public bool SortAscending { get; set; }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalContentAlignmentProperty, value);
            }
        }

        #endregion
    }
}
