// Stand-in for Silverlight's System.Windows.Threading: the UI thread's Dispatcher (a queue the host
// loop runs each frame) and DispatcherTimer (ticked by the same loop).
using System.Collections.Generic;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        internal static readonly Dispatcher UIDispatcher = new Dispatcher();

        private readonly Queue<Action> queue = new Queue<Action>();

        private Dispatcher()
        {
        }

        /// <summary>
        /// Queues a to run on the UI thread at the next frame of the host loop.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (queue)
            {
                queue.Enqueue(a);
            }
        }

        /// <summary>
        /// Runs what was queued before this call, on the calling (UI) thread; when one throws, the
        /// rest wait for the next frame.
        /// </summary>
        internal void ProcessQueue()
        {
            int count;
            lock (queue)
            {
                count = queue.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action a;
                lock (queue)
                {
                    a = queue.Dequeue();
                }
                a();
            }
        }
    }

    public class DispatcherTimer
    {
        private static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        private long due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            due = Environment.TickCount64 + (long)Interval.TotalMilliseconds;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
        }

        public void Stop()
        {
            running.Remove(this);
        }

        /// <summary>
        /// Ticks every started timer whose interval has passed (called by the host loop).
        /// </summary>
        internal static void TickDue()
        {
            long now = Environment.TickCount64;
            foreach (DispatcherTimer timer in running.ToArray())
            {
                if (running.Contains(timer) && now >= timer.due)
                {
                    timer.due = now + (long)timer.Interval.TotalMilliseconds;
                    timer.Tick?.Invoke(timer, EventArgs.Empty);
                }
            }
        }
    }
}
