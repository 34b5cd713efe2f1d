// Part of the Windows Phone stand-in: the one MonoGame game loop that stands in for the phone's
// UI thread and compositor. Each frame it runs the Dispatcher's queue (navigation, BeginInvoke), the
// DispatcherTimers, the storyboards and every started GameTimer (FrameAction, Update, then Draw).
// Its GraphicsDevice is SharedGraphicsDeviceManager.Current.GraphicsDevice. Silverlight is not drawn:
// while XNA sharing mode is off the screen is black. A new Game (the phone's way to quit) ends the loop.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WindowsPhone.Host
{
    public class PhoneHost : Game
    {
        public PhoneHost()
        {
            Current = this;
            // The phone's screen, landscape as the game's pages are.
            new GraphicsDeviceManager(this)
            {
                PreferredBackBufferWidth = 800,
                PreferredBackBufferHeight = 480,
            };
            Window.Title = "Windows Phone stand-in";
            // The phone shows XNA at 30 frames a second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
        }

        private static readonly PropertyInfo CurrentGame =
            typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// The loop whose device the shared graphics device manager hands out.
        /// </summary>
        public static PhoneHost Current { get; private set; }

        protected override void Update(GameTime gameTime)
        {
            // On the phone an app quits by creating a Game and calling its Exit; that Game is now
            // MonoGame's current one.
            if (CurrentGame.GetValue(null) != this)
            {
                Exit();
                return;
            }
            Guarded(() =>
            {
                Dispatcher.UIDispatcher.ProcessQueue();
                DispatcherTimer.TickDue();
                Storyboard.AdvanceAll();
                GameTimer.RunFrame(gameTime.ElapsedGameTime);
            });
            base.Update(gameTime);
        }

        /// <summary>
        /// A frame is shown when a started GameTimer has a Draw due (or, with sharing off, to show
        /// the black screen); else the last one stays.
        /// </summary>
        protected override bool BeginDraw()
        {
            return (GameTimer.DrawPending || !GraphicsDeviceExtensions.SharingMode) && base.BeginDraw();
        }

        protected override void Draw(GameTime gameTime)
        {
            Guarded(GameTimer.DrawFrame);
            if (!GraphicsDeviceExtensions.SharingMode)
            {
                GraphicsDevice.Clear(Color.Black);
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// An exception on the UI thread goes to Application.UnhandledException; unless a handler
        /// marks it handled, it ends the app as on the phone.
        /// </summary>
        private static void Guarded(Action frame)
        {
            try
            {
                frame();
            }
            catch (Exception ex)
            {
                if (Application.Current == null || !Application.Current.OnUnhandledException(ex))
                {
                    ExceptionDispatchInfo.Capture(ex).Throw();
                }
            }
        }
    }
}
