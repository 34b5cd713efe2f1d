/*
 * Shows the splash screen for a fixed time and then switches to the loading mode. When the page is
 * navigated to, it starts the timer and, if LifeEngine reports IsUS, swaps in three different logo
 * images. Each timer tick runs the base update and then checks whether the timer has run out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using Game = Microsoft.Xna.Framework.Game;
using GameOfLife.Life.UI;

namespace GameOfLife.Life
{
	public partial class ModeSplash : LifeMode
	{
	   	private readonly FGTimer splashTimer;
		
		public ModeSplash()
		{
			InitializeComponent();
			splashTimer = new FGTimer();
			timer.Update += new System.EventHandler<GameTimerEventArgs>(OnUpdate);
		}

		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{		
			 // Leaves the back navigation uncancelled.
			 e.Cancel = false;
		}

		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);
			// The timer restarts on every arrival, so returning to the page begins a fresh 3000
			// countdown.
			splashTimer.start(3000);
			if (LifeEngine.Instance.IsUS())
			{
				BitmapImage trademarkImage = new BitmapImage(new Uri("../Images/splashRalreliaTM.png", UriKind.Relative));
				ralrelia_logo.Source = trademarkImage;
				
				BitmapImage logoImage = new BitmapImage(new Uri("../Images/lifeLogoBigUS.png", UriKind.Relative));
				Logo.Source = logoImage;
				
				BitmapImage publisherImage = new BitmapImage(new Uri("../Images/splashEAUS.png", UriKind.Relative));
				ea_logo.Source = publisherImage;
			}
		}
				 
		protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
		{
			// Turns off the graphics device's sharing mode before the base handler leaves the
			// page.
			SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
			 
			base.OnNavigatedFrom(e);
		}

		protected void OnUpdate(object sender, GameTimerEventArgs e)
		{
			OnUpdate();
			if (splashTimer.isOver())
			{
				FGModeManager.Instance.setMode("ModeLoading");
			}
		}
    
    }
}
