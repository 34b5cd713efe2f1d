// Stand-in for Silverlight's System.Windows.Navigation and Frame: navigation by URI to the page class
// named by the x:Class of the XAML embedded under that path, with the page lifecycle and a back stack.
// As on the phone, navigation happens on the UI thread after the call returns (at the next frame).
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using WindowsPhone.Host;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Frame passes Navigate and GoBack to its NavigationService, which queues the work on the UI
    /// dispatcher. The queued step either builds the page named by the URI or pops the back stack.
    /// Show then calls the old page's OnNavigatedFrom, sets Frame.Content, raises Frame.Navigated
    /// and calls the new page's OnNavigatedTo.
    /// </summary>
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; }

        public Uri Uri { get; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public sealed class JournalEntry
    {
        internal JournalEntry(Uri source, Page page)
        {
            Source = source;
            Page = page;
        }

        internal Uri Source { get; }

        /// <summary>
        /// The page left for the next one; going back shows this same page again.
        /// </summary>
        internal Page Page { get; }
    }

    public sealed class NavigationService
    {
        private readonly Frame frame;
        private readonly List<JournalEntry> backStack = new List<JournalEntry>();

        internal NavigationService(Frame frame)
        {
            this.frame = frame;
        }

        private Uri currentSource;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>
        /// Unlike Silverlight, nothing raises a Navigating event here, so no handler can cancel the
        /// navigation, and the call returns true for any URI.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.UIDispatcher.BeginInvoke(() => NavigateNow(source));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("No entry in the back stack.");
            }
            Dispatcher.UIDispatcher.BeginInvoke(GoBackNow);
        }

        public JournalEntry RemoveBackEntry()
        {
            if (!CanGoBack)
            {
                return null;
            }
            JournalEntry entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            return entry;
        }

        private void NavigateNow(Uri source)
        {
            Page page;
            try
            {
                page = (Page)Activator.CreateInstance(XamlLoader.PageType(source));
            }
            catch (Exception ex)
            {
                var failed = new NavigationFailedEventArgs(source, ex is System.Reflection.TargetInvocationException ? ex.InnerException : ex);
                frame.OnNavigationFailed(failed);
                if (!failed.Handled)
                {
                    throw;
                }
                return;
            }
            if (frame.Content is Page previous)
            {
                backStack.Add(new JournalEntry(currentSource, previous));
            }
            Show(page, source);
        }

        private void GoBackNow()
        {
            if (!CanGoBack)
            {
                return;
            }
            JournalEntry entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            Show(entry.Page, entry.Source);
        }

        private void Show(Page page, Uri source)
        {
            var args = new NavigationEventArgs(page, source);
            (frame.Content as Page)?.NavigatedFrom(args);
            page.NavigationService = this;
            currentSource = source;
            frame.Content = page;
            frame.OnNavigated(args);
            page.NavigatedTo(args);
        }
    }
}

namespace System.Windows.Controls
{
    using System.Windows.Navigation;

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void NavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }
    }

    public class Frame : ContentControl
    {
        private readonly NavigationService navigationService;

        public Frame()
        {
            navigationService = new NavigationService(this);
        }

        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        internal bool CanGoBack
        {
            get { return navigationService.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return navigationService.Navigate(source);
        }

        internal void GoBack()
        {
            navigationService.GoBack();
        }

        internal void OnNavigated(NavigationEventArgs e)
        {
            Navigated?.Invoke(this, e);
        }

        internal void OnNavigationFailed(NavigationFailedEventArgs e)
        {
            NavigationFailed?.Invoke(this, e);
        }
    }
}
