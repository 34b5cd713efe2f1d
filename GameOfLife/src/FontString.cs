/*
 * Stores a piece of text with its font, scale and color, and works out its scaled pixel width and
 * an optional vertical offset once, at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife
{
    class FontString
    {
        SpriteFont m_sfFont;
        string m_strText;
        float m_fScale;
        int m_iWidth;
        int m_iYAdjustment;

        Color m_cColor;

        public FontString(SpriteFont sfFont, string strText, float fScale, Color cColor, bool fYAdjust)
        {
            // Only these four one-character strings count as special, and only when a Y adjustment
            // is requested.
            bool fIsSpecialChar = (fYAdjust && (strText == "*" || strText == "-" || strText == "," || strText == "+"));

            m_sfFont = sfFont;
            m_strText = strText;
            m_fScale = fScale;
            m_cColor = cColor;
            m_iWidth = (int)(m_sfFont.MeasureString(m_strText).X * m_fScale);

            // The scale ratio cancels to one over the divisor, so the offset is the scaled text
            // height over 4.8 for special characters or 3.0 otherwise: height 40 at scale 1.5
            // gives 20, or 12 for "*".
            m_iYAdjustment = (fYAdjust ? ((int)(m_sfFont.MeasureString(m_strText).Y * m_fScale * ((m_fScale) / (m_fScale * (fIsSpecialChar ? 4.8f : 3.0f))))) : 0);
        }

        public SpriteFont Font
        {
            get { return m_sfFont; }
        }

        public string Text
        {
            get { return m_strText; }
        }

        public float Scale
        {
            get { return m_fScale; }
        }

        public Color TextColor
        {
            get { return m_cColor; }
        }

        public int Width
        {
            get { return m_iWidth; }
        }

        public int YAdjustment
        {
            get { return m_iYAdjustment; }
        }
    }
}
