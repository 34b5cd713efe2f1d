/*
 * Shows a horizontally scrolling row of language buttons. Tapping one sets the engine language and
 * pops this mode. A per-frame timer handler shows or hides the left and right arrows from the
 * scroll offset, and the manipulation handlers work out a snap distance when a drag ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using Game = Microsoft.Xna.Framework.Game;

namespace GameOfLife.Life
{
    public partial class ModeChooseLanguage : LifeMode
    {
        /// <summary>
        /// Set when a drag ends and cleared when a new one starts. m_autoScrollOffset holds the
        /// distance computed for that snap.
        /// </summary>
        bool m_autoScroll = false;
        int m_autoScrollOffset = 0;

        public ModeChooseLanguage()
        {
           InitializeComponent();

			timer.Update += new System.EventHandler<GameTimerEventArgs>(OnUpdate);
			
        }

        #region EventHandlers
        
        /// <summary>
        /// Any sender not matched below falls back to UK English, so the mode is popped with some
        /// language set.
        /// </summary>
        private void buttonLang_Click(object sender, RoutedEventArgs e)
        {
            if (sender == buttonDE)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.German);
            else if (sender == buttonES)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Spanish);
            else if (sender == buttonFR)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.French);
            else if (sender == buttonIT)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Italian);
            else if (sender == buttonEN)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.EnglishUK);
            else if (sender == buttonRU)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Russian);
            else if (sender == buttonBR)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Brazilian);
            else if (sender == buttonCH)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Chinese);
            else if (sender == buttonJA)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Japan);
            else if (sender == buttonKR)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Korean);
            else if (sender == buttonPL)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Polish);
            else if (sender == buttonPR)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Portugal);
            else if (sender == buttonCO)
                LifeEngine.Instance.setLanguage(LifeEngine.Language.Columbian);
            else
                LifeEngine.Instance.setLanguage(LifeEngine.Language.EnglishUK);
            
            FGModeManager.Instance.popMode();
        }
        #endregion

		private void OnUpdate(object sender, GameTimerEventArgs e)
		{
			// The left arrow hides only at offset 0. The right arrow hides once the offset reaches
			// the scrollable width.
			if (Scroll.HorizontalOffset == 0)
				arrowLeft.Visibility = Visibility.Collapsed;
			else
				arrowLeft.Visibility = Visibility.Visible;
			
			if (Scroll.HorizontalOffset >= Scroll.ScrollableWidth)
				arrowRight.Visibility = Visibility.Collapsed;
			else
				arrowRight.Visibility = Visibility.Visible;
			
			// Runs the base mode's per-frame update after the arrows are set.
			OnUpdate();
		}
		
		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			// Back on this screen creates a new XNA Game and calls Exit on it instead of passing
			// the event to the base handler.
			Microsoft.Xna.Framework.Game game = new Microsoft.Xna.Framework.Game();
			game.Exit();
		}
		private void ScrollViewer_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            m_autoScroll = true;
            // Snapping works on 190-pixel slots. Offset 500 is 120 into a slot, which is above 95,
            // so the snap offset is 200 - 120 = 80. Offset 400 is 20 into a slot, so the snap
            // offset is -20.
            int offsetFromStart = (int)Scroll.HorizontalOffset % 190;
            if (offsetFromStart > 95)
            {
                m_autoScrollOffset = 200 - offsetFromStart;
            }
            else
            {
                m_autoScrollOffset = 0 - offsetFromStart;
            }
        }

        private void Scroll_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            m_autoScroll = false;
        }
    
    
    }

	
}
