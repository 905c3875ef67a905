/*
 * Adds an extension method that wraps a FrameworkElement in a new PinnedToElementTimelineList and
 * passes the optional animation settings on as initializer properties.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Common.Animations
{
    public static class ControlAnimationExtender
    {
        public static PinnedToElementTimelineList CreateAnimationList( this FrameworkElement frameworkElement, DependencyObject containingObject = null, bool isControlable = false, HandoffBehavior handoffBehavior = HandoffBehavior.SnapshotAndReplace, FrameworkTemplate frameworkTemplate = null )
        {
            // Each call returns a fresh list; by default it is not controllable, uses
            // SnapshotAndReplace handoff and has no containing object or template.
            return new PinnedToElementTimelineList( frameworkElement ) { ContainingObject = containingObject, FrameworkTemplate = frameworkTemplate, IsControlable = isControlable, HandoffBehavior = handoffBehavior };
        }
    }
}
