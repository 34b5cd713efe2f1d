// Stand-in for Silverlight's System.Windows.Application and Deployment: the application object, its
// resources and lifetime objects, and the XAML loading entry point (LoadComponent).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using WindowsPhone.Host;

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public sealed class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// A lifetime object in Application.ApplicationLifetimeObjects, started before Startup and
    /// stopped at exit.
    /// </summary>
    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);

        void StopService();
    }

    public class ApplicationServiceContext
    {
    }

    public class Application
    {
        private readonly ResourceDictionary resources = new ResourceDictionary();
        private readonly List<object> lifetimeObjects = new List<object>();

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public IList ApplicationLifetimeObjects
        {
            get { return lifetimeObjects; }
        }

        public event StartupEventHandler Startup;

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Builds the XAML held as an embedded resource of the component's assembly (the path after
        /// "component/" of the URI) onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }

        /// <summary>
        /// What the phone does when the app starts: lifetime objects are started, then Startup is
        /// raised.
        /// </summary>
        internal void Start()
        {
            foreach (object service in lifetimeObjects.ToArray())
            {
                (service as IApplicationService)?.StartService(new ApplicationServiceContext());
            }
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void Stop()
        {
            foreach (object service in lifetimeObjects.ToArray())
            {
                (service as IApplicationService)?.StopService();
            }
        }

        /// <summary>
        /// Raises UnhandledException; true when a handler marked the exception handled.
        /// </summary>
        internal bool OnUnhandledException(Exception ex)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(ex, false);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    /// <summary>
    /// The running application's deployment; its Dispatcher is the UI thread's, pumped by the host loop.
    /// </summary>
    public sealed class Deployment : DependencyObject
    {
        private static readonly Deployment current = new Deployment();

        public static Deployment Current
        {
            get { return current; }
        }
    }

    /// <summary>
    /// Silverlight's resource dictionary: keyed resources of an element or of the application.
    /// </summary>
    public class ResourceDictionary : Dictionary<object, object>
    {
        public bool Contains(object key)
        {
            return ContainsKey(key);
        }
    }
}
