/*
 * A UI element that draws one texture into its rectangle, offset by the parent position. The
 * texture is either loaded by asset name through the App's content manager or passed in directly.
 * Drawing applies an optional horizontal or vertical flip, a rotation angle and a tint colour
 * whose alpha the SetAlpha methods set. When flick is on, each UpdateElement call pulses the
 * colour, and Draw then passes the parent offset plus this element's position on to the base Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Audio;
using System.Windows;

namespace GameOfLife.Life.UI
{
    public class Image : Element
    {

        public enum eImageStyle
        {
            normal,
            flipHorizontal,
            flipVertical,
        }
        /// <summary>
        /// Opacity from 0 to 255, kept in step with m_color.A.
        /// </summary>
        private int m_alpha = 255;
        protected Color m_color = Color.White;
        private readonly eImageStyle m_style;
        private float m_angle;
        private bool m_flick = false;
        /// <summary>
        /// Phase of the flick pulse; it grows by 0.1 on each update.
        /// </summary>
        private double m_flickVal = 0;

        Texture2D m_texture;
        Rectangle tempRect;
        /// <summary>
        /// An empty textureName leaves the texture null, and Draw then draws nothing.
        /// </summary>
        public Image(Vector2 pos, Vector2 size, string textureName = "", eImageStyle style = eImageStyle.normal)
            : base(pos, size)
        {
            m_texture = null;
            if (textureName != "")
            {
                var game = Application.Current as App;
                ContentManager contentManager = game.Content;
                m_texture = contentManager.Load<Texture2D>(textureName);
            }
            m_style = style;
            m_angle = 0;
        }

        public Image(Vector2 pos, Vector2 size, Texture2D texture, eImageStyle style = eImageStyle.normal)
            : base(pos, size)
        {
            m_texture = texture;
            m_style = style;
            m_angle = 0;
        }
        public void SetAngle(float angle)
        {
            m_angle = angle;
        }
        public void SetTexture(string textureName)
        {
            m_texture = null;
            var game = Application.Current as App;
            ContentManager contentManager = game.Content;
            m_texture = contentManager.Load<Texture2D>(textureName);
        }
        public void SetTexture(Texture2D texture)
        {
            m_texture = texture;
        }

        /// <summary>
        /// Scales 0 to 1 onto 0 to 255 with truncation; for example 0.5 gives 127. Only the alpha
        /// of the tint changes.
        /// </summary>
        public void SetAlpha(float val)
        {
            m_alpha = (int)(val * 255);
            m_color.A = (byte)m_alpha;
        }

        public void SetAlpha(int val)
        {
            m_alpha = val;
            m_color.A = (byte)m_alpha;
        }

        public void SetColor(Color colour)
        {
            m_color = colour;
        }

        /// <summary>
        /// While flick is on, the phase grows by 0.1 per call whatever dt is, and R, G, B and A are
        /// all set to |sin(phase)|·255 truncated. For example, phase 1.0 gives sin ≈ 0.841, so the
        /// value is 214.
        /// </summary>
        public override void UpdateElement(int dt)
        {
            if (m_flick)
            {
                m_flickVal += 0.1;
                m_alpha = (int)(Math.Sin(m_flickVal) * 255);
                m_alpha = m_alpha >= 0 ? m_alpha : -m_alpha;
                m_color.A = (byte)m_alpha;
                m_color.R = (byte)m_alpha;
                m_color.G = (byte)m_alpha;
                m_color.B = (byte)m_alpha;
            }
            base.UpdateElement(dt);
        }

        /// <summary>
        /// Turning flick off sets alpha back to 255; turning it on keeps the current alpha until
        /// the next update.
        /// </summary>
        public void SetFlick(bool val)
        {
            m_flick = val;
            m_alpha = m_flick ? m_alpha : 255;
            m_color.A = (byte)m_alpha;
        }

        /// <summary>
        /// A hidden or textureless image returns before base.Draw, so nothing from the base Draw
        /// runs either.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            if (!m_visible || m_texture == null)
            {
                return;
            }

            SpriteEffects effect = SpriteEffects.None;

            if (m_style == eImageStyle.flipHorizontal)
            {
                effect = SpriteEffects.FlipHorizontally;
            }
            else if (m_style == eImageStyle.flipVertical)
            {
                effect = SpriteEffects.FlipVertically;
            }
            tempRect.X = m_rectangle.X + (int)parentPos.X;
            tempRect.Y = m_rectangle.Y + (int)parentPos.Y;
            tempRect.Width = m_rectangle.Width;
            tempRect.Height = m_rectangle.Height;
            // Only when both width and height are 0 does the image take the texture's own size;
            // for example, a 64×32 texture is drawn at 64×32.
            if (m_rectangle.Width == 0 && m_rectangle.Height == 0)
            {
                tempRect.Width = m_texture.Width;
                tempRect.Height = m_texture.Height;
            }
            // The whole texture is the source. The origin is (0,0), so m_angle (in radians)
            // rotates the image about its top-left corner, and the layer depth is 0.
            spriteBatch.Draw(m_texture,
                    tempRect,
                    new Rectangle(0, 0, m_texture.Width, m_texture.Height),
                    m_color,
                    m_angle,
                    new Vector2(0, 0),
                    effect,
                    0);
            base.Draw(spriteBatch, parentPos + m_pos);
        }


    }
}
