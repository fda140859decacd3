// Stand-in for the Windows Phone runtime: storyboards of System.Windows.Media.Animation, run on the stand-in's one clock (Dispatcher).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        internal DependencyObject Target;
        internal PropertyPath TargetProperty;

        public Duration Duration { get; set; }

        internal abstract TimeSpan Length { get; }
        internal abstract double ValueAt(TimeSpan time, double baseValue);
    }

    public sealed class Storyboard : Timeline, IClocked
    {
        public static readonly DependencyProperty TargetNameProperty = new DependencyProperty();

        internal FrameworkElement NameScopeOwner;
        private List<(Timeline Child, object Target, PropertyInfo Property, double BaseValue)> running;
        private TimeSpan begun;
        private TimeSpan due;

        public List<Timeline> Children { get; } = new List<Timeline>();
        public event EventHandler Completed;
        TimeSpan IClocked.Due => due;
        /// <summary>
        /// The Storyboard's own Duration is not read here, and its length is its longest child's;
        /// Silverlight ends a storyboard at an explicit Duration.
        /// </summary>
        internal override TimeSpan Length => Children.Select(child => child.Length).DefaultIfEmpty().Max();

        public static void SetTarget(Timeline element, DependencyObject target) => element.Target = target;
        public static void SetTargetProperty(Timeline element, PropertyPath path) => element.TargetProperty = path;
        public static void SetTargetName(Timeline element, string name) => element.SetValue(TargetNameProperty, name);

        public void Begin()
        {
            Stop();
            running = Children.Select(child =>
            {
                object target = child.Target ?? NameScopeOwner.FindName((string)(child.GetValue(TargetNameProperty) ?? GetValue(TargetNameProperty)));
                // TargetProperty is taken here as one property name on the target itself;
                // Silverlight also follows chained paths such as
                // (UIElement.Projection).(PlaneProjection.RotationY), which find no property here.
                PropertyInfo property = target.GetType().GetProperty(child.TargetProperty.Path);
                return (child, target, property, (double)property.GetValue(target));
            }).ToList();
            begun = Dispatcher.Now;
            due = begun + Length;
            Dispatcher.Clocked.Add(this);
            Update();
        }

        // ends the storyboard and puts back the values from before Begin
        public void Stop()
        {
            if (running == null)
                return;
            Dispatcher.Clocked.Remove(this);
            foreach (var animated in running)
                animated.Property.SetValue(animated.Target, animated.BaseValue);
            running = null;
        }

        internal override double ValueAt(TimeSpan time, double baseValue) => baseValue;

        internal void Update()
        {
            foreach (var animated in running)
                animated.Property.SetValue(animated.Target, animated.Child.ValueAt(Dispatcher.Now - begun, animated.BaseValue));
        }

        // the end values are held until Stop
        void IClocked.Fire()
        {
            Update();
            Dispatcher.Clocked.Remove(this);
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
        internal override TimeSpan Length => Duration.TimeSpan ?? TimeSpan.FromSeconds(1);

        internal override double ValueAt(TimeSpan time, double baseValue)
        {
            double from = From ?? baseValue;
            return from + ((To ?? baseValue) - from) * Math.Min(1, time / Length);
        }
    }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        public List<DoubleKeyFrame> KeyFrames { get; } = new List<DoubleKeyFrame>();
        internal override TimeSpan Length => Duration.TimeSpan ?? KeyFrames.Max(frame => frame.KeyTime.TimeSpan);

        // linear from the value at Begin to the first key frame, then from one to the next
        internal override double ValueAt(TimeSpan time, double baseValue)
        {
            double value = baseValue;
            TimeSpan at = TimeSpan.Zero;
            foreach (DoubleKeyFrame frame in KeyFrames.OrderBy(frame => frame.KeyTime.TimeSpan))
            {
                if (time < frame.KeyTime.TimeSpan)
                    return value + (frame.Value - value) * ((time - at) / (frame.KeyTime.TimeSpan - at));
                value = frame.Value;
                at = frame.KeyTime.TimeSpan;
            }
            return value;
        }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public double Value { get; set; }
        public KeyTime KeyTime { get; set; }
    }

    public class LinearDoubleKeyFrame : DoubleKeyFrame
    {
    }

    /// <summary>
    /// This frame has no EasingFunction here and moves linearly like LinearDoubleKeyFrame; in
    /// Silverlight it applies its easing function when one is set.
    /// </summary>
    public class EasingDoubleKeyFrame : DoubleKeyFrame
    {
    }

    public readonly record struct KeyTime(TimeSpan TimeSpan)
    {
        public static KeyTime FromTimeSpan(TimeSpan timeSpan) => new KeyTime(timeSpan);
    }
}
