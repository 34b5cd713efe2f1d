/*
 * Shows a popup of up to six small career cards and waits for the player to pick one or two of
 * them. The constructor builds the fixed layout: background, framed popup, header, title and stop
 * sign. init must run before each showing because it rebuilds the card list, sets the title and
 * raises LifeEngine's ShowingSmallCards flag. Update passes taps to the cards and counts the
 * picks; once enough are made it changes the game or board state, clears the flag and starts a 500
 * ms timer. When the timer expires, Update calls StartAnimDown. Draw paints the layout and then
 * each card, offset by m_pos.
 */
using System.Collections.Generic;
using System.Threading;
using GameOfLife.Life.Templates;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public class ModeChooseSmallCardsNew : LifeModeNew
    {
        /// <summary>
        /// Measures the delay between the final pick and StartAnimDown.
        /// </summary>
        private readonly FGTimer m_closeTimer;
        private readonly List<SmallCardTemplate> m_smallCards;
        private readonly Text m_title;
        /// <summary>
        /// Sets how many picks close the popup: one for eNormalCareer and two for eCollegeCareer.
        /// With any other value, taps never close it.
        /// </summary>
        private CareerCard.CareerType m_cardChooseMode;
        private int m_cardsNum;
        private int m_click;
        /// <summary>
        /// Set when the required picks are made and cleared when the timer expires. While it is
        /// set, taps are no longer passed to the cards.
        /// </summary>
        private bool m_closePopup;
        /// <summary>
        /// When set, a normal-career pick leaves the game state unchanged instead of moving to
        /// kStateShowJob.
        /// </summary>
        private bool m_lostJob;
        private Image m_tab;

        public ModeChooseSmallCardsNew()
        {
            // Cards are drawn and hit-tested relative to m_pos. The starting y of 480 matches the
            // height of the 800x480 main layout.
            m_pos = new Vector2(0, 480);
            m_smallCards = new List<SmallCardTemplate>();
            m_closeTimer = new FGTimer();

            m_mainLayout = new Element(Vector2.Zero, new Vector2(800, 480));

            string fontToUse = "georgiaSmallBold";
            // The Japanese, Korean and both Chinese UI cultures get the helvetica title font;
            // every other culture keeps georgiaSmallBold.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" ||
                Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" ||
                Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
                Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
            {
                fontToUse = "helvetica";
            }

            m_title = new Text(new Vector2(160, 83), new Vector2(480, 10), Color.White,
                                "", Text.eTextStyle.orangeBorderAndShadow,
                                Text.eTextAligment.center, fontToUse, 0, true);

            m_mainLayout.AddChild(new LifeScreenBG(false));

            //popup
            Vector2 popupPos = new Vector2(150, 40);

            //popup height/width.
            int popupWidth = 500;
            int popupHeight = 440;

            // The edge pieces are sized from popupWidth and popupHeight. For example, the left
            // edge is 440 - 114 = 326 tall, and the bottom strip starts at x 206 and is 500 - 112
            // = 388 wide.
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(0, 68),
                new Vector2(21, popupHeight - 114), "ui/ChoosePopupLeft",
                Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(0, popupHeight - 56),
                new Vector2(56, 56), "ui/ChoosePopupLeftBottom",
                Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(popupWidth - 32, 68),
                new Vector2(32, popupHeight - 114), "ui/ChoosePopupRight",
                Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(popupWidth - 56, popupHeight - 56),
                new Vector2(56, 56), "ui/ChoosePopupRightBottom",
                Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(56, popupHeight - 56),
                new Vector2(popupWidth - 112, 56), "ui/ChoosePopupBottom",
                Image.eImageStyle.normal));
            // The middle fill sits at (171, 108) and spans 447 by 316. It is a Button with empty
            // text rather than an Image.
            m_mainLayout.AddChild(new Button(popupPos + new Vector2(21, 68),
                new Vector2(popupWidth - 53, popupHeight - 124),
                Color.White, Color.White, "",
                "ui/ChoosePopupMid", "", Image.eImageStyle.normal, Text.eTextStyle.normal,
                Text.eTextAligment.center, "georgiaSmall"));
            m_mainLayout.AddChild(new Image(popupPos, new Vector2(68, 78),
                "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            // The top strip starts at x 218 and is 364 wide. The right-top corner begins at x 582,
            // so the three top pieces cover the full 500 width.
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(68, 0),
                new Vector2(popupWidth - 136, 78), "ui/ChoosePopupTop",
                Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(popupPos + new Vector2(popupWidth - 68, 0),
                new Vector2(68, 78), "ui/ChoosePopupRightTop",
                Image.eImageStyle.normal));
            //popup

            m_mainLayout.AddChild(new Image(popupPos + new Vector2(18, 40),
                new Vector2(popupWidth - 44, 60), "ui/ChoosePopupHeaderBackground",
                Image.eImageStyle.normal));
            m_mainLayout.AddChild(m_title);

            m_mainLayout.AddChild(new Image(new Vector2(30, 60), new Vector2(220, 220), "ui/stopSign",
                Image.eImageStyle.normal));
        }

        /// <summary>
        /// At most six cards are laid out, three on the top row and three on the bottom, each 125
        /// pixels apart starting at x = 220. For example, card index 4 sits at (345, 295).
        /// </summary>
        public void init(CareerCard.CareerType mode, int cardNum, bool lostJob = false)
        {
            Vector2 pos;

            // Together with the +10 in each X below, this puts the first column at x 220.
            int off = 210;

            m_cardsNum = cardNum;
            // The stored count is capped at six, the number of layout slots. The loop below
            // applies the same cap to cardNum itself.
            if (m_cardsNum > 6)
            {
                m_cardsNum = 6;
            }

            m_cardChooseMode = mode;
            m_click = 0;
            m_closePopup = false;
            m_lostJob = lostJob;

            // Clearing first stops repeated init calls from stacking cards on top of earlier ones.
            m_smallCards.Clear();

            // The spinner stays disabled while the popup is open; this mode never turns it back on
            // itself.
            Spinner.Instance.SetEnable(false);

            // Every mode other than eNormalCareer gets the two-careers title.
            if (mode == CareerCard.CareerType.eNormalCareer)
            {
                m_title.SetText(Localization.Instance.GetString("S_CHOOSE_ONE_CAREER"));
            }
            else
            {
                m_title.SetText(Localization.Instance.GetString("S_CHOOSE_TWO_CAREERS"));
            }

            // Indices 0 to 2 fill the top row at y 170, and indices 3 to 5 reuse the same x
            // positions at y 295.
            for (int i = 0; i < (cardNum > 6 ? 6 : cardNum); i++)
            {
                if (i < 3)
                {
                    pos.X = (i*125 + 10 + off);
                    pos.Y = 170;
                }
                else
                {
                    pos.X = ((i - 3)*125 + 10 + off);
                    pos.Y = 295;
                }

                // Each card is 90 by 125, which leaves a 35-pixel gap between columns that are 125
                // apart.
                SmallCardTemplate pTemp = new SmallCardTemplate(pos, new Vector2(90, 125));
                m_smallCards.Add(pTemp);
            }

            // Update clears this flag again once the required number of picks is reached.
            LifeEngine.Instance.ShowingSmallCards = true;

            // The base init runs only after the cards and title are ready.
            base.init();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            for (int i = 0; i < m_smallCards.Count; i++)
            {
                // The cards are drawn after the base layout, each offset by the mode's current
                // position.
                m_smallCards[i].Draw(spriteBatch, m_pos);
            }
        }


        public override void Update(int dt, List<GestureSample> gestures)
        {
            // The count includes every card whose m_pressed flag is set, not just the one tapped.
            // In college mode, this is how the second pick brings the count to 2.
            int pressed = 0;
            foreach (GestureSample gs in gestures)
            {
                if (gs.GestureType == GestureType.Tap)
                {
                    //count how many cards have been pressed
                    if (!m_closePopup)
                    {
                        for (int i = 0; i < m_smallCards.Count; i++)
                        {
                            // The third argument tells the card whether it is in the top row.
                            m_smallCards[i].Update(gs.Position, m_pos, i < 3);
                            if (m_smallCards[i].m_pressed)
                            {
                                pressed++;
                            }
                        }
                    }

                    // A normal career closes after one pick and a college career after two. The
                    // state change to kStateShowJob is skipped when this popup was opened for a
                    // lost job.
                    if (pressed == 1 && m_cardChooseMode == CareerCard.CareerType.eNormalCareer)
                    {
                        m_closePopup = true;
                        m_closeTimer.start(500);
                        if (!m_lostJob)
                        {
                            LifeEngine.Instance.Game.setCurrState(ModeGame.State.kStateShowJob);
                        }
                        LifeEngine.Instance.Game.m_modeChooseCareer.m_finished = false;
                        LifeEngine.Instance.ShowingSmallCards = false;
                    }
                    else if (pressed == 2 && m_cardChooseMode == CareerCard.CareerType.eCollegeCareer)
                    {
                        m_closePopup = true;
                        m_closeTimer.start(500);
                        // If the board was in kShowingSmallCardsChange, it moves to
                        // kChangingCareers; otherwise it moves to kChooseCollegeCareer. The state
                        // is set before chooseCollegeCareer is called.
                        Board.Instance.setCurrState(Board.Instance.getState() == Board.State.kShowingSmallCardsChange ? Board.State.kChangingCareers : Board.State.kChooseCollegeCareer);
                        Board.Instance.chooseCollegeCareer();
                        LifeEngine.Instance.ShowingSmallCards = false;
                    }
                }
            }

            // The popup stays on screen for the 500 ms timer so the chosen card is visible before
            // the slide-down animation starts.
            if (m_closePopup && m_closeTimer.isOver())
            {
                // Clearing the flag first makes StartAnimDown run only once per close.
                m_closePopup = false;

                StartAnimDown();
            }

            // The base update runs after this mode has handled the taps and the timer.
            base.Update(dt, gestures);
        }

        /// <summary>
        /// Back is routed to the pause menu, and returning false leaves the popup open.
        /// </summary>
        public override bool OnBackKey()
        {
            LifeEngine.Instance.Game.buttonPause_Click();
            return false;
        }
    }
}
