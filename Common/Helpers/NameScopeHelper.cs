namespace Common.Helpers
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public static class NameScopeHelper
    {
        /// <summary>
        /// Finds the name under which element is registered in the nearest name scope at or above
        /// container (or above the element itself when container is null). Null when it is not
        /// registered there.
        /// </summary>
        public static string FindElementName(object element, DependencyObject container)
        {
            DependencyObject current = container ?? element as DependencyObject;
            while (current != null)
            {
                var scope = NameScope.GetNameScope(current) as IEnumerable<KeyValuePair<string, object>>;
                if (scope != null)
                {
                    foreach (KeyValuePair<string, object> entry in scope)
                    {
                        if (ReferenceEquals(entry.Value, element))
                            return entry.Key;
                    }
                    return null;
                }
                current = GetParent(current);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject child)
        {
            var element = child as FrameworkElement;
            if (element != null && element.Parent != null)
                return element.Parent;
            var contentElement = child as FrameworkContentElement;
            if (contentElement != null)
                return contentElement.Parent;
            return child is Visual ? VisualTreeHelper.GetParent(child) : null;
        }
    }
}
