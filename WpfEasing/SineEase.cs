/*
 * A sine-shaped WPF easing curve; EasingFunctionBase derives the ease-out and in-out modes from
 * EaseInCore.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace WpfEasing
{
    public class SineEase : EasingFunctionBase
    {
        public SineEase()
        {
        }
        protected override Freezable CreateInstanceCore()
        {
            return new SineEase();
        }
        protected override double EaseInCore(double normalizedTime)
        {
            // Equals 1 - cos(πt/2): t=0 gives 0, t=0.5 gives about 0.293, t=1 gives 1.
            return 1.0 - (Math.Sin(((Math.PI / 2) * (1.0 - normalizedTime))));
        }
    }
}
