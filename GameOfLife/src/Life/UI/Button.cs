/*
 * A tappable UI element that draws an optional stretched texture with a caption on top and runs a
 * callback on tap. The constructors load the textures and font through the app's content manager.
 * An empty texture name leaves that texture null, and Draw then skips it. Each frame UpdateElement
 * advances the optional pulsing alpha, Update handles taps, and Draw picks texture and colour from
 * the pressed state before placing the caption by alignment. Image alpha (SetAlpha, SetFlick) and
 * text alpha (SetTextAlpha) are kept separately.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life.UI
{
    public class Button : Element
    {
        private string m_Caption;
        private readonly SpriteFont m_font;

        public enum eButtonStyle
        {
            normal,
            borderText,

            flash
        }

        public Texture2D m_textureUp;
        public Texture2D m_textureDown;

        private Color m_textColor;
        /// <summary>
        /// Tint for the texture. Its alpha is set by SetAlpha, SetFlick and the flick pulse in
        /// UpdateElement, none of which touch the caption colour.
        /// </summary>
        private Color m_imgColor = Color.White;
        private readonly Color m_pressedTextColor;
        private Color m_pressedImgColor = Color.White;

        private Vector2 m_textOffset;

        /// <summary>
        /// Screen-space destination for the texture, rewritten in place on every Draw.
        /// </summary>
        private Rectangle tempRect;

        private int m_alpha = 255;

        private readonly Image.eImageStyle m_styleImg;
        private readonly Text.eTextStyle m_styleText;
        private readonly Text.eTextAligment m_textAligment;

        private Action m_func;

        private bool m_pressed;
        private bool m_flick;
        private bool m_enable;

        /// <summary>
        /// Phase in radians of the flick pulse, grown by UpdateElement.
        /// </summary>
        private double m_flickVal;

        public Button(Vector2 pos, Vector2 size, Rectangle touchRect, Color textColor, Color pressedTextColor,
                      String caption = "", String textureUp = "", String textureDown = "",
                      Image.eImageStyle styleImg = Image.eImageStyle.normal, Text.eTextStyle styleText = Text.eTextStyle.normal,
                      Text.eTextAligment textAligment = Text.eTextAligment.center, String fontName = "georgiaSmall")
            : base(pos, size, touchRect)
        {
            m_Caption = caption;

            var Content = (System.Windows.Application.Current as GameOfLife.App).Content;

            m_textureUp = null;
            m_textureDown = null;
            m_enable = true;

            if (textureUp != "")
            {
                // The loaded texture's Name is set to its asset path; the constructor without a
                // touch rectangle does not do this.
                m_textureUp = Content.Load<Texture2D>(textureUp);
                ((GraphicsResource) m_textureUp).Name = textureUp;
            }
            if (textureDown != "")
            {
                m_textureDown = Content.Load<Texture2D>(textureDown);
                ((GraphicsResource) m_textureDown).Name = textureDown;
            }

            m_textColor = textColor;
            m_pressedTextColor = pressedTextColor;

            // The font name is prefixed with "fonts/", so the default loads "fonts/georgiaSmall".
            m_font = Content.Load<SpriteFont>("fonts/" + fontName); //georgiaSmall

            m_styleImg = styleImg;
            m_textAligment = textAligment;
            m_styleText = styleText;
            m_visible = true;
        }

		public Button(Vector2 pos, Vector2 size, Color textColor, Color pressedTextColor,
                      String caption = "", String textureUp = "", String textureDown = "",
                      Image.eImageStyle styleImg = Image.eImageStyle.normal, Text.eTextStyle styleText = Text.eTextStyle.normal,
                      Text.eTextAligment textAligment = Text.eTextAligment.center, String fontName = "georgiaSmall")
            : base(pos, size)
        {
            m_Caption = caption;

            var Content = (System.Windows.Application.Current as GameOfLife.App).Content;

            m_textureUp = null;
            m_textureDown = null;
            m_enable = true;

            if (textureUp != "")
            {
                m_textureUp = Content.Load<Texture2D>(textureUp);
            }
            if (textureDown != "")
            {
                m_textureDown = Content.Load<Texture2D>(textureDown);
            }

            m_textColor = textColor;
            m_pressedTextColor = pressedTextColor;

            m_font = Content.Load<SpriteFont>("fonts/" + fontName); //georgiaSmall

            m_styleImg = styleImg;
            m_textAligment = textAligment;
            m_styleText = styleText;
            m_visible = true;
        }

        public void SetFlick(bool val)
        {
            m_flick = val;
            // Turning flick off restores full opacity; turning it on keeps the current alpha, from
            // which UpdateElement takes over.
            m_alpha = m_flick ? m_alpha : 255;

            m_imgColor.A = (byte)m_alpha;
        }

        public void SetAlpha(float val)
        {
            // Expects 0 to 1; for example 0.5 gives 127.
            m_alpha = (int)(val * 255.0f);

            m_imgColor.A = (byte)m_alpha;
        }

        public void SetAlpha(int val)
        {
            m_alpha = val;

            m_imgColor.A = (byte)m_alpha;
        }

        public void SetEnable(bool val)
        {
            m_enable = val;
        }

        public void SetTextColour(Color color)
        {
            m_textColor = color;
        }

        public void SetTextAlpha(float val)
        {
            // Only the caption's alpha changes; 0 to 1 maps to 0 to 255 as in SetAlpha.
            m_textColor.A = (byte)(val * 255.0f);
        }

        public void SetTextAlpha(byte val)
        {
            m_textColor.A = val;
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            if (!m_visible)
                return;

            Texture2D tex;
            Color col;
            if (m_pressed)
            {
                // When pressed without a down texture, the up texture is reused and only the
                // caption colour changes.
                if (m_textureDown != null)
                {
                    tex = m_textureDown;
                }
                else
                {
                    tex = m_textureUp;
                }
                col = m_pressedTextColor;
            }
            else
            {
                tex = m_textureUp;
                col = m_textColor;
            }

            SpriteEffects spriteEffects = SpriteEffects.None;

            if (m_styleImg == Image.eImageStyle.flipHorizontal)
            {
                spriteEffects = SpriteEffects.FlipHorizontally;
            }

            tempRect.X = m_rectangle.X + (int)parentPos.X;
            tempRect.Y = m_rectangle.Y + (int)parentPos.Y;
            tempRect.Width = m_rectangle.Width;
            tempRect.Height = m_rectangle.Height;

            if (tex != null)
            {
                // The whole texture is stretched into the button's rectangle, offset by the parent
                // position.
                spriteBatch.Draw(tex, tempRect, new Rectangle(0, 0, tex.Width, tex.Height), m_imgColor, 0, new Vector2(0, 0), spriteEffects, 0);
            }

            Vector2 textMeasureSize = m_font.MeasureString(m_Caption);

            Vector2 textPos = Vector2.Zero;
            if (m_textAligment == Text.eTextAligment.center)
            {
                // Centred text on a 200-wide button with an 80-wide caption starts at m_pos.X +
                // 60. In every alignment the caption is top-aligned and placed from m_pos rather
                // than from the texture's rectangle.
                textPos = new Vector2(m_pos.X + (m_size.X / 2.0f - textMeasureSize.X / 2.0f), m_pos.Y);
            }
            else if (m_textAligment == Text.eTextAligment.right)
            {
                textPos = new Vector2(m_pos.X + m_size.X - textMeasureSize.X, m_pos.Y);
            }
            else
            {
                textPos = new Vector2(m_pos.X, m_pos.Y);
            }

            // Border style goes through DrawBorderText, which uses fixed white and black with
            // m_textColor's alpha, so the pressed text colour chosen above does not apply there.
            if (m_styleText == Text.eTextStyle.border)
            {
                DrawBorderText(spriteBatch, m_font, m_Caption, textPos + m_textOffset + parentPos);
            }
            else
            {
                spriteBatch.DrawString(m_font, m_Caption, textPos + m_textOffset + parentPos, col);
            }

            // Children are drawn relative to this button's position.
            base.Draw(spriteBatch, parentPos + m_pos);
        }

        public void SetTextOffset(Vector2 vec)
        {
            m_textOffset = vec;
        }

        public void SetOnClick(Action func)
        {
            m_func = func;
        }

        public void SetText(String text)
        {
            m_Caption = text;
        }

        /// <summary>
        /// Draws the caption eight times in white, one pixel off in each direction, then once in
        /// black at the exact position on top, giving a white outline around black text.
        /// </summary>
        void DrawBorderText(SpriteBatch spriteBatch, SpriteFont font, String text, Vector2 pos)
        {
            spriteBatch.DrawString(font, text, pos + new Vector2(1, 0), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(-1, 0), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(0, 1), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(0, -1), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(1, 1), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(-1, -1), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(-1, 1), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));
            spriteBatch.DrawString(font, text, pos + new Vector2(1, -1), Color.FromNonPremultiplied(255, 255, 255, m_textColor.A));

            spriteBatch.DrawString(font, text, pos, Color.FromNonPremultiplied(0, 0, 0, m_textColor.A));
        }

        public void SetImgColour(Color colour)
        {
            m_imgColor = colour;
        }

        public override void Update(int dt, GestureSample gesture, Vector2 parentPos)
        {
            if (!m_visible)
                return;

            // A tap counts only when the button is visible and enabled and Intersect accepts the
            // gesture position with the parent offset. The callback runs before m_pressed is
            // cleared.
            if (gesture.GestureType == GestureType.Tap && Intersect(gesture.Position, parentPos) && m_enable)
            {
                if (m_func != null)
                {
                    m_func();
                }

                m_pressed = false;
            }

            // Base updates run whether or not the tap hit, but not when hidden.
            base.Update(dt, gesture, parentPos);
        }

        public override void UpdateElement(int dt)
        {
            if (m_flick)
            {
                // The phase grows by 0.1 per call, not per elapsed time, so one pulse from clear
                // to opaque and back takes about 31 calls (pi / 0.1). Taking the absolute value
                // folds the negative half of the sine back: sin(4.0) is about -0.757, giving 192.
                m_flickVal += 0.1;
                m_alpha = (int) ( Math.Sin(m_flickVal) * 255.0 );
                m_alpha = m_alpha >= 0 ? m_alpha : -m_alpha;
                m_imgColor.A = (byte) m_alpha;
            }

            base.UpdateElement(dt);
        }
    }
}
