using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;

namespace GameOfLife.Life
{
	// Lets the human player buy a long-term investment: one of the numbers no other player holds
	public class ModeInvestmentNew : LifeModeNew
	{
		private const int kNumNumbers = 9;		// the numbers 1 to 9, stored as 0 to 8 like the AI's pick
		private const int kFreeNumber = 4;		// m_investNums value of a number nobody holds

		UI.Text 	m_title;
		UI.Text 	m_prompt;
		UI.Button 	buttonBuy;
		UI.Element 	m_cardHolder;
		LTITemplate m_ltiCard;
		private readonly UI.Button[] m_numButtons = new UI.Button[kNumNumbers];

		private Player 	m_pPlayer;
		private int[] 	m_pInvestNums;
		private bool 	m_fromStatus;		// opened over the status screen rather than from the HUD
		private int 	m_currSelect;

		public ModeInvestmentNew()
		{
			m_pos = new Vector2(0f, 480f);

			m_mainLayout = new Element(Vector2.Zero, Vector2.Zero);
			m_mainLayout.AddChild(new LifeScreenBG(true));

			m_title = new UI.Text(new Vector2(0, 30), new Vector2(800, 50), Color.White, Localization.Instance.GetString("LTI_TITLE"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "georgiaBold", 0, false);
			m_prompt = new UI.Text(new Vector2(360, 80), new Vector2(420, 50), Color.Black, "", Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false);
			m_cardHolder = new Element(Vector2.Zero, Vector2.Zero);
			m_mainLayout.AddChild(m_title);
			m_mainLayout.AddChild(m_prompt);
			m_mainLayout.AddChild(m_cardHolder);

			// three rows of three numbers
			for (int i = 0; i < kNumNumbers; i++)
			{
				int num = i;
				m_numButtons[i] = new UI.Button(new Vector2(400 + (i % 3) * 130, 140 + (i / 3) * 80), new Vector2(120, 80), Color.White, Color.White, (i + 1).ToString(), "ui/button", "", UI.Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");
				m_numButtons[i].SetTextOffset(new Vector2(0.0f, 22.0f));
				m_numButtons[i].SetOnClick(() => buttonNumber_Click(num));
				m_mainLayout.AddChild(m_numButtons[i]);
			}

			buttonBuy = new UI.Button(new Vector2(500, 390), new Vector2(196, 96), Color.White, Color.White, Localization.Instance.GetString("S_BUY_LTI"), "ui/button", "", UI.Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgia");
			buttonBuy.SetTextOffset(new Vector2(0.0f, 30.0f));
			buttonBuy.SetOnClick(buttonBuy_Click);
			m_mainLayout.AddChild(buttonBuy);
		}

		public void init(Player pPlayer, int[] investNums, bool fromStatus)
		{
			m_pPlayer = pPlayer;
			m_pInvestNums = investNums;
			m_fromStatus = fromStatus;
			m_currSelect = -1;

			m_cardHolder.DestroyChildren();
			m_ltiCard = new LTITemplate(new Vector2(40, 20), new Vector2(256, 256), (Car.Color)pPlayer.getCarColor(), 0);
			m_cardHolder.AddChild(m_ltiCard);

			// a player holds one investment at most; the numbers held by others stay greyed out
			for (int i = 0; i < kNumNumbers; i++)
			{
				bool free = investNums[i] == kFreeNumber && !pPlayer.hasInvestment();
				m_numButtons[i].SetEnable(free);
				m_numButtons[i].SetImgColour(free ? Color.White : new Color(128, 128, 128, 128));
			}

			if (pPlayer.hasInvestment())
			{
				m_ltiCard.SetNumber(pPlayer.getInvestment());
				m_prompt.SetText(Localization.Instance.GetString("S_ALREADY_INVESTED"));
			}
			else
			{
				m_prompt.SetText(Localization.Instance.GetString("LTI_PROMPT"));
			}
			buttonBuy.SetVisible(false);

			base.init();
		}

		private void buttonNumber_Click(int num)
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			m_currSelect = num;
			m_ltiCard.SetNumber(num);
			m_prompt.SetText(Localization.Instance.GetString("S_WANT_LTI"));
			buttonBuy.SetVisible(true);
		}

		// The same purchase the computer players make in ModeGame
		private void buttonBuy_Click()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect);
			m_pPlayer.setInvestment(m_currSelect);
			m_pPlayer.transactCash(-ModeGame.kInvestmentCost);
			m_pInvestNums[m_currSelect] = m_pPlayer.getCarColor();
			buttonBuy.SetVisible(false);
			StartAnimDown();

			// opened from the HUD: give the turn back, as ModeGame does when back closes it
			if (!m_fromStatus)
			{
				ModeGame game = LifeEngine.Instance.Game;
				if (game.m_currState == ModeGame.State.kStatePowerBar)
					Spinner.Instance.SetEnable(true);
				game.HUD.ShowHud();
			}
		}

		public override void Update(int dt, List<GestureSample> gestures)
		{
			if (m_activated == false)
			{
				return;
			}
			base.Update(dt, gestures);
		}

		/// <summary>
		/// Over the status screen back closes just this overlay. From the HUD it returns false and
		/// ModeGame closes it and gives the turn back.
		/// </summary>
		public override bool OnBackKey()
		{
			if (!m_fromStatus)
				return false;
			StartAnimDown();
			return true;
		}
	}
}
