/*
 * Builds a career card popup as a child element. The constructor lays out a frame of corner, edge
 * and middle images around a fixed local origin. The middle is a Button, whose click SetOnClick
 * forwards. SetupCard loads the icon and adds the title, cash, max, tax and header texts. Draw
 * renders the children, then the icon on top. SetupCard must run before Draw, since m_icon is only
 * loaded there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;
using GameOfLife.Life.UI;
using System.Windows;

namespace GameOfLife.Life.Templates
{
    public class CareerCardTemplate : Element
    {
        private readonly Button bg;
        private Text m_cash;
        private Texture2D m_icon;
        private Text m_maxCash;

        private Text m_taxes;

        private Text m_title;
        private readonly Vector2 m_iconPos = new Vector2(100f, -45f);

        public CareerCardTemplate(Vector2 pos, Vector2 size)
            : base(pos, size)
        {
            ContentManager content = (Application.Current as GameOfLife.App).Content;
            
            // The pos passed in has already gone to the base constructor as this card's position.
            // From here on, pos is the frame's local origin, relative to that position.
            pos = new Vector2(50f, -75f);
            int width = 300;
            int height = 455;


            // The corners are fixed size, and the edges stretch to fill the rest. For example, the
            // top strip starts 68 in and is 300-136 = 164 wide. The side strips start 68 down and
            // are 455-114 = 341 tall.
            AddChild(new Image(pos, new Vector2(68f, 78f), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(68f, 0f), new Vector2(width - 136, 78f), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(width - 68, 0f), new Vector2(68f, 78f), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(0f, 68f), new Vector2(21f, height - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(0f, height - 56), new Vector2(56f, 56f), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(width - 32, 68f), new Vector2(32f, height - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(width - 56, height - 56), new Vector2(56f, 56f), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(56f, height - 56), new Vector2(width - 112, 56f), "ui/ChoosePopupBottom", Image.eImageStyle.normal));

            // The middle image is a Button, so the card's click area covers the inside of the
            // frame, not its border.
            bg = new Button(pos + new Vector2(21f, 68f), new Vector2(width - 53, height - 124),
                            Color.White, Color.White, "", "ui/ChoosePopupMid", "",
                            Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
            AddChild(bg);
            // Added after bg, so it is drawn over the button.
            AddChild(new Image(pos + new Vector2(17f, 40f), new Vector2(width - 43, 45f), "ui/ChoosePopupHeaderBackground", Image.eImageStyle.normal));
        }

        public void SetOnClick(Action onClick)
        {
            bg.SetOnClick(onClick);
        }
        
        public void SetupCard(string iconName, string title, string cash, string max, string taxes)
        {            
            ContentManager content = (Application.Current as GameOfLife.App).Content;
            m_icon = content.Load<Texture2D>(iconName);
            
            m_title = new Text(new Vector2(65f, 158f), new Vector2(270f, 40f),
                                   Color.FromNonPremultiplied(2, 151, 215, 255), title, Text.eTextStyle.normal,
                                   Text.eTextAligment.center, "georgiaBold", 0, false);

            m_cash = new Text(new Vector2(0f, 236f), new Vector2(400f, 40f),
                              Color.FromNonPremultiplied(2, 151, 215, 255), cash, Text.eTextStyle.normal,
                              Text.eTextAligment.center, "georgiaBold", 0, false);

            m_maxCash = new Text(new Vector2(0f, 272f), new Vector2(400f, 40f),
                                 Color.FromNonPremultiplied(2, 151, 215, 255), Localization.Instance.GetString("S_MAX") + max,
                                 Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false);
            
            m_taxes = new Text(new Vector2(0f, 303f), new Vector2(400f, 40f),
                               Color.FromNonPremultiplied(2, 151, 215, 255), Localization.Instance.GetString("S_TAX") + taxes,
                               Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall", 0, false);

            // Each call appends new children, so calling SetupCard twice stacks a second set of
            // texts over the first.
            AddChild(m_title);
            AddChild(m_cash);
            AddChild(m_maxCash);
            AddChild(m_taxes);

            AddChild(new Text(new Vector2(62f, -40f), new Vector2(270f, 60f), Color.White,
                                  Localization.Instance.GetString("S_CAR_SAL"), Text.eTextStyle.orangeBorderAndShadow,
                                  Text.eTextAligment.center, "georgiaSmall", 0, true));
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            base.Draw(spriteBatch, parentPos);
            // The icon ends up at (110, 15) from the card's position, because m_iconPos (100, -45)
            // plus (10, 60) gives that offset. It is drawn at 0.9 scale after the children, so it
            // is not clipped by the frame.
            spriteBatch.Draw(m_icon, parentPos + m_pos + m_iconPos + new Vector2(10, 60), null, Color.White, 0f, Vector2.Zero, 0.9f,
                             SpriteEffects.None, 1f);
        }
    }
}
