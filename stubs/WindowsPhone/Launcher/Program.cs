// Stand-in for the phone's start of an app: it does the phone's part and no more. It creates the
// app's App, raises Startup and Launching, navigates the root frame to the start page that the app's
// manifest (Properties/WMAppManifest.xml) names and runs the stand-in's game loop. The Escape key is
// the hardware Back key, the mouse is touch (MonoGame's TouchPanel), and Closing is raised at exit.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using WindowsPhone.Host;

namespace WindowsPhone.Launcher
{
    internal class PhoneLauncher : PhoneHost
    {
        // MonoGame's DesktopGL feeds no mouse to TouchPanel: the launcher hands it on as touch 1.
        private static readonly MethodInfo AddTouch = typeof(TouchPanel).GetMethod(
            "AddEvent", BindingFlags.NonPublic | BindingFlags.Static, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2), typeof(bool) }, null);

        private GameOfLife.App app;
        private bool backDown;
        private bool mouseDown;

        /// <summary>
        /// The page the manifest's default task opens, as a URI of the app ("/Life/ModeSplash.xaml").
        /// </summary>
        internal static Uri StartPage(string manifestPath)
        {
            XElement task = XDocument.Load(manifestPath).Descendants().First(e => e.Name.LocalName == "DefaultTask");
            return new Uri("/" + (string)task.Attribute("NavigationPage"), UriKind.Relative);
        }

        protected override void Initialize()
        {
            base.Initialize();
            IsMouseVisible = true;
            TouchPanel.EnableMouseTouchPoint = true;
            TouchPanel.EnableMouseGestures = true;

            app = new GameOfLife.App();
            app.Start();
            PhoneApplicationService.Current.OnLaunching();
            app.RootFrame.Navigated += (sender, e) => Console.WriteLine("Navigated to " + e.Uri);
            app.RootFrame.Navigate(StartPage(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml")));
        }

        protected override void Update(GameTime gameTime)
        {
            bool down = Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (down && !backDown)
            {
                // The key reaches the page on the UI thread's next turn; Back with no page to go
                // back to leaves the app.
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (!app.RootFrame.PressBack())
                    {
                        Exit();
                    }
                });
            }
            backDown = down;

            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed;
            if (pressed || mouseDown)
            {
                TouchLocationState state = !pressed ? TouchLocationState.Released : mouseDown ? TouchLocationState.Moved : TouchLocationState.Pressed;
                AddTouch.Invoke(null, new object[] { 1, state, new Vector2(mouse.X, mouse.Y), true });
            }
            mouseDown = pressed;
            base.Update(gameTime);
        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            PhoneApplicationService.Current.OnClosing();
            app.Stop();
            base.OnExiting(sender, args);
        }
    }

    internal static class Program
    {
        private static void Main()
        {
            using (var launcher = new PhoneLauncher())
            {
                launcher.Run();
            }
        }
    }
}
