/*
 * Shows a spinning loader while a background thread loads board data, and moves on from the
 * timer-driven update. On the first load it runs LoadDataPart1. It then goes to the sound prompt
 * when other music is playing, or else to the main menu with sound enabled. Later visits read the
 * load and pass-and-play flags from the engine's init params, run LoadDataPart2 or LoadData, and
 * pass the flags to LifeEngine.launchGame. The two volatile flags are the only link between the
 * loader thread and the update handler.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace GameOfLife.Life
{
	public class ModeLoading : LifeMode
	{
		private readonly ContentManager contentManager;

		private readonly Texture2D m_spinnerTex;

		private readonly Texture2D m_ticker;

		private float m_angle;

		private bool m_loadGame;

		/// <summary>
		/// Set by the loader thread, then read and reset by OnUpdate. It is volatile so the write
		/// is seen outside the loader thread.
		/// </summary>
		private volatile bool m_loadingComplete;

		private volatile bool m_loadingFailed;

		private Thread m_loadingThread;

		private bool m_passNplay;

		private SpriteBatch spriteBatch;

		private bool _contentLoaded;

		public ModeLoading()
		{
			this.InitializeComponent();
			this.timer.Update += new EventHandler<GameTimerEventArgs>(this.OnUpdate);
			this.timer.Draw += new EventHandler<GameTimerEventArgs>(this.OnDraw);
			this.contentManager = (Application.Current as GameOfLife.App).Content;
			SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
			this.m_spinnerTex = this.contentManager.Load<Texture2D>("ui/smlSpinnerUI");
			this.m_ticker = this.contentManager.Load<Texture2D>("ui/ticker");
			SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
		}

		/// <summary>
		/// Leaves m_loadingFailed alone; OnNavigatedTo clears it separately.
		/// </summary>
		private void init(bool loadGame, bool passNplay)
		{
			this.m_loadGame = loadGame;
			this.m_passNplay = passNplay;
			this.m_loadingComplete = false;
			this.m_angle = 0f;
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
			SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);
			this.spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);
			// On the first load the init params are not read, so m_loadGame and m_passNplay keep
			// their default of false.
			if (!LifeEngine.Instance.IsFirstLoading)
			{
				List<object> initParams = LifeEngine.Instance.GetInitParams();
				this.init((bool)initParams[0], (bool)initParams[1]);
			}
			this.m_loadingFailed = false;
			// Each navigation to this page starts a new loader thread.
			this.m_loadingThread = new Thread(new ThreadStart(this.BackgroundLoading));
			this.m_loadingThread.Start();
			base.OnNavigatedTo(e);
		}

		protected override void OnNavigatedFrom(NavigationEventArgs e)
		{
			this.timer.Stop();
			SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
			base.OnNavigatedFrom(e);
		}

		private void OnDraw(object sender, GameTimerEventArgs gameTimerEventArgs)
		{
			SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(Color.Black);
			this.spriteBatch.Begin();
			// The spinner rotates about its texture's center. m_angle grows by one degree per
			// update, so a full turn takes 360 updates.
			this.spriteBatch.Draw(this.m_spinnerTex, new Rectangle(400, 260, 164, 164), null, Color.White, this.m_angle, new Vector2((float)(this.m_spinnerTex.Width / 2), (float)(this.m_spinnerTex.Height / 2)), SpriteEffects.None, 1f);
			this.spriteBatch.Draw(this.m_ticker, new Vector2(395f, 185f), Color.White);
			this.spriteBatch.End();
		}

		protected override void OnBackKeyPress(CancelEventArgs e)
		{
			// Back is cancelled in every case, so the back key cannot leave this page while
			// loading or after a successful load.
			e.Cancel = true;
			if (this.m_loadingFailed)
			{
				FGModeManager.Instance.setMode("ModeMainMenu");
			}
		}

		private void BackgroundLoading()
		{
			try
			{
				// On the first run, part 1 is loaded. After that, part 2 is loaded while the board
				// is not fully loaded, and the full LoadData once it is.
				if (LifeEngine.Instance.IsFirstLoading)
				{
					Board.Instance.LoadDataPart1();
				}
				else if (!Board.Instance.fullyLoaded)
				{
					Board.Instance.LoadDataPart2();
				}
				else
				{
					Board.Instance.LoadData();
				}
				this.m_loadingComplete = true;
			}
			catch (Exception)
			{
				// A failure leaves the flag false, so OnUpdate never leaves this page; the back
				// key then returns to the main menu through the mode manager.
				this.m_loadingComplete = false;
				this.m_loadingFailed = true;
			}
		}

		protected void OnUpdate(object sender, GameTimerEventArgs e)
		{
			this.m_angle += MathHelper.ToRadians(1f);
			if (LifeEngine.Instance.IsFirstLoading)
			{
				if (this.m_loadingComplete)
				{
					this.m_loadingComplete = false;
					LifeEngine.Instance.IsFirstLoading = false;
					// If music the game does not control is playing, the sound prompt handles it;
					// otherwise the menu opens with game sound on.
					if (MediaPlayer.State == MediaState.Playing && !MediaPlayer.GameHasControl)
					{
						FGModeManager.Instance.setMode("ModeSoundEnableNew");
					}
					else
					{
						FGModeManager.Instance.setMode("ModeMainMenu");
						SoundManager.Instance.SetEnable(true);
					}
				}
			}
			else if (this.m_loadingComplete)
			{
				// Cleared before launchGame so the launch is requested only once; the engine's
				// onTick then switches mode.
				this.m_loadingComplete = false;
				LifeEngine.Instance.launchGame(this.m_loadGame, this.m_passNplay);
			}
			base.OnUpdate();
		}

		public void InitializeComponent()
		{
			if (this._contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			Application.LoadComponent(this, new Uri("/GameOfLife;component/Life/ModeLoading.xaml", UriKind.Relative));
		}
	}
}
