// Stand-in for Microsoft.Phone.Shell: PhoneApplicationService (the app lifecycle events; the launcher
// raises Launching and Closing, and nothing here deactivates the app) and SystemTray (there is no tray here; its visibility is only kept).
using System;
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public sealed class LaunchingEventArgs : EventArgs
    {
    }

    public sealed class ClosingEventArgs : EventArgs
    {
    }

    public sealed class ActivatedEventArgs : EventArgs
    {
    }

    public sealed class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService : IApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        void IApplicationService.StartService(ApplicationServiceContext context)
        {
            Current = this;
        }

        void IApplicationService.StopService()
        {
        }

        internal void OnLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void OnClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }

        /// <summary>
        /// The app's return after it was left (raised by tests; nothing here leaves the app).
        /// </summary>
        internal void OnActivated()
        {
            Activated?.Invoke(this, new ActivatedEventArgs());
        }
    }

    public static class SystemTray
    {
        public static bool IsVisible { get; set; }

        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            IsVisible = isVisible;
        }
    }
}
