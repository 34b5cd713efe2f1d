using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife
{
	public partial class GamePage : PhoneApplicationPage
	{    
	    // Timer used to run XNA's Update/Draw game loop
        readonly GameTimer timer;
	
		// Shared resources
    	ContentManager contentManager;
		
		// Drawing resources
		SpriteBatch spriteBatch;
		
		// Constructor
        public GamePage()
        {
            InitializeComponent();
            
            // Get the content manager from the application
            contentManager = (Application.Current as App).Content;
            
            // Create a timer for this page
            timer = new GameTimer();
            // 333333 ticks = 33.3 ms, about 30 updates per second.
            timer.UpdateInterval = TimeSpan.FromTicks(333333);
            timer.Update += OnUpdate;
            timer.Draw += OnDraw;
        }

        // When page is navigated to, enable graphics sharing and start the timer
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
			// Sharing mode must be on before the SpriteBatch is made on the shared device, so XNA
			// can draw on this page.
			SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
			spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
			
            // Start the timer
            timer.Start();
            
            base.OnNavigatedTo(e);
        }
        
        // When page is navigated from stop the timer
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // The timer stops before sharing is turned off, so no Draw runs without the device.
            timer.Stop();
            
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            
            base.OnNavigatedFrom(e);
        }
        
		
		// XNA Update function
        private void OnUpdate(object sender, GameTimerEventArgs e)
        {
		}
		
		// XNA Draw function
        private void OnDraw(object sender, GameTimerEventArgs e)
        {
            // Draw clears the screen only; nothing else is drawn.
            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.CornflowerBlue);
        }
	}
}
