/*
 * Shows a popup in which the player picks share-the-wealth cards from a grid of small cards. init
 * must run before each showing: it lays out cardNum card templates, up to three per row, and sets
 * the engine flag that the selection is on screen. Update passes each tap to every card and counts
 * the pressed ones. When that count reaches three, it clears the flag, moves the game to the
 * initial share-the-wealth state, and starts a 500 ms timer. When the timer ends, the popup
 * animates down.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;

namespace GameOfLife.Life
{
    public class ModeChooseShareTheWealthCards : LifeModeNew
    {
        private readonly FGTimer m_closeTimer;
        private readonly List<SmallCardTemplate> m_smallCards;

        private readonly Text m_title;

        private int m_cardsNum;
        private int m_click;
        private bool m_closePopup;
        private CardPile m_pCardPile;
        private Player m_player;
        private Image m_tab;

        public ModeChooseShareTheWealthCards()
        {
            // The layer starts at y 480, the height of the 800x480 layout; the cards are drawn and
            // hit-tested relative to this position.
            m_pos = new Vector2(0, 480);
            m_smallCards = new List<SmallCardTemplate>();

            m_closeTimer = new FGTimer();

            m_mainLayout = new Element(Vector2.Zero, new Vector2(800, 480));
            m_title = new Text(new Vector2(180,67), new Vector2(450,10), Color.White, Localization.Instance.GetString("S_CHOOSE_SHARE_THE_WEALTH"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center, "helvetica", 0, false);

            m_mainLayout.AddChild(new LifeScreenBG(false));

            #region background
            // Frame is 500x440 at (150, 40); it uses the same corner and edge layout as the other
            // choice popups, plus a header strip.
            Vector2 pos = new Vector2(150, 40);
            int width = 500, height = 440;

            m_mainLayout.AddChild(new Image(pos + new Vector2(0, 68), new Vector2(21, height - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, height - 56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Image(pos + new Vector2(width - 32, 68), new Vector2(32, height - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(width - 56, height - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Image(pos + new Vector2(56, height - 56), new Vector2(width - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Button(pos + new Vector2(21, 68), new Vector2(width - 53, height - 124), Color.White, Color.White, "", "ui/ChoosePopupMid", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall")); // middle background

            m_mainLayout.AddChild(new Image(pos, new Vector2(68, 78), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(68, 0), new Vector2(width - 136, 78), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(width - 68, 0), new Vector2(68, 78), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(18,40),new Vector2(width-44,60), "ui/ChoosePopupHeaderBackground", Image.eImageStyle.normal));
            #endregion

            m_mainLayout.AddChild(m_title);
            m_mainLayout.AddChild(new Image(new Vector2(40, 50), new Vector2(220, 220), "ui/stopSign", Image.eImageStyle.normal));// deck image
        }

        public void init(CardPile apSTWPile, Player aPlayer, int cardNum)
        {
            Vector2 pos = new Vector2();

            //we want 3 cards in a row, so to make the cards appear centered we move them to the right (corresponding to the number of cards in a line) and spread them
            const int WIDTH_OFFSET = 70;
            // cardNum / 2 is integer division: 6 cards give 70*(6-3) = 210, 4 give 280, and 3 give
            // 350. The cards in a row then start at x = 10 + add_width and are spaced 125 apart.
            int add_width = WIDTH_OFFSET * (6 - cardNum / 2);

            m_cardsNum = cardNum;
            m_click = 0;
            m_player = aPlayer;
            m_pCardPile = apSTWPile;

            // Clearing first means cards from an earlier showing do not stay on screen.
            m_smallCards.Clear();

            for (int i = 0; i < cardNum; i++)
            {
                if (i < 3)
                {
                    pos.X = i * 125 + 10 + add_width;
                    pos.Y = 170;
                }
                else
                {
                    pos.X = (i - 3) * 125 + 10 + add_width;
                    pos.Y = 295;
                }

                SmallCardTemplate card = new SmallCardTemplate(pos, new Vector2(90, 125));

                m_smallCards.Add(card);
            }

            LifeEngine.Instance.ShowingSTWSelection = true;
            
            base.init();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            for (int i = 0; i < m_smallCards.Count; i++)
            {
                m_smallCards[i].Draw(spriteBatch, m_pos);
            }
        }

        public override void Update( int dt, List<GestureSample> gestures )
        {
            int click = 0;
            foreach (GestureSample gs in gestures)
            {
                if (gs.GestureType == GestureType.Tap)
                {
                    // After the third pick, taps no longer reach the cards while the close timer
                    // runs.
                    if (!m_closePopup)
                    {
                        for (int i = 0; i < m_smallCards.Count; i++)
                        {
                            // The last argument tells the card whether it is in the first row;
                            // m_pressed is read after the card has handled the tap.
                            m_smallCards[i].Update(gs.Position, m_pos, i < 3);
                            if (m_smallCards[i].m_pressed)
                                click++;
                        }
                    }

                    // The count covers every card reporting pressed on this tap, so the popup
                    // starts closing when exactly three are pressed.
                    if (click == 3)
                    {
                        m_closePopup = true;
                        m_closeTimer.start(500);

                        LifeEngine.Instance.ShowingSTWSelection = false;
                        LifeEngine.Instance.Game.setCurrState(ModeGame.State.kShowInitialSTW);
                    }
                }
            }
            // After the 500 ms delay the flag is reset, so the slide-down starts only once.
            if (m_closePopup == true && m_closeTimer.isOver() == true)
            {
                m_closePopup = false;
                StartAnimDown();
            }

            base.Update(dt, gestures);
        }

        public override bool OnBackKey()
        {
            // The back key opens the pause menu and returns false.
            LifeEngine.Instance.Game.buttonPause_Click();
            return false;
        }



    }
}
