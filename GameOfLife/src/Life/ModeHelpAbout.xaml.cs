/*
 * Runs a help and about screen whose buttons push the help or about mode, pop back, or ask through
 * the YesNo panel before opening a localized link in the web browser. A link button stores the
 * string id of the link and sets navigatedToBrowser. The update handler then waits until the panel
 * has collapsed again; if the answer was yes it opens the browser at the localized address, and in
 * either case it clears the flag. Pressing back while the panel is open only closes the panel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Xna.Framework;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Phone.Tasks;

namespace GameOfLife.Life
{
	// Help and about screen
	public partial class ModeHelpAbout : LifeMode
	{
		string navigateURLID;
		bool navigatedToBrowser;
		int waitForLoadTimer;
		
		public ModeHelpAbout()
		{
			InitializeComponent();
			timer.Update += OnUpdate;
		}
	
		protected void OnUpdate(object sender, GameTimerEventArgs e)
		{			
			// The count stops growing once it passes 300, so it cannot overflow. Milliseconds is
			// only the millisecond component of ElapsedTime, not its total.
			if( waitForLoadTimer <= 300 )
			{
				waitForLoadTimer += e.ElapsedTime.Milliseconds;
			}
			
			// While the flag is set, a collapsed panel means the user has answered, and the YesNo
			// state decides whether the browser opens.
			if( navigatedToBrowser == true && YesNo.Visibility == Visibility.Collapsed )
			{
				//Invoke browser
				if( LifeEngine.Instance.getYesNoState() == ModeYesNo.State.kYes )
				{
					WebBrowserTask webBrowserTask = new WebBrowserTask();
					webBrowserTask.URL = Localization.Instance.GetString(navigateURLID);
		            webBrowserTask.Show();
				}
				
				navigatedToBrowser = false;
			}
				
			OnUpdate();
		}
		
		private void buttonBack_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendBack, false );
			FGModeManager.Instance.popMode();
		}
		
		private void buttonAbout_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendSelect, false );
			FGModeManager.Instance.pushMode("ModeAbout");
		}
		
		private void buttonEULA_Click(object sender, RoutedEventArgs e)		
		{
			SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendSelect, false );
			// The flag check stops a second press from replacing the pending link while the prompt
			// is open.
			if( navigatedToBrowser == false )
			{
				YesNo.Visibility = Visibility.Visible;
				navigatedToBrowser = true;
				navigateURLID = "S_EULA_LINK";
			}
		}
		
		private void buttonToS_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendSelect, false );
			if( navigatedToBrowser == false )
			{
				navigatedToBrowser = true;
				navigateURLID = "S_TOS_LINK";
				YesNo.Visibility = Visibility.Visible;
			}
		}
		
		private void buttonPP_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendSelect, false );
			
			//Ignore presses made right after the page opens
			if( navigatedToBrowser == false && waitForLoadTimer >= 300)
			{
				navigatedToBrowser = true;
				navigateURLID = "S_PP_LINK";
				YesNo.Visibility = Visibility.Visible;
			}
		}
		
		private void buttonHelp_Click(object sender, RoutedEventArgs e)
		{
			SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendSelect, false );
			
			FGModeManager.Instance.pushMode("ModeHelp");
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			// Resetting here starts the 300 ms guard used by buttonPP_Click each time the page is
			// shown.
			waitForLoadTimer = 0;
			
			YesNo.init("S_LAUNCH_BROWSER", "", "", null, false, false);
			base.OnNavigatedTo(e);
		}		
		
		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			if( YesNo.Visibility == Visibility.Visible )
			{
				// Clearing the flag keeps the update handler from acting on a prompt that was
				// dismissed.
				navigatedToBrowser = false;
				YesNo.Visibility = Visibility.Collapsed;
				// Setting Cancel keeps the page from navigating back.
				e.Cancel = true;
				SoundManager.Instance.PlaySound( SoundManager.Sounds.eFrontendBack, false );
			}
			else
			{
				base.OnBackKeyPress(e);	
			}
		}
	}
}
