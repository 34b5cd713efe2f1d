/*
 * Measures a countdown in integer milliseconds against a Stopwatch, or against another timer's
 * elapsed time when a super timer is set. start records the duration and places start and end
 * marks on that clock. pause freezes elapsed time and resume rebuilds the marks from it, so
 * elapsedTime and remainingTime read the frozen value or the live clock depending on the paused
 * flag. isOver is true at once while SkipManager is skipping or after stop.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace GameOfLife.Life
{
	// use int to record the time
	public class FGTimer
	{
		
		/// <summary>
		/// A new timer starts paused with zero duration and zero elapsed time, so isOver already
		/// reports true until start is called.
		/// </summary>
		public FGTimer()
		{
			initInternals(true);
			m_superTimer = null;
			m_bWasPaused = false;
			m_timer = new Stopwatch();
			m_stoped = false;
		}
		
		private FGTimer(Boolean bRegister)
		{
			initInternals(bRegister);
		}
		
		~FGTimer()
		{
		}

        /// <summary>
        /// Set a super timer as the time origin
        /// </summary>
        /// <param name="superTimer">FGTimer</param>
		private void setSuperTimer(FGTimer superTimer)
		{
			// Pausing first captures elapsed time on the old clock, then resume rebases the marks
			// on the new clock, so elapsed time carries across the switch; an already paused timer
			// stays paused.
			Boolean needToResume = false;
			if (m_bPaused == false)
			{
				needToResume = true;
				pause();
			}
			m_superTimer = superTimer;
			if (needToResume)
			resume();
		}
		
		private void initInternals(Boolean bRegister)
		{
			m_elapsedTime = 0;
			m_startTime = 0;
			m_original = 0;
			m_endTime = 0;
			m_bPaused = true;
			m_bNeedToRegister = bRegister;
		}
		
		// consider the time ratio
		private void _ConsiderTimeDistortion(ref int time)
		{
			float distortion = 1.0f;
			
			if ((distortion != 1.0f) && (distortion != 0.0f))
				time = (int) (time / distortion);
		
		}

        public void start(int time)
        {
            if (m_bNeedToRegister == true)
            {
                m_bNeedToRegister = false;
            }

            if (SkipManager.Instance.IsSkipping() == true)
            {
                m_stoped = true;
            }
            else
            {
                m_stoped = false;
            }

            _ConsiderTimeDistortion(ref time);

            // Stop then Start does not reset the Stopwatch, so the start mark is the current
            // reading, not zero. Example: start(3000) at reading 500 gives marks 500 and 3500; at
            // 1200 elapsed is 700, remaining 2300.
            m_timer.Stop();
            m_timer.Start();

            m_original = time;
            m_startTime = getCurrentTime();
            m_endTime = m_startTime + m_original;
            m_bPaused = false;
        }


        private void startAt(int time, int startTimeDelta)
        {
            _ConsiderTimeDistortion(ref time);

            // Backdating the start mark makes elapsed begin at startTimeDelta: startAt(2000, 500)
            // at reading 1000 gives start 500, end 2500, elapsed 500.
            m_original = time;
            // for speed up
            m_startTime = getCurrentTime() - startTimeDelta;

            m_endTime = m_startTime + m_original;

            m_bPaused = false;
        }

        private void advance(int time)
        {
            // Moving both marks earlier adds time to elapsed and removes it from remaining while
            // running; resume rebuilds the marks from m_elapsedTime, so on a paused timer the
            // shift is lost.
            m_endTime -= time;
            m_startTime -= time;
        }

        private void pause()
        {
            if( m_bPaused == true )
		        return;
	        m_elapsedTime = getCurrentTime() - m_startTime;
            m_bPaused = true;
            m_timer.Stop();
        }

        private void resume()
        {
            if (m_bPaused == false)
            return;

            m_startTime = getCurrentTime() - m_elapsedTime;
	        m_endTime = m_startTime + m_original;
	        m_bPaused = false;
        }

        public int elapsedTime()
        {
            if (m_bPaused == true)
            return m_elapsedTime;
            else
            return getCurrentTime() - m_startTime;
        }

        public int remainingTime()
        {
            if (m_bPaused == true)
            return (m_original - m_elapsedTime);
            else
            return m_endTime - getCurrentTime();
        }

        private int totalTime()
        {
            return m_original;
        }

        
        public Boolean isOver()
        {         
            if (SkipManager.Instance.IsSkipping())
            {
                return true; 
            }

            if (m_stoped == true)
            {
                return true;
            }

            // Paused timers are over at exactly the duration (>=); running ones only once the
            // clock passes the end mark (>).
            if (m_bPaused == true)
            {
                return (m_elapsedTime >= m_original);
            }
        
            return getCurrentTime() > m_endTime;
        }

        public void stop()
	    {
            m_stoped = true;
	    }

        private Boolean isPaused()
        {
            return m_bPaused;
        }

        private int getCurrentTime()
        {
            if (m_superTimer == null)
            {
                return (int) m_timer.ElapsedMilliseconds;
            }
            else
            {
                return m_superTimer.elapsedTime();
            }
        }

        private void save(BinaryWriter dos)
        {
            // Pausing first makes elapsedTime return the frozen value, and leaves the timer paused
            // after saving.
            pause();
            dos.Write(m_original);
            dos.Write(elapsedTime());
        }

        private void load(BinaryReader dis)
        {
            // Reads in the same order save writes; the marks are not restored, so resume must
            // rebuild them before the timer runs.
            m_original = dis.ReadInt32();
            m_elapsedTime = dis.ReadInt32();
            m_bPaused = true;
        }
        Stopwatch m_timer;
		int	m_original;
        int m_elapsedTime;
        int m_startTime;
        int m_endTime;
        Boolean m_bPaused;
        Boolean m_bNeedToRegister;
        Boolean m_bWasPaused;
        Boolean m_stoped;
		FGTimer m_superTimer;
	}
}
