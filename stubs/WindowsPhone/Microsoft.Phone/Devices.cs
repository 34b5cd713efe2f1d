// Stand-in for Microsoft.Devices: the phone's vibration motor, which this machine lacks (a vibration
// only takes the time asked for).
using System;

namespace Microsoft.Devices
{
    public sealed class VibrateController
    {
        private static readonly VibrateController defaultController = new VibrateController();

        private VibrateController()
        {
        }

        public static VibrateController Default
        {
            get { return defaultController; }
        }

        public void Start(TimeSpan duration)
        {
        }

        public void Stop()
        {
        }
    }
}
