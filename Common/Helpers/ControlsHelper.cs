namespace Common.Helpers
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    public static class ControlsHelper
    {
        /// <summary>
        /// Returns the element's render transform of type T, adding one (into a TransformGroup
        /// beside any transform already there) when it has none.
        /// </summary>
        public static T FindOrAddRenderTransform<T>(FrameworkElement element) where T : Transform, new()
        {
            Transform transform = element.RenderTransform;
            T found = FindOrAdd<T>(ref transform);
            element.RenderTransform = transform;
            return found;
        }

        /// <summary>
        /// Same as FindOrAddRenderTransform, for the layout transform.
        /// </summary>
        public static T FindOrAddLayoutTransform<T>(FrameworkElement element) where T : Transform, new()
        {
            Transform transform = element.LayoutTransform;
            T found = FindOrAdd<T>(ref transform);
            element.LayoutTransform = transform;
            return found;
        }

        private static T FindOrAdd<T>(ref Transform transform) where T : Transform, new()
        {
            // A frozen transform (such as the shared identity) cannot be animated, so a copy that
            // can is put in its place.
            if (transform != null && transform.IsFrozen)
                transform = transform.Clone();

            var found = transform as T;
            if (found != null)
                return found;

            var group = transform as TransformGroup;
            if (group != null)
            {
                found = group.Children.OfType<T>().FirstOrDefault();
                if (found == null)
                {
                    found = new T();
                    group.Children.Add(found);
                }
                return found;
            }

            found = new T();
            if (transform == null || transform.Value.IsIdentity)
            {
                transform = found;
            }
            else
            {
                group = new TransformGroup();
                group.Children.Add(transform);
                group.Children.Add(found);
                transform = group;
            }
            return found;
        }
    }
}
