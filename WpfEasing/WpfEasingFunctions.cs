using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace WpfEasing {
    /// <summary>
    ///     Specifies how an easing function is applied.
    /// </summary>
    public enum EasingMode {
        /// <summary>
        ///     Interpolates over an accelerating range.
        /// </summary>
        EaseIn,

        /// <summary>
        ///     Interpolates over a decelerating range.
        /// </summary>
        EaseOut,

        /// <summary>
        ///     Accelerates until halfway, then decelerates.
        /// </summary>
        EaseInOut
    }


    /// <summary>
    ///     Describes a keyframe that uses an optional easing function to change a <see cref="System.Double" />
    ///     value to a target value at a specific time.
    /// </summary>
    public class EasingDoubleKeyFrame : DoubleKeyFrame {
        public static readonly DependencyProperty EasingFunctionProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(213),
            typeof(IEasingFunction), typeof(EasingDoubleKeyFrame));


        public EasingDoubleKeyFrame() { }

        public EasingDoubleKeyFrame(double value) : this() {
            Value = value;
        }

        public EasingDoubleKeyFrame(double value, KeyTime keyTime) : this() {
            Value = value;
            KeyTime = keyTime;
        }

        public EasingDoubleKeyFrame(double value, KeyTime keyTime, IEasingFunction easingFunction) : this() {
            Value = value;
            KeyTime = keyTime;
            EasingFunction = easingFunction;
        }

        #region IEasingFunction Members

        public IEasingFunction EasingFunction {
            get { return (IEasingFunction) GetValue(EasingFunctionProperty); }
            set { SetValue(EasingFunctionProperty, value); }
        }

        #endregion

        /// <summary>
        /// Freezable cloning needs a fresh instance of the exact type so that copies keep their
        /// class.
        /// </summary>
        protected override Freezable CreateInstanceCore() {
            return new EasingDoubleKeyFrame();
        }

        protected override double InterpolateValueCore(double baseValue, double keyFrameProgress) {
            IEasingFunction easingFunction = EasingFunction;
            // Easing is applied before the endpoint checks. An eased progress of exactly 0 or 1
            // therefore returns the stored value unchanged. Back and elastic curves can yield
            // progress outside 0..1, which goes straight to the interpolation helper.
            if (easingFunction != null)
                keyFrameProgress = easingFunction.Ease(keyFrameProgress);

            if (keyFrameProgress == 0)
                return baseValue;

            return keyFrameProgress == 1 ? Value : AnimatedTypeHelpers.InterpolateDouble(baseValue, Value, keyFrameProgress);
        }
    }


    /// <summary>
    ///     Describes a keyframe that uses an optional easing function to animate to a specified value at a specified time
    /// </summary>
    public class EasingThicknessKeyFrame : ThicknessKeyFrame {
        public static readonly DependencyProperty EasingFunctionProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(213),
            typeof(IEasingFunction), typeof(EasingThicknessKeyFrame));


        public EasingThicknessKeyFrame() { }

        public EasingThicknessKeyFrame(Thickness value) : this() {
            Value = value;
        }

        public EasingThicknessKeyFrame(Thickness value, KeyTime keyTime) : this() {
            Value = value;
            KeyTime = keyTime;
        }

        public EasingThicknessKeyFrame(Thickness value, KeyTime keyTime, IEasingFunction easingFunction) : this() {
            Value = value;
            KeyTime = keyTime;
            EasingFunction = easingFunction;
        }

        #region IEasingFunction Members

        public IEasingFunction EasingFunction {
            get { return (IEasingFunction) GetValue(EasingFunctionProperty); }
            set { SetValue(EasingFunctionProperty, value); }
        }

        #endregion

        protected override Freezable CreateInstanceCore() {
            return new EasingThicknessKeyFrame();
        }

        protected override Thickness InterpolateValueCore(Thickness baseValue, double keyFrameProgress) {
            IEasingFunction easingFunction = EasingFunction;
            // Easing is applied before the endpoint checks. Progress outside 0..1 from back or
            // elastic curves goes straight to the helper.
            if (easingFunction != null)
                keyFrameProgress = easingFunction.Ease(keyFrameProgress);

            if (keyFrameProgress == 0)
                return baseValue;

            return keyFrameProgress == 1
                       ? Value
                       : AnimatedTypeHelpers.InterpolateThickness(baseValue, Value, keyFrameProgress);
        }
    }


    /// <summary>
    ///     Describes the base class for an easing function that specifies how to interpolate
    ///     between values over time.
    /// </summary>
    public abstract class EasingFunctionBase : Freezable, IEasingFunction {
        /// <summary>
        /// New easing functions default to EaseOut unless EasingMode is set.
        /// </summary>
        public static readonly DependencyProperty EasingModeProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(242),
            typeof(EasingMode), typeof(EasingFunctionBase), new PropertyMetadata(EasingMode.EaseOut));

        protected EasingFunctionBase() { }

        #region IEasingFunction Members

        public EasingMode EasingMode {
            get { return (EasingMode) GetValue(EasingModeProperty); }
            set { SetValue(EasingModeProperty, value); }
        }

        #endregion

        #region IEasingFunction Members

        public double Ease(double normalizedTime) {
            switch (EasingMode) {
                case EasingMode.EaseIn:
                    return EaseInCore(normalizedTime);
                case EasingMode.EaseOut:
                    // EaseOut mirrors the in-curve as 1 - f(1 - t). For cubic at t = 0.25 this is
                    // 1 - 0.75^3 = 0.578.
                    return 1 - EaseInCore(1 - normalizedTime);

                default:
                    // EaseInOut runs the in-curve at double speed over the first half of time into
                    // the lower half of output. The second half is the mirrored out-curve into the
                    // upper half. At t = 0.5 both branches give 0.5 when EaseInCore(1) = 1.
                    return normalizedTime >= 0.5
                               ? (1 - EaseInCore((1 - normalizedTime) * 2)) * 0.5 + 0.5
                               : EaseInCore(normalizedTime * 2) * 0.5;
            }
        }

        #endregion

        protected abstract double EaseInCore(double normalizedTime);
    }

    public class BackEase : EasingFunctionBase {
        public static readonly DependencyProperty AmplitudeProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(158), typeof(double),
            typeof(BackEase), new PropertyMetadata(1.0));

        public BackEase() { }


        public double Amplitude {
            get { return (double) GetValue(AmplitudeProperty); }
            set { SetValue(AmplitudeProperty, value); }
        }


        protected override Freezable CreateInstanceCore() {
            return new BackEase();
        }

        protected override double EaseInCore(double normalizedTime) {
            // A negative Amplitude is treated as 0, leaving a plain cubic.
            double amplitude = Math.Max(0, Amplitude);
            // t^3 minus a sine hump dips below zero before reaching 1 at t = 1, since sin(pi) is
            // 0. With Amplitude 1 at t = 0.5: 0.125 - 0.5 = -0.375.
            return Math.Pow(normalizedTime, 3) -
                   (normalizedTime * amplitude * Math.Sin(Math.PI * normalizedTime));
        }
    }

    public class CircleEase : EasingFunctionBase {
        protected override Freezable CreateInstanceCore() {
            return new CircleEase();
        }

        protected override double EaseInCore(double normalizedTime) {
            // Clamped to 0..1 because the square root of a negative number gives NaN when |t| > 1.
            normalizedTime = Math.Max(0, Math.Min(1, normalizedTime));
            return 1 - Math.Sqrt(1 - (normalizedTime * normalizedTime));
        }
    }

    public class CubicEase : EasingFunctionBase {
        protected override Freezable CreateInstanceCore() {
            return new CubicEase();
        }

        protected override double EaseInCore(double normalizedTime) {
            return normalizedTime * normalizedTime * normalizedTime;
        }
    }

    public class ElasticEase : EasingFunctionBase {
        public static readonly DependencyProperty OscillationsProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(263), typeof(int),
            typeof(ElasticEase), new PropertyMetadata(3));

        public static readonly DependencyProperty SpringinessProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(288), typeof(double),
            typeof(ElasticEase), new PropertyMetadata(3.0));


        public ElasticEase() { }


        public int Oscillations {
            get { return (int) GetValue(OscillationsProperty); }
            set { SetValue(OscillationsProperty, value); }
        }

        public double Springiness {
            get { return (double) GetValue(SpringinessProperty); }
            set { SetValue(SpringinessProperty, value); }
        }


        protected override Freezable CreateInstanceCore() {
            return new ElasticEase();
        }

        protected override double EaseInCore(double normalizedTime) {
            double oscillations = Math.Max(0, Oscillations);
            double springiness = Math.Max(0, Springiness);
            double envelope;
            // Springiness 0 would make the exponential envelope 0/0, so a linear envelope is used
            // instead.
            if (springiness == 0)
                envelope = normalizedTime;
            else
                envelope = (Math.Exp(springiness * normalizedTime) - 1) / (Math.Exp(springiness) - 1);
            // The frequency 2*pi*n + pi/2 makes the sine equal 1 at t = 1, so the curve ends at
            // the envelope's value of 1. With Oscillations 0 only a quarter wave remains.
            return envelope * Math.Sin(((2 * Math.PI * oscillations) + (Math.PI / 2)) * normalizedTime);
        }
    }

    public class ExponentialEase : EasingFunctionBase {
        public static readonly DependencyProperty ExponentProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(311), typeof(double),
            typeof(ExponentialEase), new PropertyMetadata(2.0));


        public ExponentialEase() { }


        public double Exponent {
            get { return (double) GetValue(ExponentProperty); }
            set { SetValue(ExponentProperty, value); }
        }


        protected override Freezable CreateInstanceCore() {
            return new ExponentialEase();
        }

        protected override double EaseInCore(double normalizedTime) {
            double exponent = Exponent;
            // Exponent 0 would give 0/0 below, so the curve falls back to linear.
            if (exponent == 0)
                return normalizedTime;
            // Normalised so t = 0 gives 0 and t = 1 gives 1. With Exponent 2 and t = 0.5: (e -
            // 1)/(e^2 - 1) ≈ 0.269. A negative exponent bends the curve above the diagonal.
            return (Math.Exp(exponent * normalizedTime) - 1) / (Math.Exp(exponent) - 1);
        }
    }

    public class MyEase : EasingFunctionBase {
        public static readonly DependencyProperty NumberOfStepsProperty = DependencyProperty.Register(
            A.ce184c0457aa6066436297f70c2a8e3ca.cc66d88d31806e4b79aee7f101e3721bb(328), typeof(int),
            typeof(MyEase), new PropertyMetadata(3));

        public MyEase() { }

        public int NumberOfSteps {
            get { return (int) GetValue(NumberOfStepsProperty); }
            set { SetValue(NumberOfStepsProperty, value); }
        }

        protected override double EaseInCore(double normalizedTime) {
            // singleStep is the position inside the current step, rescaled to 0..1. With 3 steps
            // and t = 0.5: 0.5 % (1/3) = 0.1667, times 3 = 0.5. step is floor(1.5) = 1. The result
            // is 0.125/3 + 1/3 ≈ 0.375: each step adds 1/NumberOfSteps along its own cubic curve.
            double singleStep = (normalizedTime % (1.0 / NumberOfSteps)) * NumberOfSteps;
            double step = Math.Floor(normalizedTime * NumberOfSteps);

            return (singleStep * singleStep * singleStep) / NumberOfSteps + step / NumberOfSteps;
        }

        protected override Freezable CreateInstanceCore() {
            return new MyEase();
        }
    }
}
