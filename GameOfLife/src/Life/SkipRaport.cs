/*
 * Lists report lines under a title, with a continue button that slides the screen away, as the
 * back key also does. Call Clear before adding a new report's lines. AddToRapport then stacks each
 * line below the previous one inside m_lines.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

using GameOfLife.Life.UI;

namespace GameOfLife.Life
{
	// Shows what happened while turns were skipped (SkipManager's report), one line under another
	public class SkipRaport : LifeModeNew
	{
		UI.Text 	m_title;
		UI.Button 	buttonContinue;
		internal UI.Element m_lines;
		/// <summary>
		/// Top of the next line within m_lines, advanced by each added line's height.
		/// </summary>
		private float m_nextLineY;

		public SkipRaport()
		{
			m_pos = new Vector2(0f, 480f);

			m_mainLayout = new Element(Vector2.Zero, Vector2.Zero);
			m_mainLayout.AddChild(new LifeScreenBG(true));

			m_title = new UI.Text(new Vector2(0, 30), new Vector2(800, 50), Color.White, Localization.Instance.GetString("S_I3D_SUMMARY"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "georgiaBold", 0, false);
			m_lines = new Element(new Vector2(60, 110), new Vector2(680, 270));

			buttonContinue = new UI.Button(new Vector2(302, 390), new Vector2(196, 96), Color.White, Color.White, Localization.Instance.GetString("S_CONTINUE"), "ui/button", "", UI.Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");
			buttonContinue.SetTextOffset(new Vector2(0.0f, 30.0f));
			buttonContinue.SetOnClick(buttonContinue_Click);

			m_mainLayout.AddChild(m_title);
			m_mainLayout.AddChild(m_lines);
			m_mainLayout.AddChild(buttonContinue);
		}

		public void Clear()
		{
			m_lines.DestroyChildren();
			// Resetting the offset makes new lines start again at the top.
			m_nextLineY = 0;
		}

		public void AddToRapport(string line)
		{
			UI.Text text = new UI.Text(new Vector2(0, m_nextLineY), new Vector2(680, 30), Color.Black, line, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false);
			// Uses the created text's own height, so lines of differing height still stack without
			// overlap.
			m_nextLineY += text.GetHeight();
			m_lines.AddChild(text);
		}

		private void buttonContinue_Click()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			StartAnimDown();
		}

		public override void Update(int dt, List<GestureSample> gestures)
		{
			// Input and animation are skipped while the screen is inactive.
			if (m_activated == false)
			{
				return;
			}
			base.Update(dt, gestures);
		}

		public override bool OnBackKey()
		{
			buttonContinue_Click();
			// Returns true to report the key as handled.
			return true;
		}
	}
}
