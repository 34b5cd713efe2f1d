/*
 * A page that slides vertically between y = 500 (off screen) and y = 345 (on screen) over 500
 * timer units, driven by a four-state machine. StartScrollOn and StartScrollOff start the timer
 * and switch state. UpdateHUDPage must then be called each frame to advance the slide and apply
 * the position through SetPos.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life.UI
{
	public class HUDPage : Element
	{
		public enum HUDPageState
		{
            kTS_OnScreen = 0,
            kTS_OffScreen = 1,

            kTS_ScrollOn = 2,
            kTS_ScrollOff = 3,
		}
        readonly FGTimer m_Timer;

        int m_ScrollOffset;
        /// <summary>
        /// Starts as kTS_OnScreen, the enum's zero value.
        /// </summary>
        HUDPageState m_State;

		public HUDPage(Vector2 pos, Vector2 size)
			:base(pos, size)
		{
			m_Timer = new FGTimer();
		}
		
		public bool IsOnScreen()
		{
			return m_State == HUDPageState.kTS_OnScreen;
		}
		
		public bool IsOffScreen()
		{
			return m_State == HUDPageState.kTS_OffScreen;
		}

		public void UpdateHUDPage(int dt)
        {
            switch(m_State)
            {
                case HUDPageState.kTS_OffScreen:
                {
                    m_ScrollOffset = 500;
                    break;
                }
                case HUDPageState.kTS_OnScreen:
                {
                    m_ScrollOffset = 345;
                    break;
                }
                case HUDPageState.kTS_ScrollOn:
                {
                    if( m_Timer.isOver() )
                    {
                        m_ScrollOffset = 345;
                        m_State = HUDPageState.kTS_OnScreen;
                    }
                    else
                    {
                        // Moves across the 155-pixel gap in proportion to elapsed time, using
                        // integer division: at 250 elapsed the offset is 500 - 77 = 423.
                        m_ScrollOffset = (m_Timer.elapsedTime() * 155) / 500;
                        m_ScrollOffset = 500 - m_ScrollOffset; 
                    }
                    break;
                }
                case HUDPageState.kTS_ScrollOff:
                {
                    // Once the timer reports it is over, the page snaps to its end position and
                    // settles in the resting state.
                    if( m_Timer.isOver() )
                    {
                        m_ScrollOffset = 500;
                        m_State = HUDPageState.kTS_OffScreen;
                    }
                    else
                    {
                        m_ScrollOffset = (m_Timer.elapsedTime() * 155) / 500;
                        m_ScrollOffset = 345 + m_ScrollOffset; 
                    }   
                    break;
                }
            }
            
            SetPos(new Vector2(0.0f, (float)m_ScrollOffset));
		}
		
		public void StartScrollOn()
		{
			// Reversing mid-slide restarts the timer with 500 minus the time already spent. From
			// any other state the timer is not restarted and only the state changes.
			if( m_State == HUDPageState.kTS_OffScreen )
                m_Timer.start(500);
            else if( m_State == HUDPageState.kTS_ScrollOff )
                m_Timer.start(500 - m_Timer.elapsedTime() );

            m_State = HUDPageState.kTS_ScrollOn;
		}

		public void StartScrollOff()
		{
			if( m_State == HUDPageState.kTS_ScrollOn )
                m_Timer.start(500 - m_Timer.elapsedTime() );
            else if( m_State == HUDPageState.kTS_OnScreen )
                m_Timer.start(500);
				
            m_State = HUDPageState.kTS_ScrollOff;
		}
		
		/// <summary>
		/// Only records the state and offset; the page moves on the next UpdateHUDPage.
		/// </summary>
		public void ForceOnScreen()
		{
			m_State = HUDPageState.kTS_OnScreen;
			m_ScrollOffset = 345;
		}
	}
}
