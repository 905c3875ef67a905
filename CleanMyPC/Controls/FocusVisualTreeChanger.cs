using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Finds where keyboard focus can go inside a part of a page.
    /// </summary>
    public static class FocusVisualTreeChanger
    {
        /// <summary>
        /// The buttons inside element, in visual-tree order; disabled or hidden ones only when
        /// asked for.
        /// </summary>
        public static List<Button> FindSubButtons(DependencyObject element, bool includeDisabled, bool includeHidden)
        {
            var buttons = new List<Button>();
            if (element == null)
                return buttons;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                var button = child as Button;
                if (button != null && (includeDisabled || button.IsEnabled) && (includeHidden || button.IsVisible))
                    buttons.Add(button);
                buttons.AddRange(FindSubButtons(child, includeDisabled, includeHidden));
            }
            return buttons;
        }
    }
}
