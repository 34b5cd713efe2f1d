using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows;
using GameOfLife;
using WindowsPhone.Launcher;
using Xunit;

// The app, its engine singletons and MonoGame's one Game are shared: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test class of the phone game joins this collection: they share one running app.
/// </summary>
[CollectionDefinition("Phone")]
public class PhoneCollection : ICollectionFixture<PhoneFixture>
{
}

/// <summary>
/// The phone game started as a user starts it: the launcher runs on its own thread, which is the
/// app's UI thread (the MonoGame loop). Tests run their code on that thread with Invoke and wait
/// for the app with WaitFor.
/// </summary>
public sealed class PhoneFixture : IDisposable
{
    private readonly Thread loop;
    private readonly List<Tuple<Uri, DateTime>> navigations = new List<Tuple<Uri, DateTime>>();
    private PhoneLauncher launcher;
    private Exception loopFailure;

    /// <summary>
    /// The launcher, also noting each page the app's frame shows, from the first.
    /// </summary>
    private sealed class RecordingLauncher : PhoneLauncher
    {
        private readonly List<Tuple<Uri, DateTime>> navigations;

        public RecordingLauncher(List<Tuple<Uri, DateTime>> navigations)
        {
            this.navigations = navigations;
        }

        protected override void Initialize()
        {
            base.Initialize();
            ((App)Application.Current).RootFrame.Navigated += (sender, e) => navigations.Add(Tuple.Create(e.Uri, DateTime.UtcNow));
        }
    }

    public PhoneFixture()
    {
        // The suite plays as a user who has started the app before (the key's presence is what the
        // engine reads): a fresh store's single-player tutorial is not a job under test.
        if (!IsolatedStorageSettings.ApplicationSettings.Contains("firstTime"))
        {
            IsolatedStorageSettings.ApplicationSettings["firstTime"] = false;
            IsolatedStorageSettings.ApplicationSettings.Save();
        }
        loop = new Thread(() =>
        {
            try
            {
                launcher = new RecordingLauncher(navigations);
                launcher.Run();
            }
            catch (Exception ex)
            {
                loopFailure = ex;
            }
        });
        // A loop that does not end at Dispose must not keep the test run alive.
        loop.IsBackground = true;
        loop.Start();
        Assert.True(WaitFor(() => App?.RootFrame.Content != null, 60), "The launcher reached no page.");
    }

    public App App
    {
        get { return Application.Current as App; }
    }

    /// <summary>
    /// The pages shown since the start, with the time each was reached (read it on the UI thread).
    /// </summary>
    public IList<Tuple<Uri, DateTime>> Navigations
    {
        get { return navigations; }
    }

    /// <summary>
    /// Runs f on the app's UI thread at its next frame (at once when called there) and returns its
    /// result (or throws its exception).
    /// </summary>
    public T Invoke<T>(Func<T> f)
    {
        if (Thread.CurrentThread == loop)
        {
            return f();
        }
        T result = default(T);
        Exception failure = null;
        using (var done = new ManualResetEventSlim())
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    result = f();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                done.Set();
            });
            DateTime end = DateTime.UtcNow.AddSeconds(60);
            while (!done.Wait(50))
            {
                if (loopFailure != null || !loop.IsAlive)
                {
                    throw new InvalidOperationException("The app's loop ended.", loopFailure);
                }
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("The app's UI thread has been busy for 60 s.");
                }
            }
        }
        if (failure != null)
        {
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
        return result;
    }

    public void Invoke(Action action)
    {
        Invoke(() =>
        {
            action();
            return true;
        });
    }

    /// <summary>
    /// Checks condition on the UI thread each frame until it holds (true) or seconds have passed (false).
    /// </summary>
    public bool WaitFor(Func<bool> condition, int seconds)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            if (Invoke(condition))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Leaves the app as closing its window does (Closing is raised).
    /// </summary>
    public void Dispose()
    {
        if (loop.IsAlive)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => launcher.Exit());
            loop.Join(TimeSpan.FromSeconds(30));
        }
    }
}
