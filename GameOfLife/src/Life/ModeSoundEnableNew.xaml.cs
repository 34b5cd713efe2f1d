/*
 * A page drawn with XNA that asks one yes/no sound question and then moves to the main menu. When
 * it is opened, it checks whether the game controls the media player. If not, outside music is
 * playing and the question becomes whether to keep it; otherwise it asks about game sound. The
 * externalMusic flag set at that point decides what each button does to SoundManager. The page
 * timer drives gesture input and drawing on the shared graphics device.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Phone.Controls;
using System.Collections.Generic;
using Microsoft.Devices;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;

namespace GameOfLife.Life
{
    public partial class ModeSoundEnableNew : LifeMode
    {
        //************************************************************************
        Element mainLayout;

        /// <summary>
        /// The two answer buttons sit side by side at x 200 and 400. The title starts empty and
        /// gets its localized text in OnNavigatedTo.
        /// </summary>
        Button buttonYes;
        Button buttonNo;
        Text title;

        SpriteBatch spriteBatch;
        Texture2D cloud;
        /// <summary>
        /// The one cloud texture is stretched into each of these screen rectangles every frame; x
        /// -97 puts one partly past the left edge.
        /// </summary>
        Rectangle[] clouds = new Rectangle[7];

        /// <summary>
        /// Set in OnNavigatedTo when the game lacks media-player control; it switches both handlers
        /// to their keep-music branches.
        /// </summary>
        bool externalMusic = false;

        //************************************************************************
        public ModeSoundEnableNew()
        {
            InitializeComponent();

            GraphicsDevice gd = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            // Sharing mode lets XNA draw on the page's graphics device; OnNavigatedTo turns it on
            // again and OnNavigatedFrom turns it off.
            Microsoft.Xna.Framework.Graphics.GraphicsDeviceExtensions.SetSharingMode(gd, true);
            spriteBatch = new SpriteBatch(gd);

            timer.Update += new EventHandler<GameTimerEventArgs>(timer_Update);
            timer.Draw += new EventHandler<GameTimerEventArgs>(timer_Draw);


            mainLayout = new Element(Vector2.Zero, Vector2.Zero);

            mainLayout.AddChild(new LifeScreenBGYesNo(false));

            buttonYes = new Button(new Vector2(200.0f, 300), new Vector2(196.0f, 96.0f), Color.Black, Color.White, Localization.Instance.GetString("MG_YES"),
                "ui/buttonYesNo",
                "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");

            // Moves the caption 30 pixels down inside the 96-pixel-high button image.
            buttonYes.SetTextOffset(new Vector2(0, 30));

            buttonNo = new Button(new Vector2(400.0f, 300), new Vector2(196.0f, 96.0f), Color.Black, Color.White, Localization.Instance.GetString("MG_NO"),
                "ui/buttonYesNo",
                "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");

            buttonNo.SetTextOffset(new Vector2(0, 30));

            title = new Text(new Vector2(153, 200), new Vector2(490, 50), Color.Black, "", Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");


            mainLayout.AddChild(buttonNo);
            mainLayout.AddChild(buttonYes);
            mainLayout.AddChild(title);

            buttonYes.SetOnClick(ButtonYesClick);
            buttonNo.SetOnClick(ButtonNoClick);

            Microsoft.Xna.Framework.Content.ContentManager cm = (Application.Current as App).Content;
            cloud = cm.Load<Texture2D>("ui/cloudsLrgB");

            // Load clouds
            clouds[0] = new Rectangle(213, 36, 224, 100);
            clouds[1] = new Rectangle(434, 172, 189, 116);
            clouds[2] = new Rectangle(564, 359, 186, 95);
            clouds[3] = new Rectangle(659, 0, 200, 102);
            clouds[4] = new Rectangle(-97, 314, 200, 111);
            clouds[5] = new Rectangle(28, 138, 121, 57);
            clouds[6] = new Rectangle(213, 280, 154, 82);
        }

        //************************************************************************
        void ButtonYesClick()
        {
            // Yes with outside music means keep it: the music is marked confirmed and game sound
            // is turned off. Otherwise Yes turns game sound on, including at start.
            if (externalMusic)
            {
                LifeEngine.Instance.m_musicConfirmed = true;
                SoundManager.Instance.SetEnable(false);
                FGModeManager.Instance.setMode("ModeMainMenu");
            }
            else
            {
                SoundManager.Instance.SetEnable(true);
                SoundManager.Instance.SetStartEnable(true);

                FGModeManager.Instance.setMode("ModeMainMenu");
            }

        }

        //************************************************************************
        void ButtonNoClick()
        {
            // No with outside music pauses that music and turns game sound on, then clears the
            // flag.
            if (externalMusic)
            {
                MediaPlayer.Pause();
                SoundManager.Instance.SetEnable(true);
                FGModeManager.Instance.setMode("ModeMainMenu");
                externalMusic = false;
            }
            else
            {
                // Sound stays enabled, but the effects volume, and the music volume when the game
                // owns the player, drop to zero.
                SoundManager.Instance.SetEnable(true);

                if (MediaPlayer.GameHasControl)
                    SoundManager.Instance.SetMusicVolume(0.0f);
                SoundManager.Instance.SetSFXVolume(0.0f);

                FGModeManager.Instance.setMode("ModeMainMenu");
            }
        }

        //************************************************************************
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            GraphicsDevice gd = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            Microsoft.Xna.Framework.Graphics.GraphicsDeviceExtensions.SetSharingMode(gd, true);

            SoundManager.Instance.PlaySound(SoundManager.Sounds.eMenuOpen);

            // GameHasControl is false while outside music plays; this chooses the question text
            // and the button behaviour.
            if (MediaPlayer.GameHasControl)
            {
                title.SetText(Localization.Instance.GetString("S_ENBL_SOUND"));
            }
            else
            {
                externalMusic = true;
                title.SetText(Localization.Instance.GetString("S_CONT_PLAY_MUSIC"));
            }

            base.OnNavigatedTo(e);
        }

        //************************************************************************
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            GraphicsDevice gd = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            // Hands the device back from XNA when the page is left.
            Microsoft.Xna.Framework.Graphics.GraphicsDeviceExtensions.SetSharingMode(gd, false);

            base.OnNavigatedFrom(e);
        }


        // ****************************************************
        void timer_Draw(object sender, GameTimerEventArgs e)
        {
            GraphicsDevice gd = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            // Clouds are drawn before the layout in the same batch, so the UI appears over them.
            gd.Clear(new Color(135, 207, 235));

            spriteBatch.Begin();

            // Draw clouds
            foreach (Rectangle rect in clouds)
                spriteBatch.Draw(cloud, rect, Color.White);

            mainLayout.Draw(spriteBatch, Vector2.Zero);

            spriteBatch.End();
        }

        // ****************************************************
        void timer_Update(object sender, GameTimerEventArgs e)
        {
            List<GestureSample> gestures = new List<GestureSample>();
            // Drains every pending gesture so none carry into later frames; positions beyond 800
            // by 480 are dropped.
            while (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                if (gesture.Position.Y > 480)
                    continue;
                if (gesture.Position.X > 800)
                    continue;

                gestures.Add(gesture);
            }

            // Whenever the media player is not playing, the page collapses and switches to the
            // main menu without changing any sound setting; gestures read in this tick still reach
            // the layout.
            if (MediaPlayer.State != MediaState.Playing)
            {
                Visibility = Visibility.Collapsed;
                FGModeManager.Instance.setMode("ModeMainMenu");
            }

            foreach (GestureSample gesture in gestures)
                mainLayout.Update(e.ElapsedTime.Milliseconds, gesture, Vector2.Zero);

            mainLayout.UpdateElement(e.ElapsedTime.Milliseconds);

            OnUpdate();
        }

        //************************************************************************
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling blocks the default back navigation, so the back key counts as No.
            e.Cancel = true;
            ButtonNoClick();
        }
    }
}
