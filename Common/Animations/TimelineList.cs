namespace Common.Animations
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media.Animation;

    /// <summary>
    /// An ordered list of timelines that is played as one storyboard, either all at once (Begin)
    /// or one after another (BeginSequential). The builder methods return this instance so calls
    /// can be chained.
    /// </summary>
    public class TimelineList
    {
        private readonly List<Timeline> timelines = new List<Timeline>();

        /// <summary>
        /// The element whose name scope resolves the target names; the storyboard begins on it.
        /// </summary>
        public DependencyObject ContainingObject { get; set; }

        public FrameworkTemplate FrameworkTemplate { get; set; }

        public bool IsControlable { get; set; }

        public HandoffBehavior HandoffBehavior { get; set; }

        public virtual void Add(Timeline item)
        {
            this.timelines.Add(item);
        }

        public virtual void AddRange(IEnumerable<Timeline> collection)
        {
            this.timelines.AddRange(collection);
        }

        public virtual void Insert(int index, Timeline item)
        {
            this.timelines.Insert(index, item);
        }

        public virtual void InsertRange(int index, IEnumerable<Timeline> collection)
        {
            this.timelines.InsertRange(index, collection);
        }

        /// <summary>
        /// Appends a timeline built by the caller, optionally setting its target property and a
        /// Completed handler.
        /// </summary>
        public TimelineList ApplyCustomTimeline(Timeline timeline, PropertyPath targetProperty = null, EventHandler onCompleted = null)
        {
            if (targetProperty != null)
                Storyboard.SetTargetProperty(timeline, targetProperty);
            if (onCompleted != null)
                timeline.Completed += onCompleted;
            this.Add(timeline);
            return this;
        }

        /// <summary>
        /// Appends an empty step of the given length; it delays what follows when played
        /// sequentially.
        /// </summary>
        public TimelineList Wait(int milisecondsDuration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            return Wait(new Duration(TimeSpan.FromMilliseconds(milisecondsDuration)), fillBehavior);
        }

        public TimelineList Wait(Duration duration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
        {
            this.Add(new ParallelTimeline { Duration = duration, FillBehavior = fillBehavior });
            return this;
        }

        /// <summary>
        /// Plays all timelines together.
        /// </summary>
        public void Begin(EventHandler onCompleted = null)
        {
            Begin(BuildStoryboard(false), onCompleted);
        }

        /// <summary>
        /// Plays the timelines one after another, each starting when the one before it ends.
        /// </summary>
        public void BeginSequential(EventHandler onCompleted = null)
        {
            Begin(BuildStoryboard(true), onCompleted);
        }

        private Storyboard BuildStoryboard(bool sequential)
        {
            var storyboard = new Storyboard();
            TimeSpan start = TimeSpan.Zero;
            foreach (Timeline timeline in this.timelines)
            {
                if (sequential)
                {
                    timeline.BeginTime = start;
                    Duration length = timeline.Duration.HasTimeSpan ? timeline.Duration : timeline.CreateClock().NaturalDuration;
                    if (length.HasTimeSpan)
                        start += length.TimeSpan;
                }
                storyboard.Children.Add(timeline);
            }
            return storyboard;
        }

        private void Begin(Storyboard storyboard, EventHandler onCompleted)
        {
            if (onCompleted != null)
                storyboard.Completed += onCompleted;

            var element = this.ContainingObject as FrameworkElement;
            if (element != null)
            {
                if (this.FrameworkTemplate != null)
                    storyboard.Begin(element, this.FrameworkTemplate, this.HandoffBehavior, this.IsControlable);
                else
                    storyboard.Begin(element, this.HandoffBehavior, this.IsControlable);
            }
            else if (this.ContainingObject is FrameworkContentElement)
            {
                storyboard.Begin((FrameworkContentElement)this.ContainingObject, this.HandoffBehavior, this.IsControlable);
            }
            else
            {
                storyboard.Begin();
            }
        }
    }
}
