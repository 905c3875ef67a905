using System.Windows;

namespace WpfEasing
{
    /// <summary>
    /// Linear interpolation of the animated types the easing key frames use; progress may lie
    /// outside 0..1 (back and elastic curves), which extrapolates.
    /// </summary>
    internal static class AnimatedTypeHelpers
    {
        internal static double InterpolateDouble(double from, double to, double progress)
        {
            return from + ((to - from) * progress);
        }

        internal static Thickness InterpolateThickness(Thickness from, Thickness to, double progress)
        {
            return new Thickness(
                InterpolateDouble(from.Left, to.Left, progress),
                InterpolateDouble(from.Top, to.Top, progress),
                InterpolateDouble(from.Right, to.Right, progress),
                InterpolateDouble(from.Bottom, to.Bottom, progress));
        }
    }
}
