/*
 * Tracks whether the player is skipping, and collects report strings added while skipping is on.
 * Turning skipping off after it was on plays a sound and marks the skip. HasSkipToProcess then
 * reports true if any strings were gathered, until SkipProcessed clears both.
 */
using System.Collections.Generic;

namespace GameOfLife.Life
{
	public class SkipManager
	{
		public bool m_Skipping;

		private const int UPDATES_BEFORE_STOP_SKIPPING = 0;

		private static SkipManager m_instance;

		private readonly List<string> m_ReportStrings;

		private int m_UpdateCount;

		private bool m_WasSkipped;

		private SkipManager()
		{
			this.m_ReportStrings = new List<string>();
			this.Clear();
		}

		public static SkipManager Instance
		{
			get
			{
				if (SkipManager.m_instance == null)
				{
					SkipManager.m_instance = new SkipManager();
				}
				return SkipManager.m_instance;
			}
		}

		public void Clear()
		{
			this.m_Skipping = false;
			this.m_UpdateCount = -1;
			this.m_WasSkipped = false;
			this.m_ReportStrings.Clear();
		}

		public bool IsSkipping()
		{
			return this.m_Skipping;
		}

		public void SetSkipping(bool skipping, bool forceImmediate)
		{
			bool playSound = false;
			if (this.m_Skipping && !skipping)
			{
				this.m_WasSkipped = true;
				playSound = true;
			}
			this.m_Skipping = skipping;
			if (playSound)
			{
				SoundManager.Instance.PlaySound(SoundManager.Sounds.eGoodSound, false);
			}
		}

		/// <summary>
		/// Counts down only from 0 or above, and Clear sets the count to -1. From 0 it drops to -1
		/// without stopping; skipping stops only on the step from 1 to 0.
		/// </summary>
		public void Update()
		{
			if (this.m_UpdateCount >= 0)
			{
				this.m_UpdateCount--;
				if (this.m_UpdateCount == 0)
				{
					this.SetSkipping(false, true);
				}
			}
		}

		public bool HasSkipToProcess()
		{
			return this.m_ReportStrings.Count > 0 && this.m_WasSkipped;
		}

		public void SkipProcessed()
		{
			this.m_WasSkipped = false;
			this.m_ReportStrings.Clear();
		}

		public void AddToReport(string pReport)
		{
			if (this.IsSkipping())
			{
				this.m_ReportStrings.Add(pReport);
			}
		}

		public List<string> GetRaports()
		{
			return this.m_ReportStrings;
		}
	}
}
