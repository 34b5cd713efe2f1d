// Stand-in for Silverlight's System.Windows.Media.Animation: storyboards of key-frame animations of a
// double property, advanced by the host loop; Completed is raised when the last key time has passed.
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows.Media.Animation
{
    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; set; }
    }

    public abstract class Timeline : DependencyObject
    {
        public event EventHandler Completed;

        internal void OnCompleted()
        {
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class EasingDoubleKeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }

        public double Value { get; set; }
    }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        private readonly List<EasingDoubleKeyFrame> keyFrames = new List<EasingDoubleKeyFrame>();

        public List<EasingDoubleKeyFrame> KeyFrames
        {
            get { return keyFrames; }
        }

        internal TimeSpan Duration
        {
            get
            {
                TimeSpan end = TimeSpan.Zero;
                foreach (EasingDoubleKeyFrame frame in keyFrames)
                {
                    if (frame.KeyTime.TimeSpan > end)
                    {
                        end = frame.KeyTime.TimeSpan;
                    }
                }
                return end;
            }
        }

        /// <summary>
        /// The value at time t: the frames' values joined by straight lines (no easing function is set).
        /// </summary>
        internal double ValueAt(TimeSpan t)
        {
            // Before the first key time the value rises from 0 in this stub. Silverlight starts
            // from the property's value from before the animation.
            double value = 0;
            TimeSpan from = TimeSpan.Zero;
            foreach (EasingDoubleKeyFrame frame in keyFrames)
            {
                TimeSpan at = frame.KeyTime.TimeSpan;
                if (t >= at)
                {
                    value = frame.Value;
                    from = at;
                }
                else
                {
                    double share = (t - from).TotalMilliseconds / (at - from).TotalMilliseconds;
                    return value + (frame.Value - value) * share;
                }
            }
            return value;
        }
    }

    public sealed class Storyboard : Timeline
    {
        private static readonly List<Storyboard> running = new List<Storyboard>();
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Timeline, string[]> targets =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Timeline, string[]>();

        private readonly List<Timeline> children = new List<Timeline>();
        private long started;

        public List<Timeline> Children
        {
            get { return children; }
        }

        /// <summary>
        /// The element whose name scope resolves Storyboard.TargetName (the XAML it was built in).
        /// </summary>
        internal FrameworkElement Scope;

        public static void SetTargetName(Timeline element, string name)
        {
            targets.GetValue(element, e => new string[2])[0] = name;
        }

        public static void SetTargetProperty(Timeline element, string path)
        {
            targets.GetValue(element, e => new string[2])[1] = path;
        }

        public void Begin()
        {
            started = Environment.TickCount64;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
            Advance(TimeSpan.Zero);
        }

        /// <summary>
        /// Advances every begun storyboard to the current time (called by the host loop).
        /// </summary>
        internal static void AdvanceAll()
        {
            long now = Environment.TickCount64;
            foreach (Storyboard storyboard in running.ToArray())
            {
                storyboard.Advance(TimeSpan.FromMilliseconds(now - storyboard.started));
            }
        }

        private void Advance(TimeSpan t)
        {
            bool over = true;
            foreach (Timeline child in children)
            {
                var animation = child as DoubleAnimationUsingKeyFrames;
                string[] target;
                if (animation == null || !targets.TryGetValue(child, out target))
                {
                    continue;
                }
                object element = Scope?.FindName(target[0]);
                PropertyInfo property = element?.GetType().GetProperty(target[1]);
                property?.SetValue(element, animation.ValueAt(t));
                over &= t >= animation.Duration;
            }
            if (over && t > TimeSpan.Zero)
            {
                running.Remove(this);
                OnCompleted();
            }
        }
    }
}
