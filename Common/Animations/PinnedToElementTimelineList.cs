/*
 * Builds WPF storyboard timelines that all animate one element, chained fluently. The constructor
 * resolves the element's registered name once. Each fade, size, margin and transform method
 * creates a DoubleAnimation, a key-frame animation or a ThicknessAnimation, sets its property path
 * and FillBehavior, and passes it to the overridden Add, which sets that name as the Storyboard
 * target; the method then returns the same list. The transform methods attach or reuse a
 * TranslateTransform or ScaleTransform on the element and register a name for it. They give the
 * child animations that name, so those children address the transform instead of the element. The
 * int overloads only turn milliseconds into a Duration and forward to the Duration overloads.
 */
namespace Common.Animations
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using WpfEasing;
    using Helpers;
    using IEasingFunction = System.Windows.Media.Animation.IEasingFunction;
    using EasingDoubleKeyFrame = WpfEasing.EasingDoubleKeyFrame;
    using EasingThicknessKeyFrame = WpfEasing.EasingThicknessKeyFrame;

    /// <summary>
    /// A TimelineList whose entries are pinned to one element through Storyboard.TargetName.
    /// Methods return this, so calls chain: list.LinearFadeOut(200).LinearSizeSlideTo(300, height:
    /// 0) appends a fade timeline followed by a height timeline, both aimed at the same element.
    /// </summary>
    public class PinnedToElementTimelineList : TimelineList
    {
        /// <summary>
        /// The element passed to the constructor. Builder methods read its current Width, Height,
        /// ActualWidth, ActualHeight and Margin while building, and Completed handlers write final
        /// values back to it.
        /// </summary>
        private FrameworkElement associatedFrameworkElement;
        /// <summary>
        /// The name Storyboard uses to find the element. It is set once in the constructor, is
        /// non-null whenever construction succeeded, and is stamped onto each timeline that goes
        /// through Add, AddRange, Insert or InsertRange.
        /// </summary>
        private string associatedFrameworkElementName;

        public PinnedToElementTimelineList(FrameworkElement frameworkElement)
        {
            // The element is dereferenced right away for the name lookup and later by every
            // builder, so a null element is rejected before anything else runs.
            if (frameworkElement == null)
                throw new ArgumentNullException("The frameworkElement cannot to be null");

            this.associatedFrameworkElement = frameworkElement;
            // The element's name is looked up within the base list's ContainingObject. Storyboards
            // target by name, so an unnamed element could never be animated by the timelines this
            // list produces.
            this.associatedFrameworkElementName = NameScopeHelper.FindElementName(associatedFrameworkElement, this.ContainingObject);

            // Construction also fails when the lookup yields no name. As a result, an instance
            // that exists always has a usable target name for Add and the other collection
            // overrides.
            if (this.associatedFrameworkElementName == null)
                throw new ArgumentNullException("The frameworkElement cannot to be null",
                                                "The frameworkElement cannot to be null");
        }

        /// <summary>
        /// Gets the associated framework element
        /// </summary>
        public FrameworkElement AssociatedFrameworkElement
        {
            // Returns the same element instance the constructor received; it never changes
            // afterwards.
            get { return this.associatedFrameworkElement; }
        }

        /// <summary>
        /// Gets the associated framework element name
        /// </summary>
        public string AssociatedFrameworkElementName
        {
            // Returns the name resolved in the constructor, which is the target name given to the
            // added timelines.
            get { return this.associatedFrameworkElementName; }
        }

        #region ApplyCustomTimeline Methods
        /// <summary>
        /// Hides the base method with new so a fluent chain keeps this derived type and its
        /// element-specific methods. The cast succeeds only when the base call returns an instance
        /// of this class.
        /// </summary>
        public new PinnedToElementTimelineList ApplyCustomTimeline(Timeline timeline, PropertyPath targetProperty = null, EventHandler onCompleted = null)
        {
            return (PinnedToElementTimelineList)base.ApplyCustomTimeline(timeline, targetProperty, onCompleted);
        }
        #endregion

        #region Wait Methods
        /// <summary>
        /// Same hiding pattern as ApplyCustomTimeline, taking the delay in milliseconds. HoldEnd is
        /// the default fill.
        /// </summary>
        public new PinnedToElementTimelineList Wait(int milisecondsDuration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return (PinnedToElementTimelineList)base.Wait(milisecondsDuration, fillBehavior);
        }

        /// <summary>
        /// Duration form of Wait. It forwards unchanged and casts the result back so chaining
        /// continues on this type.
        /// </summary>
        public new PinnedToElementTimelineList Wait(Duration duration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return (PinnedToElementTimelineList)base.Wait(duration, fillBehavior);
        }
        #endregion

        #region Fade Methods
        /// <summary>
        /// Milliseconds become a Duration; for example, 400 gives a 0.4 second fade. Negative or
        /// overflowing values fail inside TimeSpan or Duration, not here.
        /// </summary>
        public PinnedToElementTimelineList LinearFadeIn(int milisecondsDuration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearFadeIn(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), fillBehavior);
        }
        /// <summary>
        /// Fade in means fading to opacity 1.0.
        /// </summary>
        public PinnedToElementTimelineList LinearFadeIn(Duration duration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // The start value is not fixed, so the fade begins from whatever opacity the element
            // has when the storyboard reaches this timeline.
            return LinearFadeTo(duration, 1.0d, fillBehavior);
        }

        public PinnedToElementTimelineList LinearFadeOut(int milisecondsDuration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearFadeOut(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), fillBehavior);
        }

        /// <summary>
        /// Fade out means fading to opacity 0.0.
        /// </summary>
        public PinnedToElementTimelineList LinearFadeOut(Duration duration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearFadeTo(duration, 0.0d, fillBehavior);
        }

        /// <summary>
        /// Millisecond form of LinearFadeTo; it converts the duration and forwards the target
        /// opacity unchanged.
        /// </summary>
        public PinnedToElementTimelineList LinearFadeTo(int milisecondsDuration, double opacity, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearFadeTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), opacity, fillBehavior);
        }

        /// <summary>
        /// Builds a To-only DoubleAnimation that runs from the current opacity to the requested one
        /// in a straight line. The opacity value is passed through as given, with no range check in
        /// this method.
        /// </summary>
        public PinnedToElementTimelineList LinearFadeTo(Duration duration, double opacity, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            DoubleAnimation fadeInTransition = new DoubleAnimation(opacity, duration)
                                                               {
                                                                   FillBehavior = fillBehavior
                                                               };
            // The property path is relative to the target object. That object is the element,
            // because Add stamps the element's name on this timeline.
            Storyboard.SetTargetProperty(fadeInTransition, new PropertyPath("Opacity"));

            // With FillBehavior.Stop, WPF removes the animated value when the timeline ends and
            // the property falls back to its base value. Writing the target opacity into the
            // element here keeps it at the faded value. HoldEnd needs no handler because the
            // animation itself keeps holding the final value.
            if (fillBehavior == FillBehavior.Stop)
                fadeInTransition.Completed += (s, e) => this.associatedFrameworkElement.Opacity = opacity;

            // Add stamps the element's target name before the timeline joins the list, so the
            // order here does not matter for targeting.
            this.Add(fadeInTransition);
            return this;
        }

        /// <summary>
        /// Millisecond form of EasingFadeIn; it converts and forwards with the same easing
        /// function.
        /// </summary>
        public PinnedToElementTimelineList EasingFadeIn(int milisecondsDuration, IEasingFunction easingFunction, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeIn(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), easingFunction, fillBehavior);
        }

        /// <summary>
        /// Eased fade to full opacity, 1.0.
        /// </summary>
        public PinnedToElementTimelineList EasingFadeIn(Duration duration, IEasingFunction easingFunction, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeTo(duration, 1.0d, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Millisecond form of EasingFadeOut.
        /// </summary>
        public PinnedToElementTimelineList EasingFadeOut(int milisecondsDuration, IEasingFunction easingFunction, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeOut(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), easingFunction, fillBehavior);
        }

        /// <summary>
        /// Eased fade to opacity 0.0.
        /// </summary>
        public PinnedToElementTimelineList EasingFadeOut(Duration duration, IEasingFunction easingFunction, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeTo(duration, 0.0d, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Millisecond form of EasingFadeTo; it converts the duration and forwards every other
        /// argument unchanged.
        /// </summary>
        public PinnedToElementTimelineList EasingFadeTo(int milisecondsDuration, double opacity, IEasingFunction easingFunction, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingFadeTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), opacity, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Uses a key-frame animation so an easing function can shape the move. The single frame
        /// uses the WpfEasing EasingDoubleKeyFrame type selected by the using alias.
        /// </summary>
        public PinnedToElementTimelineList EasingFadeTo(Duration duration, double opacity, IEasingFunction easingFunction, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        { 
            DoubleAnimationUsingKeyFrames frameAnimation = new DoubleAnimationUsingKeyFrames();
            frameAnimation.Duration = duration;

            // A lone frame with KeyTime.Uniform resolves to the end of the Duration. Interpolation
            // therefore runs from the current opacity to the target across the whole duration,
            // bent by the easing function.
            frameAnimation.KeyFrames.Add(new EasingDoubleKeyFrame(opacity, KeyTime.Uniform, easingFunction));
            frameAnimation.FillBehavior = fillBehavior;
            Storyboard.SetTargetProperty(frameAnimation, new PropertyPath("Opacity"));

            // Same Stop handling as the linear fade: once the timeline ends, the target opacity is
            // written into the element so it does not snap back.
            if (fillBehavior == FillBehavior.Stop)
                frameAnimation.Completed += (s, e) => this.associatedFrameworkElement.Opacity = opacity;

            this.Add(frameAnimation);
            return this;
        }
        #endregion

        #region Size Slide Methods
        /// <summary>
        /// Millisecond form. Width and height default to -1, and any negative value means "leave
        /// this dimension alone".
        /// </summary>
        public PinnedToElementTimelineList LinearSizeSlideTo(int milisecondsDuration, double width = -1.0d, double height = -1.0d, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearSizeSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), width, height, fillBehavior);
        }
        /// <summary>
        /// Builds one DoubleAnimation per dimension that is zero or greater; zero is accepted and
        /// collapses the dimension. Example: width 200 with height left at -1 produces a single
        /// width animation.
        /// </summary>
        public PinnedToElementTimelineList LinearSizeSlideTo(Duration duration, double width = -1.0d, double height = -1.0d, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            ParallelTimeline sizeTransition = new ParallelTimeline();

            if (width >= 0)
            {
                DoubleAnimation widthTransition;
                // A set Width gives a To-only animation from the current value. When Width is NaN
                // (Auto) there is no numeric start, so the measured ActualWidth taken at build
                // time becomes the explicit From value.
                if (!double.IsNaN(this.associatedFrameworkElement.Width))
                {
                    widthTransition = new DoubleAnimation(width, duration);
                }
                else
                {
                    // ActualWidth is read now, while the chain is being built, not when the
                    // storyboard plays. A layout change in between makes the animation start from
                    // the older size.
                    widthTransition = new DoubleAnimation(associatedFrameworkElement.ActualWidth,
                                                             width,
                                                             duration);
                }
                widthTransition.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(widthTransition, new PropertyPath("Width"));

                // With Stop, the final width is written into Width. An element that was Auto-sized
                // then keeps this fixed width afterwards.
                if (fillBehavior == FillBehavior.Stop)
                    widthTransition.Completed += (s, e) => this.associatedFrameworkElement.Width = width;

                sizeTransition.Children.Add(widthTransition);
            }
            
            // Height follows exactly the same rules as width: a negative value skips it, and zero
            // or more animates it.
            if (height >= 0)
            {
                DoubleAnimation heightTransition;
                // NaN Height means Auto, so the measured ActualHeight becomes the From value, as
                // on the width side.
                if (!double.IsNaN(this.associatedFrameworkElement.Height))
                {
                    heightTransition = new DoubleAnimation(height, duration);
                }
                else
                {
                    heightTransition = new DoubleAnimation(associatedFrameworkElement.ActualHeight,
                                                             height,
                                                             duration);
                }

                heightTransition.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(heightTransition, new PropertyPath("Height"));

                // The Stop handler writes the final height into the element, leaving it fixed
                // instead of Auto-sized.
                if (fillBehavior == FillBehavior.Stop)
                    heightTransition.Completed += (s, e) => this.associatedFrameworkElement.Height = height;

                sizeTransition.Children.Add(heightTransition);
            }

            // A single animation is added on its own. Two are added inside the ParallelTimeline so
            // they start together. When both sizes are negative nothing is added, but the list is
            // still returned for chaining.
            if (sizeTransition.Children.Count == 1)
            {
                var transition = sizeTransition.Children[0];
                this.Add(transition);
            }
            else if (sizeTransition.Children.Count > 1)
            {
                // The wrapper receives the element's target name from Add, and its two children
                // inherit it because they set no name of their own.
                this.Add(sizeTransition);
            }

            return this;
        }

        /// <summary>
        /// Uniform form: the one easing function is passed for both width and height.
        /// </summary>
        public PinnedToElementTimelineList EasingSizeSlideTo(int milisecondsDuration, double width = -1.0d, double height = -1.0d, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingSizeSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), width, height, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }
        /// <summary>
        /// Duration form of the uniform overload; it forwards the same easing function twice.
        /// </summary>
        public PinnedToElementTimelineList EasingSizeSlideTo(Duration duration, double width = -1.0d, double height = -1.0d, IEasingFunction uniformEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingSizeSlideTo(duration, width, height, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// Millisecond form with separate easing functions for each dimension.
        /// </summary>
        public PinnedToElementTimelineList EasingSizeSlideTo(int milisecondsDuration, double width = -1.0d, double height = -1.0d, IEasingFunction widthEasingFunction = null, IEasingFunction heightEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingSizeSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), width, height, widthEasingFunction, heightEasingFunction, fillBehavior);
        }
        /// <summary>
        /// Key-frame version of LinearSizeSlideTo. A null easing function for a dimension gives
        /// that dimension a LinearDoubleKeyFrame, so it moves in a straight line.
        /// </summary>
        public PinnedToElementTimelineList EasingSizeSlideTo(Duration duration, double width = -1.0d, double height = -1.0d, IEasingFunction widthEasingFunction = null, IEasingFunction heightEasingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        { 
            ParallelTimeline sizeTransition = new ParallelTimeline();

            if (width >= 0)
            {
                DoubleAnimationUsingKeyFrames widthTransition = new DoubleAnimationUsingKeyFrames();

                widthTransition.Duration = duration;

                // When Width is Auto, a discrete first frame holding the measured ActualWidth
                // gives the key-frame animation a numeric value to start from. It plays the role
                // of the explicit From value in the linear version.
                if (double.IsNaN(this.associatedFrameworkElement.Width))
                    widthTransition.KeyFrames.Add(new DiscreteDoubleKeyFrame(associatedFrameworkElement.ActualWidth, KeyTime.Paced));

                // The final frame uses KeyTime.Uniform and carries either the eased or the linear
                // move to the target width.
                DoubleKeyFrame lastFrame;
                if (widthEasingFunction != null)
                {
                    lastFrame = new EasingDoubleKeyFrame(width, KeyTime.Uniform, widthEasingFunction);
                }
                else
                {
                    lastFrame = new LinearDoubleKeyFrame(width, KeyTime.Uniform);
                }

                widthTransition.KeyFrames.Add(lastFrame);
               
                widthTransition.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(widthTransition, new PropertyPath("Width"));

                // The Stop handler writes the target width into the element once the timeline
                // completes.
                if (fillBehavior == FillBehavior.Stop)
                    widthTransition.Completed += (s, e) => this.associatedFrameworkElement.Width = width;

                sizeTransition.Children.Add(widthTransition);
            }
            
            // Height is built the same way as width, from its own easing function.
            if (height >= 0)
            {
                DoubleAnimationUsingKeyFrames heightTransition = new DoubleAnimationUsingKeyFrames();

                heightTransition.Duration = duration;

                // Auto height gets the measured ActualHeight as a discrete first frame, for the
                // same reason as on the width side.
                if (double.IsNaN(this.associatedFrameworkElement.Height))
                    heightTransition.KeyFrames.Add(new DiscreteDoubleKeyFrame(associatedFrameworkElement.ActualHeight, KeyTime.Paced));

                DoubleKeyFrame lastFrame;
                if (heightEasingFunction != null)
                {
                    lastFrame = new EasingDoubleKeyFrame(height, KeyTime.Uniform, heightEasingFunction);
                }
                else
                {
                    lastFrame = new LinearDoubleKeyFrame(height, KeyTime.Uniform);
                }

                heightTransition.KeyFrames.Add(lastFrame);
            
                heightTransition.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(heightTransition, new PropertyPath("Height"));

                // The Stop handler keeps the final height after the animation is removed.
                if (fillBehavior == FillBehavior.Stop)
                    heightTransition.Completed += (s, e) => this.associatedFrameworkElement.Height = height;

                sizeTransition.Children.Add(heightTransition);
            }

            // Same grouping as the linear version: one child alone, two inside the
            // ParallelTimeline, none when both sizes are negative.
            if (sizeTransition.Children.Count == 1)
            {
                var transition = sizeTransition.Children[0];
                this.Add(transition);
            }
            else if (sizeTransition.Children.Count > 1)
            {
                this.Add(sizeTransition);
            }

            return this;
        }
        #endregion

        #region Margin Slide Methods

        /// <summary>
        /// Millisecond form; a side left null keeps its current margin.
        /// </summary>
        public PinnedToElementTimelineList LinearMarginSlideTo(int milisecondsDuration, double? left = null, double? top = null, double? right = null, double? bottom = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return LinearMarginSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), left, top, right, bottom, fillBehavior);
        }

        /// <summary>
        /// Animates Margin toward a thickness built from the given sides. When all four sides are
        /// null, nothing is added and the list is returned unchanged.
        /// </summary>
        public PinnedToElementTimelineList LinearMarginSlideTo(Duration duration, double? left = null, double? top = null, double? right = null, double? bottom = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            if(left.HasValue || top.HasValue || right.HasValue || bottom.HasValue)
            {
                // The current margin is captured at build time. Example: margin (10,20,10,20) with
                // left 50 and bottom 0 gives the target (50,20,10,0). Top and right move from
                // their current values to the captured 20 and 10.
                Thickness currentMargin = this.associatedFrameworkElement.Margin;
                var newMargin = new Thickness(left.HasValue ? left.Value : currentMargin.Left,
                               top.HasValue ? top.Value : currentMargin.Top,
                               right.HasValue ? right.Value : currentMargin.Right,
                               bottom.HasValue ? bottom.Value : currentMargin.Bottom);

                // A To-only ThicknessAnimation interpolates all four sides together. A side whose
                // captured value equals its value at play time stays still.
                ThicknessAnimation marginTransition = new ThicknessAnimation(newMargin, duration)
                                                                          {
                                                                              FillBehavior = fillBehavior
                                                                          };
                Storyboard.SetTargetProperty(marginTransition, new PropertyPath("Margin"));

                // With Stop, the full target thickness, including the captured unchanged sides, is
                // written into Margin after completion.
                if (fillBehavior == FillBehavior.Stop)
                    marginTransition.Completed += (s, e) => this.associatedFrameworkElement.Margin = newMargin;

                Add(marginTransition);
            }
            return this;
        }

        /// <summary>
        /// Millisecond form of EasingMarginSlideTo; it forwards all four sides and the easing
        /// function unchanged.
        /// </summary>
        public PinnedToElementTimelineList EasingMarginSlideTo(int milisecondsDuration, double? left = null, double? top = null, double? right = null, double? bottom = null, IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return EasingMarginSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), left, top, right, bottom, easingFunction, fillBehavior);
        }

        /// <summary>
        /// Key-frame version of LinearMarginSlideTo, sharing its rules for null sides and for the
        /// margin captured at build time.
        /// </summary>
        public PinnedToElementTimelineList EasingMarginSlideTo(Duration duration, double? left = null, double? top = null, double? right = null, double? bottom = null, IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            if (left.HasValue || top.HasValue || right.HasValue || bottom.HasValue)
            {
                Thickness currentMargin = this.associatedFrameworkElement.Margin;
                var newMargin = new Thickness(left.HasValue ? left.Value : currentMargin.Left,
                               top.HasValue ? top.Value : currentMargin.Top,
                               right.HasValue ? right.Value : currentMargin.Right,
                               bottom.HasValue ? bottom.Value : currentMargin.Bottom);

                // A single Uniform frame again lands at the end of the Duration, so the move spans
                // the whole duration.
                ThicknessAnimationUsingKeyFrames marginTransition = new ThicknessAnimationUsingKeyFrames();
                marginTransition.Duration = duration;
                // Without an easing function, a LinearThicknessKeyFrame is used, so the result
                // moves like LinearMarginSlideTo.
                if (easingFunction != null)
                {
                    marginTransition.KeyFrames.Add(new EasingThicknessKeyFrame(newMargin, KeyTime.Uniform, easingFunction));
                }
                else
                {
                    marginTransition.KeyFrames.Add(new LinearThicknessKeyFrame(newMargin, KeyTime.Uniform));
                }
                marginTransition.FillBehavior = fillBehavior;
                Storyboard.SetTargetProperty(marginTransition, new PropertyPath("Margin"));

                // The Stop handler writes the target margin into the element after completion.
                if (fillBehavior == FillBehavior.Stop)
                    marginTransition.Completed += (s, e) => this.associatedFrameworkElement.Margin = newMargin;

                Add(marginTransition);
            }
            return this;
        }
        #endregion

        #region RenderTransforms
        #region Render Translation Methods

        /// <summary>
        /// RenderTranslationSlide the AssociatedFrameworkElement.
        /// </summary>
        public PinnedToElementTimelineList LinearRenderTranslationSlideTo(int milisecondsDuration, double? x = null, double? y = null,
                                                                          FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Millisecond form; x and y are offsets of the render translation, and a null axis is
            // left alone.
            return LinearRenderTranslationSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), x, y, fillBehavior);
        }

        /// <summary>
        /// RenderTranslationSlide the AssociatedFrameworkElement.
        /// </summary>
        public PinnedToElementTimelineList LinearRenderTranslationSlideTo(Duration duration, double? x = null, double? y = null,
                                                                          FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // When both axes are null, no transform is attached, no name is registered and nothing
            // is added.
            if (x != null || y != null)
            {
                // The animated object is a TranslateTransform obtained from the helper for this
                // element, not the element itself. The child animations below therefore need their
                // own target name.
                var transform = ControlsHelper.FindOrAddRenderTransform<TranslateTransform>(this.associatedFrameworkElement); 
                // Names are looked up and registered in ContainingObject when it is set, and in
                // the element itself otherwise.
                DependencyObject container = this.ContainingObject ?? this.AssociatedFrameworkElement;
                
                // An existing name for the transform is reused, so calling this method again does
                // not register the same transform a second time.
                var name = NameScopeHelper.FindElementName(transform, container);

                // The new name is the element's Name plus a fixed suffix; an element named Card
                // gets CardTranslateTransform. It is registered in the container so Storyboard can
                // resolve it when it plays.
                if (name == null)
                {
                    name = this.associatedFrameworkElement.Name + "TranslateTransform";
                   (container as FrameworkElement).RegisterName(name, transform);
                }

                // Groups the X and Y animations so both start at the same moment and share the
                // duration.
                ParallelTimeline slideTranslateTransition = new ParallelTimeline();

                if (x != null)
                {
                    var slideTransition = new DoubleAnimation(x.Value, duration)
                    {
                        FillBehavior = fillBehavior
                    };
                    Storyboard.SetTargetProperty(slideTransition, new PropertyPath("X"));
                    // A child's own TargetName takes precedence over the element name that Add
                    // later stamps on the parent ParallelTimeline. As a result, X resolves to the
                    // transform rather than to the element.
                    Storyboard.SetTargetName(slideTransition, name);

                    // With Stop, the Completed handler writes straight to the captured transform
                    // object instead of going through its name.
                    if (fillBehavior == FillBehavior.Stop)
                        slideTransition.Completed += (s, e) => transform.X = x.Value;

                    slideTranslateTransition.Children.Add(slideTransition);
                }

                if (y != null)
                {
                    // The Y axis is built the same way as X, with its own target value.
                    var slideTransition = new DoubleAnimation(y.Value, duration)
                    {
                        FillBehavior = fillBehavior
                    };
                    Storyboard.SetTargetProperty(slideTransition, new PropertyPath("Y"));
                    Storyboard.SetTargetName(slideTransition, name);

                    // The Stop handler keeps the transform's final Y offset after the animation is
                    // removed.
                    if (fillBehavior == FillBehavior.Stop)
                        slideTransition.Completed += (s, e) => transform.Y = y.Value;

                    slideTranslateTransition.Children.Add(slideTransition);
                }

                if (slideTranslateTransition.Children.Count > 0)
                {
                    // Add stamps the element name on the wrapper only; the named children keep
                    // targeting the transform.
                    this.Add(slideTranslateTransition);
                }
            }
            return this;
        }

        /// <summary>
        /// RenderTranslationSlideTo  the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(int milisecondsDuration, double? x = null, double? y = null,
                                                                          IEasingFunction uniformEasingFunction = null, 
                                                                          FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Uniform millisecond form; the one easing function is used for both axes.
            return EasingRenderTranslationSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), x, y, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// RenderTranslationSlideTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(Duration duration, double? x = null, double? y = null, 
                                                                          IEasingFunction uniformEasingFunction = null, 
                                                                          FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Duration form of the uniform overload; it forwards the same easing function twice.
            return EasingRenderTranslationSlideTo(duration, x, y, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// RenderTranslationSlideTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(int milisecondsDuration, double? x = null, double? y = null,
                                                                          IEasingFunction xEasingFunction = null, IEasingFunction yEasingFunction = null, 
                                                                          FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Millisecond form with separate easing functions for each axis.
            return EasingRenderTranslationSlideTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), x, y, xEasingFunction, yEasingFunction, fillBehavior);
        }

        /// <summary>
        /// RenderTranslationSlideTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderTranslationSlideTo(Duration duration, double? x = null, double? y = null, 
                                                                          IEasingFunction xEasingFunction = null, IEasingFunction yEasingFunction = null, 
                                                                          FillBehavior fillBehavior = FillBehavior.HoldEnd)
        { 
            // Same transform lookup, naming and grouping as LinearRenderTranslationSlideTo, but
            // each axis becomes a single-frame key-frame animation so it can be eased.
            if (x != null || y != null)
            {
                // The same helper call as in the linear version, so both versions animate the same
                // TranslateTransform on the element.
                var transform = ControlsHelper.FindOrAddRenderTransform<TranslateTransform>(this.associatedFrameworkElement); 
                DependencyObject container = this.ContainingObject ?? this.AssociatedFrameworkElement;
                
                var name = NameScopeHelper.FindElementName(transform, container);

                if (name == null)
                {
                    // Uses the same suffix as the linear version, so a name registered by either
                    // method is found by the other on later calls.
                    name = this.associatedFrameworkElement.Name + "TranslateTransform";
                   (container as FrameworkElement).RegisterName(name, transform);
                }

                ParallelTimeline slideTranslateTransition = new ParallelTimeline();

                if (x != null)
                {
                    DoubleAnimationUsingKeyFrames slideTransition = new DoubleAnimationUsingKeyFrames();
                    DoubleKeyFrame lastFrame;
                    // A null easing function for X falls back to a linear frame. The Uniform key
                    // time puts that single frame at the end of the duration.
                    if (xEasingFunction != null)
                    {
                        lastFrame = new EasingDoubleKeyFrame(x.Value, KeyTime.Uniform, xEasingFunction);
                    }
                    else
                    {
                        lastFrame = new LinearDoubleKeyFrame(x.Value, KeyTime.Uniform);
                    }

                    slideTransition.KeyFrames.Add(lastFrame);

                    slideTransition.Duration = duration;
                    slideTransition.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(slideTransition, new PropertyPath("X"));
                    // X targets the named transform; this child name survives the element name
                    // that Add gives the parent.
                    Storyboard.SetTargetName(slideTransition, name);

                    // The Stop handler writes the final X offset to the transform object itself.
                    if (fillBehavior == FillBehavior.Stop)
                        slideTransition.Completed += (s, e) => transform.X = x.Value;

                    slideTranslateTransition.Children.Add(slideTransition);
                }

                if (y != null)
                {
                    var slideTransition = new DoubleAnimationUsingKeyFrames();
                    DoubleKeyFrame lastFrame;
                    // Y picks its own easing function, so the two axes can follow different curves
                    // over the same duration.
                    if (yEasingFunction != null)
                    {
                        lastFrame = new EasingDoubleKeyFrame(y.Value, KeyTime.Uniform, yEasingFunction);
                    }
                    else
                    {
                        lastFrame = new LinearDoubleKeyFrame(y.Value, KeyTime.Uniform);
                    }

                    slideTransition.KeyFrames.Add(lastFrame);
                    slideTransition.Duration = duration;
                    slideTransition.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(slideTransition, new PropertyPath("Y"));
                    Storyboard.SetTargetName(slideTransition, name);

                    // The Stop handler writes the final Y offset to the transform object.
                    if (fillBehavior == FillBehavior.Stop)
                        slideTransition.Completed += (s, e) => transform.Y = y.Value;

                    slideTranslateTransition.Children.Add(slideTransition);
                }

                if (slideTranslateTransition.Children.Count > 0)
                {
                    // The parallel group is appended as one entry of the list.
                    this.Add(slideTranslateTransition);
                }
            }
            return this;
        }
        #endregion


        #region Render Scale Methods

        #region Only LinearScaleTo Methods
        /// <summary>
        /// RenderScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList LinearRenderScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null, 
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Millisecond form. Scale factors are multipliers: 1.0 is natural size and 0.5 is half
            // size.
            return LinearRenderScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, fillBehavior);
        }

        /// <summary>
        /// RenderScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList LinearRenderScaleTo(Duration duration, double? scaleX = null, double? scaleY = null, 
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Scales through a render transform, which changes only how the element is drawn; its
            // layout slot and its neighbours stay where they are. When both factors are null,
            // nothing is attached or added.
            if (scaleX != null || scaleY != null)
            {
                var transform = ControlsHelper.FindOrAddRenderTransform<ScaleTransform>(this.associatedFrameworkElement); 

                // The same container rule as the translation methods: ContainingObject if set,
                // otherwise the element.
                DependencyObject container = this.ContainingObject ?? this.AssociatedFrameworkElement;
                
                var name = NameScopeHelper.FindElementName(transform, container);
                if (name == null)
                {
                    // The ScaleTransform suffix is shared with EasingRenderScaleTo, so both
                    // methods find and reuse the same registered render scale transform.
                    name = this.associatedFrameworkElement.Name + "ScaleTransform";
                    (container as FrameworkElement).RegisterName(name, transform);
                }

                ParallelTimeline scaleTranslateTransition = new ParallelTimeline();

                if (scaleX != null)
                {
                    // A To-only animation from the transform's current ScaleX to the requested
                    // factor.
                    var scaleTransition = new DoubleAnimation(scaleX.Value, duration)
                    {
                        FillBehavior = fillBehavior
                    };
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleX"));
                    // The child target name points at the scale transform. It takes precedence
                    // over the element name that Add stamps on the parent.
                    Storyboard.SetTargetName(scaleTransition, name);

                    // With Stop, the final ScaleX is written to the transform so the element does
                    // not spring back to its previous scale.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleX = scaleX.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleY != null)
                {
                    // The Y factor is animated independently with the same duration, so unequal
                    // factors stretch the element.
                    var scaleTransition = new DoubleAnimation(scaleY.Value, duration)
                    {
                        FillBehavior = fillBehavior
                    };
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleY"));
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler keeps the final ScaleY on the transform.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleY = scaleY.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleTranslateTransition.Children.Count > 0)
                {
                    // Both axis animations enter the list as one parallel entry that starts
                    // together.
                    this.Add(scaleTranslateTransition);
                }
            }

            return this;
        }

        /// <summary>
        /// LayoutScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList LinearLayoutScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Millisecond form of LinearLayoutScaleTo.
            return LinearLayoutScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, fillBehavior);
        }

        /// <summary>
        /// LayoutScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList LinearLayoutScaleTo(Duration duration, double? scaleX = null, double? scaleY = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Same as LinearRenderScaleTo except that the ScaleTransform comes from the layout
            // transform. Layout transforms take part in measure and arrange, so surrounding
            // content reflows while the scale changes.
            if (scaleX != null || scaleY != null)
            {
                // Requests a ScaleTransform through the layout-transform helper rather than the
                // render-transform helper.
                var transform = ControlsHelper.FindOrAddLayoutTransform<ScaleTransform>(this.associatedFrameworkElement); 

                DependencyObject container = this.ContainingObject ?? this.AssociatedFrameworkElement;
                
                var name = NameScopeHelper.FindElementName(transform, container);
                if (name == null)
                {
                    // A separate suffix keeps layout and render scale transforms on the same
                    // element from clashing: Card gets CardLayoutScaleTransform here and
                    // CardScaleTransform in the render methods.
                    name = this.associatedFrameworkElement.Name + "LayoutScaleTransform";
                    (container as FrameworkElement).RegisterName(name, transform);
                }

                ParallelTimeline scaleTranslateTransition = new ParallelTimeline();

                if (scaleX != null)
                {
                    // A To-only animation from the layout transform's current ScaleX to the
                    // requested factor.
                    var scaleTransition = new DoubleAnimation(scaleX.Value, duration)
                    {
                        FillBehavior = fillBehavior
                    };
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleX"));
                    // The child name points at the layout scale transform, not at the element.
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler keeps the final layout ScaleX after the animation ends.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleX = scaleX.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleY != null)
                {
                    // The layout ScaleY animation follows the same rules as ScaleX.
                    var scaleTransition = new DoubleAnimation(scaleY.Value, duration)
                    {
                        FillBehavior = fillBehavior
                    };
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleY"));
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler keeps the final layout ScaleY after the animation ends.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleY = scaleY.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleTranslateTransition.Children.Count > 0)
                {
                    // Appends both layout scale animations as one parallel entry.
                    this.Add(scaleTranslateTransition);
                }
            }

            return this;
        }
        #endregion

        #region RenderScaleTo Methods
        #region Easing RenderScaleTo Methods
        /// <summary>
        /// EasingRenderScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction uniformEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Uniform millisecond form; the one easing function is used for both ScaleX and
            // ScaleY.
            return EasingRenderScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// EasingRenderScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderScaleTo(Duration duration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction uniformEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Duration form of the uniform overload; it forwards the same easing function twice.
            return EasingRenderScaleTo(duration, scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// EasingRenderScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Millisecond form with separate easing functions for each axis.
            return EasingRenderScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, scaleXEasingFunction, scaleYEasingFunction, fillBehavior);
        }

        /// <summary>
        /// EasingRenderScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingRenderScaleTo(Duration duration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Key-frame variant of LinearRenderScaleTo, with identical lookup, naming and
            // grouping. Null factors are skipped, and when both are null nothing is added.
            if (scaleX != null || scaleY != null)
            {
                // The same helper call and the same ScaleTransform suffix as the linear version,
                // so both methods act on one render scale transform.
                var transform = ControlsHelper.FindOrAddRenderTransform<ScaleTransform>(this.associatedFrameworkElement);

                DependencyObject container = this.ContainingObject ?? this.AssociatedFrameworkElement;
                
                var name = NameScopeHelper.FindElementName(transform, container);
                if (name == null)
                {
                    name = this.associatedFrameworkElement.Name + "ScaleTransform";
                    (container as FrameworkElement).RegisterName(name, transform);
                }

                ParallelTimeline scaleTranslateTransition = new ParallelTimeline();

                if (scaleX != null)
                {
                    DoubleAnimationUsingKeyFrames scaleTransition = new DoubleAnimationUsingKeyFrames();

                    DoubleKeyFrame lastFrame;
                    // A null easing function gives a linear frame for ScaleX; the single Uniform
                    // frame ends at the full duration.
                    if (scaleXEasingFunction != null)
                    {
                        lastFrame = new EasingDoubleKeyFrame(scaleX.Value, KeyTime.Uniform, scaleXEasingFunction);
                    }
                    else
                    {
                        lastFrame = new LinearDoubleKeyFrame(scaleX.Value, KeyTime.Uniform);
                    }

                    scaleTransition.KeyFrames.Add(lastFrame);

                    scaleTransition.Duration = duration;
                    scaleTransition.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleX"));
                    // Targets the named render scale transform ahead of the element name that Add
                    // sets on the parent.
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler writes the final ScaleX to the transform object.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleX = scaleX.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleY != null)
                {
                    DoubleAnimationUsingKeyFrames scaleTransition = new DoubleAnimationUsingKeyFrames();

                    DoubleKeyFrame lastFrame;
                    // ScaleY uses its own easing function, so the axes can follow different
                    // curves.
                    if (scaleYEasingFunction != null)
                    {
                        lastFrame = new EasingDoubleKeyFrame(scaleY.Value, KeyTime.Uniform, scaleYEasingFunction);
                    }
                    else
                    {
                        lastFrame = new LinearDoubleKeyFrame(scaleY.Value, KeyTime.Uniform);
                    }

                    scaleTransition.KeyFrames.Add(lastFrame);

                    scaleTransition.Duration = duration;
                    scaleTransition.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleY"));
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler writes the final ScaleY to the transform object.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleY = scaleY.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleTranslateTransition.Children.Count > 0)
                {
                    // Appends the eased scale pair as one parallel entry.
                    this.Add(scaleTranslateTransition);
                }
            }

            return this;
        }
        #endregion

        #region Easing LayoutScaleTo Methods
        /// <summary>
        /// EasingLayoutScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingLayoutScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction uniformEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Uniform millisecond form of EasingLayoutScaleTo.
            return EasingLayoutScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// EasingLayoutScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingLayoutScaleTo(Duration duration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction uniformEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Duration form of the uniform overload; it forwards the same easing function twice.
            return EasingLayoutScaleTo(duration, scaleX, scaleY, uniformEasingFunction, uniformEasingFunction, fillBehavior);
        }

        /// <summary>
        /// EasingLayoutScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingLayoutScaleTo(int milisecondsDuration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Millisecond form with separate easing functions for each axis.
            return EasingLayoutScaleTo(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), scaleX, scaleY, scaleXEasingFunction, scaleYEasingFunction, fillBehavior);
        }

        /// <summary>
        /// EasingLayoutScaleTo the AssociatedFrameworkElement
        /// </summary>
        public PinnedToElementTimelineList EasingLayoutScaleTo(Duration duration, double? scaleX = null, double? scaleY = null,
                                                               IEasingFunction scaleXEasingFunction = null, IEasingFunction scaleYEasingFunction = null,
                                                               FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            // Key-frame variant of LinearLayoutScaleTo; surrounding layout reflows while it plays.
            if (scaleX != null || scaleY != null)
            {
                // Requests the layout ScaleTransform, the same one LinearLayoutScaleTo animates.
                var transform = ControlsHelper.FindOrAddLayoutTransform<ScaleTransform>(this.associatedFrameworkElement);

                DependencyObject container = this.ContainingObject ?? this.AssociatedFrameworkElement;
                
                var name = NameScopeHelper.FindElementName(transform, container);
                if (name == null)
                {
                    // Uses the same suffix as LinearLayoutScaleTo, so either method reuses the
                    // name the other registered.
                    name = this.associatedFrameworkElement.Name + "LayoutScaleTransform";
                    (container as FrameworkElement).RegisterName(name, transform);
                }

                ParallelTimeline scaleTranslateTransition = new ParallelTimeline();

                if (scaleX != null)
                {
                    DoubleAnimationUsingKeyFrames scaleTransition = new DoubleAnimationUsingKeyFrames();

                    DoubleKeyFrame lastFrame;
                    // A null easing function for ScaleX falls back to a linear single frame at the
                    // end of the duration.
                    if (scaleXEasingFunction != null)
                    {
                        lastFrame = new EasingDoubleKeyFrame(scaleX.Value, KeyTime.Uniform, scaleXEasingFunction);
                    }
                    else
                    {
                        lastFrame = new LinearDoubleKeyFrame(scaleX.Value, KeyTime.Uniform);
                    }

                    scaleTransition.KeyFrames.Add(lastFrame);

                    scaleTransition.Duration = duration;
                    scaleTransition.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleX"));
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler keeps the final layout ScaleX.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleX = scaleX.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleY != null)
                {
                    DoubleAnimationUsingKeyFrames scaleTransition = new DoubleAnimationUsingKeyFrames();

                    DoubleKeyFrame lastFrame;
                    // ScaleY takes its own easing function or falls back to a linear frame.
                    if (scaleYEasingFunction != null)
                    {
                        lastFrame = new EasingDoubleKeyFrame(scaleY.Value, KeyTime.Uniform, scaleYEasingFunction);
                    }
                    else
                    {
                        lastFrame = new LinearDoubleKeyFrame(scaleY.Value, KeyTime.Uniform);
                    }

                    scaleTransition.KeyFrames.Add(lastFrame);

                    scaleTransition.Duration = duration;
                    scaleTransition.FillBehavior = fillBehavior;
                    Storyboard.SetTargetProperty(scaleTransition, new PropertyPath("ScaleY"));
                    Storyboard.SetTargetName(scaleTransition, name);

                    // The Stop handler keeps the final layout ScaleY.
                    if (fillBehavior == FillBehavior.Stop)
                        scaleTransition.Completed += (s, e) => transform.ScaleY = scaleY.Value;

                    scaleTranslateTransition.Children.Add(scaleTransition);
                }

                if (scaleTranslateTransition.Children.Count > 0)
                {
                    // Appends the eased layout scale pair as one parallel entry.
                    this.Add(scaleTranslateTransition);
                }
            }

            return this;
        }
        #endregion
        #endregion

        #endregion
        #endregion
        
        #region Collection Methods
        /// <summary>
        /// Stamps the element's name on the timeline before storing it, replacing any TargetName
        /// set on that timeline itself. Names already set on its children are left alone and still
        /// win for those children, which is what keeps the transform animations aimed at their
        /// transforms.
        /// </summary>
        public override void Add(Timeline item)
        {
            Storyboard.SetTargetName(item, this.associatedFrameworkElementName);

            base.Add(item);
        }

        /// <summary>
        /// Stamps each incoming timeline with the element name, then hands the same collection to
        /// the base. The name is read into a local once before the loop.
        /// </summary>
        public override void AddRange(IEnumerable<Timeline> collection)
        {
            var associatedName = this.associatedFrameworkElementName;
            foreach (Timeline item in collection)
            {
                Storyboard.SetTargetName(item, associatedName);
            }

            base.AddRange(collection);
        }

        /// <summary>
        /// Inserts at the given index after stamping the element name. The index is passed to the
        /// base unchanged, and the base handles range checks.
        /// </summary>
        public override void Insert(int index, Timeline item)
        {
            Storyboard.SetTargetName(item, this.associatedFrameworkElementName);

            base.Insert(index, item);
        }

        /// <summary>
        /// Range form of Insert: each timeline is stamped first, then the whole collection is
        /// inserted at the index by the base.
        /// </summary>
        public override void InsertRange(int index, IEnumerable<Timeline> collection)
        {
            var associatedName = this.associatedFrameworkElementName;
            foreach (Timeline item in collection)
            {
                Storyboard.SetTargetName(item, associatedName);
            }

            base.InsertRange(index, collection);
        }
	    #endregion
    }
}
