/*
 * Shows career cards in a full-screen panel that closes itself through StartAnimDown. ShowJob
 * presents a single card, and SetCards offers two cards to pick from. A close is started in one of
 * three ways: a card click, a pick in two-card mode, or the timer armed by init running out.
 * UpdateAnim sets m_justClosed once the animation stops, and other code can poll it.
 * init(duration) decides whether the timer or a click closes a single card, so it needs to run
 * before ShowJob.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Windows;
using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life {
public class ModeChooseCareerNew : LifeModeNew {
    private readonly Element cards;
    private readonly FGTimer m_timer;
    private CareerCardTemplate leftCard;
    private int m_currCard;
    private string m_currency;
    public bool m_justClosed;
    private int m_numCards;
    private bool m_onTimer;
    private string m_thousandSep;
    private bool m_wasPaused;
    private CareerCardTemplate rightCard;

    public ModeChooseCareerNew()
    {
        // The timer is polled in Update only while m_onTimer is set.
        m_timer = new FGTimer();
        m_pos = new Vector2(0, 480);
        //add the background container
        m_mainLayout = new Element(Vector2.Zero, new Vector2(800, 480));

        m_mainLayout.AddChild(new LifeScreenBG(true));

        cards = new Element(Vector2.Zero, Vector2.Zero);
        m_mainLayout.AddChild(cards);
    }

    public override void Draw(SpriteBatch spriteBatch)
    {
        base.Draw(spriteBatch);
    }

    public override void Update(int dt, List<GestureSample> gestures)
    {
        // The !m_anim check stops StartAnimDown from being called again every frame while the
        // close animation is already running.
        if (m_onTimer && m_timer.isOver() && !m_anim) {
            StartAnimDown();
        }
        base.Update(dt, gestures);
    }

    /// <summary>
    /// A duration of zero or less leaves the timer off, so a single card then closes only when
    /// clicked.
    /// </summary>
    public void init(int duration)
    {
        m_onTimer = false;
        if (duration > 0) {
            m_timer.start(duration);
            m_onTimer = true;
        }
        base.init();
    }

    /// <summary>
    /// Raises m_justClosed on any update where base.UpdateAnim leaves m_anim false, and nothing
    /// here clears it again.
    /// </summary>
    public override void UpdateAnim(int dt)
    {
        base.UpdateAnim(dt);
        if (!m_anim) {
            m_justClosed = true;
        }
    }

    public void ShowJob(CareerCard pJobCard)
    {
        cards.DestroyChildren();
        m_numCards = 1;
        leftCard = null;
        rightCard = null;
        // The x of 207 puts the single 400-wide card near the middle of the 800-wide layout.
        leftCard = new CareerCardTemplate(new Vector2(207, 100), new Vector2(400, 400));
        PopulateCardFrame(pJobCard, leftCard);
        // When a timer runs, the card gets no click handler, so only the timer can close it.
        if (!m_onTimer) {
            leftCard.SetOnClick(StartAnimDown);
        }
        cards.AddChild(leftCard);
        Activate();
    }

        private void OnLeftCardClick() {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            LifeEngine.Instance.SetHackVal(0);
            StartAnimDown();
        }

        /// <summary>
        /// Records 1 for the right card, matching the 0 recorded for the left one, before the panel
        /// closes.
        /// </summary>
        private void OnRightCardClick() {
            SoundManager.Instance.PlaySound(SoundManager.Sounds.eFrontendSelect, false);
            LifeEngine.Instance.SetHackVal(1);
            StartAnimDown();
        }

        /// <summary>
        /// Both cards get click handlers, so neither ShowJob's timer check nor its Activate call
        /// applies here.
        /// </summary>
        public void SetCards(CareerCard pFirstCard, CareerCard pSecondCard) {
            cards.DestroyChildren();
            leftCard = null;
            rightCard = null;
            leftCard = new CareerCardTemplate(new Vector2(25, 100), new Vector2(400, 400));
            PopulateCardFrame(pFirstCard, leftCard);

            rightCard = new CareerCardTemplate(new Vector2(375, 100), new Vector2(400, 400));
            PopulateCardFrame(pSecondCard, rightCard);

            cards.AddChild(leftCard);
            cards.AddChild(rightCard);
            leftCard.SetOnClick(OnLeftCardClick);
            rightCard.SetOnClick(OnRightCardClick);
        }

        private void PopulateCardFrame(CareerCard pCard, CareerCardTemplate pFrame) {
            // A non-positive m_maxSalary shows the localized "S_NONE" text in the max salary slot
            // instead of an amount.
            if (pCard.m_maxSalary > 0) {
                pFrame.SetupCard("ui/" + pCard.m_pGuiImage, Localization.Instance.GetString(pCard.m_pTitle),
                    ModeChoosePlayer.getMoneyString(pCard.m_salary),
                    ModeChoosePlayer.getMoneyString(pCard.m_maxSalary),
                    ModeChoosePlayer.getMoneyString(pCard.m_taxes));
            } else {
                pFrame.SetupCard("ui/" + pCard.m_pGuiImage, Localization.Instance.GetString(pCard.m_pTitle),
                    ModeChoosePlayer.getMoneyString(pCard.m_salary),
                    Localization.Instance.GetString("S_NONE"),
                    ModeChoosePlayer.getMoneyString(pCard.m_taxes));
            }
        }

        /// <summary>
        /// Opens the game's pause handling and returns false.
        /// </summary>
        public override bool OnBackKey() {
            LifeEngine.Instance.Game.buttonPause_Click();
            return false;
        }
    }
}
