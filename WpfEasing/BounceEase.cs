using System;
using System.Windows;

namespace WpfEasing
{
    /// <summary>
    /// Bounce ease: Bounces bounces, each Bounciness times lower than the next; EaseOut (the
    /// default) lands on the target and bounces back from it.
    /// </summary>
    public class BounceEase : EasingFunctionBase
    {
        public static readonly DependencyProperty BouncesProperty = DependencyProperty.Register(
            "Bounces", typeof(int), typeof(BounceEase), new PropertyMetadata(3));

        public static readonly DependencyProperty BouncinessProperty = DependencyProperty.Register(
            "Bounciness", typeof(double), typeof(BounceEase), new PropertyMetadata(2.0));

        public BounceEase()
        {
        }

        public int Bounces
        {
            get { return (int)GetValue(BouncesProperty); }
            set { SetValue(BouncesProperty, value); }
        }

        public double Bounciness
        {
            get { return (double)GetValue(BouncinessProperty); }
            set { SetValue(BouncinessProperty, value); }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BounceEase();
        }

        protected override double EaseInCore(double normalizedTime)
        {
            double bounces = Math.Max(0.0, Bounces);
            // A bounciness of 1 or less would never shrink the bounces, so it is kept just above 1.
            double bounciness = Bounciness <= 1.0 ? 1.001 : Bounciness;

            // Each bounce lasts 1/bounciness of the next; the last one is a half arc into 1.
            double pow = Math.Pow(bounciness, bounces);
            double oneMinusBounciness = 1.0 - bounciness;
            double sumOfUnits = (1.0 - pow) / oneMinusBounciness + pow * 0.5;
            double unitAtT = normalizedTime * sumOfUnits;

            double bounceAtT = Math.Log(-unitAtT * oneMinusBounciness + 1.0, bounciness);
            double start = Math.Floor(bounceAtT);
            double end = start + 1.0;

            double startTime = (1.0 - Math.Pow(bounciness, start)) / (oneMinusBounciness * sumOfUnits);
            double endTime = (1.0 - Math.Pow(bounciness, end)) / (oneMinusBounciness * sumOfUnits);

            double midTime = (startTime + endTime) * 0.5;
            double timeRelativeToPeak = normalizedTime - midTime;
            double radius = midTime - startTime;
            double amplitude = Math.Pow(1.0 / bounciness, bounces - start);

            // A parabola through the bounce's start and end with its peak at the amplitude.
            return (-amplitude / (radius * radius)) * (timeRelativeToPeak - radius) * (timeRelativeToPeak + radius);
        }
    }
}
