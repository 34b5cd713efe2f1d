/*
 * Asks up to two yes/no questions through the embedded popup, one step per timer update, and
 * applies the answers to SoundManager. It starts in eBackgroundMusic. If the game lacks media
 * control it asks about the music that is playing; otherwise it moves straight to eSoundEnable.
 * m_waitingForPopup holds the current state until the popup collapses, and then the answer is read
 * from LifeEngine.getYesNoState. Every path that ends a question moves to the main menu.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace GameOfLife.Life
{
	public class ModeSoundEnable : LifeMode
	{
		private enum eState
		{
			eSoundEnable,
			eBackgroundMusic,
			eExit
		}

		internal Grid LayoutRoot;

		internal Grid ContentPanel;

		internal System.Windows.Controls.Image image1;

		internal System.Windows.Controls.Image image2;

		internal System.Windows.Controls.Image image3;

		internal System.Windows.Controls.Image image4;

		internal System.Windows.Controls.Image image5;

		internal System.Windows.Controls.Image image6;

		internal System.Windows.Controls.Image image7;

		internal ModeYesNo popup;

		private bool _contentLoaded;

		private ModeSoundEnable.eState m_currState;

		private bool m_waitingForPopup;

		public ModeSoundEnable()
		{
			this.InitializeComponent();
			this.timer.Update += new EventHandler<GameTimerEventArgs>(this.OnUpdate);
			this.m_currState = ModeSoundEnable.eState.eBackgroundMusic;
			this.m_waitingForPopup = false;
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			base.OnNavigatedTo(e);
		}

		protected override void OnNavigatedFrom(NavigationEventArgs e)
		{
			base.OnNavigatedFrom(e);
		}

		protected override void OnBackKeyPress(CancelEventArgs e)
		{
			e.Cancel = true;
			// Back cancels page navigation and instead calls Exit on a newly created XNA Game
			// object.
			Microsoft.Xna.Framework.Game game = new Microsoft.Xna.Framework.Game();
			game.Exit();
		}

		protected void OnUpdate(object sender, GameTimerEventArgs e)
		{
			base.OnUpdate();
			if (this.m_waitingForPopup)
			{
				if (this.popup.Visibility == Visibility.Collapsed)
				{
					this.m_waitingForPopup = false;
					ModeYesNo.State yesNoState = LifeEngine.Instance.getYesNoState();
					if (this.m_currState == ModeSoundEnable.eState.eBackgroundMusic)
					{
						// Any answer other than kNo_CLR counts as yes. No disables sound, mutes
						// music and goes to the menu without the second question. Yes pauses the
						// media player, writes options and moves to the sound question on the next
						// update.
						if (yesNoState == ModeYesNo.State.kNo_CLR)
						{
							SoundManager.Instance.SetEnable(false);
							SoundManager.Instance.SetMusicVolume(0f);
							this.m_currState = ModeSoundEnable.eState.eExit;
							FGModeManager.Instance.setMode("ModeMainMenu");
						}
						else
						{
							MediaPlayer.Pause();
							LifeEngine.Instance.writeOptions();
							this.m_currState = ModeSoundEnable.eState.eSoundEnable;
						}
					}
					else if (this.m_currState == ModeSoundEnable.eState.eSoundEnable)
					{
						// Sound stays enabled either way: a kNo_CLR answer sets music and effects
						// to 0.5, and any other answer sets both to 0.
						if (yesNoState == ModeYesNo.State.kNo_CLR)
						{
							SoundManager.Instance.SetEnable(true);
							SoundManager.Instance.SetMusicVolume(0.5f);
							SoundManager.Instance.SetSFXVolume(0.5f);
						}
						else
						{
							SoundManager.Instance.SetEnable(true);
							SoundManager.Instance.SetMusicVolume(0f);
							SoundManager.Instance.SetSFXVolume(0f);
						}
						this.m_currState = ModeSoundEnable.eState.eExit;
						FGModeManager.Instance.setMode("ModeMainMenu");
						return;
					}
				}
			}
			else if (this.m_currState == ModeSoundEnable.eState.eBackgroundMusic)
			{
				// When the game already controls media playback, the music question is skipped.
				if (!MediaPlayer.GameHasControl)
				{
					SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
					this.popup.init("S_CONT_PLAY_MUSIC", null, null, null, false, false);
					this.popup.Visibility = Visibility.Visible;
					this.m_waitingForPopup = true;
					return;
				}
				this.m_currState = ModeSoundEnable.eState.eSoundEnable;
				return;
			}
			else if (this.m_currState == ModeSoundEnable.eState.eSoundEnable)
			{
				// Opens the sound question. The flag set below stops it from being reopened on the
				// next update.
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen, false);
				this.popup.init("S_ENBL_SOUND", null, null, null, false, false);
				this.popup.Visibility = Visibility.Visible;
				this.m_waitingForPopup = true;
			}
		}

		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			Application.LoadComponent(this, new Uri("/GameOfLife;component/Life/ModeSoundEnable.xaml", UriKind.Relative));
			this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
			this.ContentPanel = (Grid)base.FindName("ContentPanel");
			this.image1 = (System.Windows.Controls.Image)base.FindName("image1");
			this.image2 = (System.Windows.Controls.Image)base.FindName("image2");
			this.image3 = (System.Windows.Controls.Image)base.FindName("image3");
			this.image4 = (System.Windows.Controls.Image)base.FindName("image4");
			this.image5 = (System.Windows.Controls.Image)base.FindName("image5");
			this.image6 = (System.Windows.Controls.Image)base.FindName("image6");
			this.image7 = (System.Windows.Controls.Image)base.FindName("image7");
			this.popup = (ModeYesNo)base.FindName("popup");
		}
	}
}
