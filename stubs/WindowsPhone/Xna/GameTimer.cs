// Stand-in for XNA's phone interop GameTimer (Microsoft.Xna.Framework.Interop): a timer whose Update,
// Draw and FrameAction events are raised by the one MonoGame game loop (WindowsPhone.Host.PhoneHost)
// while it is started.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public sealed class GameTimerEventArgs : EventArgs
    {
        public GameTimerEventArgs(TimeSpan elapsedTime)
        {
            ElapsedTime = elapsedTime;
        }

        public TimeSpan ElapsedTime { get; }
    }

    public sealed class GameTimer
    {
        private static readonly List<GameTimer> started = new List<GameTimer>();

        private TimeSpan updateInterval = TimeSpan.FromTicks(333333);
        private TimeSpan pending;
        private bool updated;

        /// <summary>
        /// Time between two Update events; Draw follows a frame in which Update was raised.
        /// </summary>
        public TimeSpan UpdateInterval
        {
            get { return updateInterval; }
            set { updateInterval = value; }
        }

        public event EventHandler<GameTimerEventArgs> Update;

        public event EventHandler<GameTimerEventArgs> Draw;

        /// <summary>
        /// Raised once every frame of the loop, before the updates.
        /// </summary>
        public event EventHandler<EventArgs> FrameAction;

        public void Start()
        {
            if (!started.Contains(this))
            {
                // The first Update comes with the next frame.
                pending = updateInterval;
                started.Add(this);
            }
        }

        public void Stop()
        {
            started.Remove(this);
        }

        /// <summary>
        /// One frame of the loop, elapsed after the last: FrameAction of every started timer, then
        /// each one's Update events for the intervals that have passed.
        /// </summary>
        internal static void RunFrame(TimeSpan elapsed)
        {
            foreach (GameTimer timer in started.ToArray())
            {
                if (started.Contains(timer))
                {
                    timer.FrameAction?.Invoke(timer, EventArgs.Empty);
                }
            }
            foreach (GameTimer timer in started.ToArray())
            {
                timer.pending += elapsed;
                // A timer that falls far behind catches up a few intervals, not all.
                for (int i = 0; i < 5 && timer.pending >= timer.updateInterval && started.Contains(timer); i++)
                {
                    timer.pending -= timer.updateInterval;
                    timer.updated = true;
                    timer.Update?.Invoke(timer, new GameTimerEventArgs(timer.updateInterval));
                }
                if (timer.pending > timer.updateInterval)
                {
                    timer.pending = timer.updateInterval;
                }
            }
        }

        /// <summary>
        /// True when a started timer that draws has updated since its last Draw.
        /// </summary>
        internal static bool DrawPending
        {
            get { return started.Exists(timer => timer.updated && timer.Draw != null); }
        }

        /// <summary>
        /// Raises Draw of every started timer that has updated since its last Draw.
        /// </summary>
        internal static void DrawFrame()
        {
            foreach (GameTimer timer in started.ToArray())
            {
                if (timer.updated && started.Contains(timer))
                {
                    timer.updated = false;
                    timer.Draw?.Invoke(timer, new GameTimerEventArgs(timer.updateInterval));
                }
            }
        }
    }
}
