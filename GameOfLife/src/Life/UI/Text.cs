/*
 * Draws a string in a sprite font inside a rectangle, with optional line wrapping, alignment,
 * outline or shadow effects, and a timed horizontal scroll. The constructor and SetText remove the
 * space between a digit and a following currency marker. When the text measures wider than the
 * element width minus 30, they call DivideText, which inserts newlines and may set the element
 * height to the wrapped height. Draw splits the stored string on newlines every frame and places
 * each row according to the alignment. UpdateElement runs the scroll cycle while scrolling is
 * enabled, moving m_pos itself by 2 pixels per step.
 */
using System;
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;
using System.Collections.Generic;

namespace GameOfLife.Life.UI
{
    public class Text : Element
    {
        /// <summary>
        /// Scroll cycle: pause at the start, move left until m_scrollSize.X is covered, pause at
        /// the end, then move back to zero.
        /// </summary>
        private enum eScrollState 
        {
            eBegining,
            eScrollToEnd,
            eEnd,
            eScrollToBegin,
        }
        public enum eTextStyle
        {
            normal,
            border,
            orangeBorderAndShadow,
            shadow,
        }
        
        public enum eTextAligment
        {
            center,
            left,
            right,
            centerHV,
        }
        
        /// <summary>
        /// The shadow style offsets its gray copy by 2 pixels; the orange style offsets its dim
        /// shadow by 4.
        /// </summary>
        private readonly Vector2 m_shadowOffset = new Vector2(2f, 2f);
        private readonly Vector2 m_shadowOrangeOffset = new Vector2(4f, 4f);

        /// <summary>
        /// Zero means the font's own spacing is used; any other value is written into the loaded
        /// SpriteFont and also sets the row step in Draw.
        /// </summary>
        private readonly int lineSpacing;
        private readonly bool m_centerVercitally;
        private readonly SpriteFont m_font;
        private readonly FGTimer m_scrollTimer;
        private readonly eTextStyle m_style;
        private readonly eTextAligment m_textAligment;

        private string[] lines;
        /// <summary>
        /// Pixels scrolled so far; m_pos.X is shifted by the same amount, so returning this to zero
        /// restores the start position.
        /// </summary>
        private int m_currScrollPos;
        private string m_fontName;
        private bool m_isPopupTxt;
        private eScrollState m_scrollState;
        private bool m_scrollable;
        private string m_text;
        private Color m_textColor;
        private Vector2 m_textOffset;
        private Viewport m_viewport;
        /// <summary>
        /// Becomes true once SetViewport is called; from then on Draw subtracts the viewport's Y
        /// from the parent position.
        /// </summary>
        private bool m_viewportChanged;
        private bool m_wrap; //default true
        /// <summary>
        /// Text size minus element size, set in SetText when scrolling; only X is used, as the
        /// scroll distance.
        /// </summary>
        private Vector2 m_scrollSize = Vector2.Zero;
        /// <summary>
        /// Scratch offset reused by the outline passes in Draw.
        /// </summary>
        private Vector2 tempVector = Vector2.Zero;

        public Text(Vector2 pos, Vector2 size, Color textColor, string caption = "", eTextStyle styleText = eTextStyle.normal, eTextAligment textAligment = Text.eTextAligment.center, string fontName = "georgiaSmall", int lineSpacing = 0, bool centerVertically = false)
            : base(pos, size)
        {
            var content = (Application.Current as App).Content;

            m_font = content.Load<SpriteFont>("fonts/" + fontName);
            m_fontName = fontName;
            // The default of zero leaves the font's spacing untouched.
            if (lineSpacing != 0)
            {
                m_font.LineSpacing = lineSpacing;
            }
            this.lineSpacing = lineSpacing;
            m_textColor = textColor;
            m_text = caption;

            m_style = styleText;

            m_scrollable = false;
            m_scrollTimer = new FGTimer();
            m_scrollState = eScrollState.eBegining;

            // Joins a digit and a following '$' or '€' so wrapping cannot split them; for example
            // "5 $" becomes "5$". The bound Length - 2 keeps i + 2 in range, and the bound is
            // re-read after each removal shortens the string.
            for (int i = 0; i < m_text.Length - 2; i++)
            {
                if (Char.IsDigit(m_text[i]) && m_text[i + 1] == ' ')
                {
                    if (m_text[i + 2] == '$' || m_text[i + 2] == '€')
                    {
                        m_text = m_text.Remove(i + 1, 1);
                    }
                }
            }

            // The same joining applies when a digit, a space and the Cyrillic sequence 'руб'
            // appear together; the space is removed.
            for (int i = 0; i < m_text.Length - 4; i++)
            {
                if (Char.IsDigit(m_text[i]) && m_text[i + 1] == ' ' && m_text[i + 2] == 'р' && m_text[i + 3] == 'у' && m_text[i + 4] == 'б')
                {
                    m_text = m_text.Remove(i + 1, 1);
                }
            }
            Vector2 tempVec = m_font.MeasureString(m_text);

            m_textAligment = textAligment;
            // m_wrap is forced true here, so construction always wraps wide text; SetWrap affects
            // only later SetText and Draw calls.
            m_wrap = true;
            // The wrap limit is the element width minus 30; for example, a 260-wide element wraps
            // text measuring more than 230.
            if (tempVec.X > m_size.X - 30 && m_wrap)
            {
                m_text = DivideText(m_text, m_size, m_font);
            }
            
            m_viewportChanged = false;
            // The device viewport is stored here, but Draw uses it only after SetViewport sets
            // m_viewportChanged.
            m_viewport = SharedGraphicsDeviceManager.Current.GraphicsDevice.Viewport;
            m_centerVercitally = centerVertically;
        }

        public void SetWrap(bool val)
        {
            m_wrap = val;
        }

        public void SetScrollable(bool val)
        {
            m_scrollable = val;
        }

        public void SetViewport(Viewport viewport)
        {
            m_viewport = viewport;
            m_viewportChanged = true;
        }

        /// <summary>
        /// Replaces the text and removes child elements first. When scrolling is on, it records the
        /// overflow and starts a 3-second pause before the scroll to the end. When wrapping is on
        /// and the text is too wide, it joins currency spaces and divides the text into lines;
        /// narrower text keeps its spaces.
        /// </summary>
        public void SetText(string text)
        {
            this.DestroyChildren();
            m_text = text;

            Vector2 tempVec = m_font.MeasureString(m_text);
            // scrolling text
            if (m_scrollable)
            {
                // For example, text 500 wide in a 300-wide element leaves 200 pixels to scroll.
                m_scrollSize = tempVec - m_size;
                m_scrollTimer.start(3000); //3 seconds
                m_scrollState = eScrollState.eScrollToEnd;
            }

            if (tempVec.X > m_size.X - 30 && m_wrap)
            {
                for (int i = 0; i < m_text.Length - 2; i++)
                {
                    if (Char.IsDigit(m_text[i]) && m_text[i + 1] == ' ')
                    {
                        if (m_text[i + 2] == '$' || m_text[i + 2] == '€')
                        {
                            m_text = m_text.Remove(i+1, 1);
                        }
                    }
                }

                for (int i = 0; i < m_text.Length - 4; i++)
                {
                    if (Char.IsDigit(m_text[i]) && m_text[i + 1] == ' ' && m_text[i + 2] == 'р' && m_text[i + 3] == 'у' && m_text[i + 4] == 'б')
                    {
                        m_text = m_text.Remove(i + 1, 1);
                    }
                }
                m_text = DivideText(m_text, m_size, m_font);
            }
        }

        public void SetTextColour(Color colour)
        {
            m_textColor = colour;
        }

        public void SetPopupTxt(bool val)
        {
            m_isPopupTxt = val;
        }

        public void SetTextAlpha(float val)
        {
            // Maps 0..1 to 0..255; for example 0.5 gives 127, because the cast truncates 127.5.
            m_textColor.A = (byte)(val * 255);
        }

        public void SetTextAlpha(byte val)
        {
            m_textColor.A = val;
        }

        /// <summary>
        /// Acts only while the timer reports over. Pause states restart the 3-second timer and
        /// switch to the next moving state. Moving states do not restart the timer, so they step
        /// m_pos.X by 2 on each update until m_currScrollPos reaches m_scrollSize.X or 0.
        /// </summary>
        public override void UpdateElement(int dt)
        {
            if (m_scrollable && m_scrollTimer.isOver())
            {
                switch (m_scrollState)
                {
                    case eScrollState.eBegining:
                        {
                            m_scrollTimer.start(3000); //3 seconds
                            m_scrollState = eScrollState.eScrollToEnd;
                        }
                        break;
                    case eScrollState.eScrollToEnd:
                        {
                            // Steps go in units of 2, so an odd distance overshoots by 1; for
                            // example, a 5-pixel overflow ends at 6 after three steps.
                            if (m_currScrollPos >= m_scrollSize.X)
                            {
                                m_scrollState = eScrollState.eEnd;
                                break;
                            }
                            else
                            {
                                m_pos.X -= 2;
                                m_currScrollPos += 2;
                            }
                        }
                        break;
                    case eScrollState.eEnd:
                        {
                            m_scrollTimer.start(3000); //3 seconds
                            m_scrollState = eScrollState.eScrollToBegin;
                        }
                        break;
                    case eScrollState.eScrollToBegin:
                        {
                            if (m_currScrollPos <= 0)
                            {
                                m_scrollState = eScrollState.eBegining;
                                break;
                            }
                            else
                            {
                                m_pos.X += 2;
                                m_currScrollPos -= 2;
                            }
                        }
                        break;
                }
            }
            base.UpdateElement(dt);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            if (!m_visible)
            {
                return;
            }

            // Subtracts the viewport's top so that positions are measured from it.
            if (m_viewportChanged)
            {
                parentPos.Y -= m_viewport.Y;
            }

            // The whole-text size sets the vertical anchor. Center keeps the top at m_pos.Y, while
            // right, centerHV and left center the block vertically in the element.
            Vector2 text_size = m_font.MeasureString(m_text);
            Vector2 tempPos = Vector2.Zero;

            switch (m_textAligment)
            {
                case eTextAligment.center:
                    tempPos = new Vector2(m_pos.X + ((m_size.X / 2) - (text_size.X / 2)), m_pos.Y);
                    break;
                case eTextAligment.right:
                    tempPos = new Vector2(m_pos.X + m_size.X - text_size.X, m_pos.Y + m_size.Y / 2 - text_size.Y / 2);
                    break;
                case eTextAligment.centerHV:
                    tempPos = new Vector2(m_pos.X + ((m_size.X / 2) - (text_size.X / 2)), m_pos.Y + m_size.Y / 2 - text_size.Y / 2);
                    break;
                default:
                    tempPos = new Vector2(m_pos.X, m_pos.Y + m_size.Y / 2 - text_size.Y / 2);
                    break;
            }

            // Without wrapping, text wider than the element starts at the left edge, so its
            // beginning stays visible.
            if (!m_wrap)
            {
                if (text_size.X > m_size.X)
                {
                    tempPos.X = m_pos.X;
                }
            }

            // The text is re-split every frame, so the newlines inserted by DivideText become
            // separate rows.
            lines = m_text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                Vector2 xpos = Vector2.Zero;
                Vector2 text_size2 = m_font.MeasureString(lines[i]);

                // The row step is the measured height minus 5 by default, or lineSpacing if it is
                // set; for example, with lineSpacing 30 the third row (i = 2) sits 60 below the
                // anchor.
                if (lineSpacing == 0)
                    text_size2.Y -= 5;
                else
                    text_size2.Y = lineSpacing;

                switch (m_textAligment)
                {
                    // Each row is aligned on its own width, while all rows share the vertical
                    // anchor in tempPos.Y.
                    case eTextAligment.center:
                        xpos = new Vector2(m_pos.X + ((m_size.X / 2) - (text_size2.X / 2)), tempPos.Y + i * text_size2.Y);
                        break;
                    case eTextAligment.right:
                        xpos = new Vector2(m_pos.X + m_size.X - text_size2.X, tempPos.Y + i * text_size2.Y);
                        break;
                    case eTextAligment.centerHV:
                        xpos = new Vector2(m_pos.X + ((m_size.X / 2) - (text_size2.X / 2)), tempPos.Y + i * text_size2.Y);
                        break;
                    default:
                        xpos = new Vector2(m_pos.X, tempPos.Y + i * text_size2.Y);
                        break;
                }

                if (!m_wrap)
                {
                    if (text_size2.X > m_size.X)
                    {
                        xpos.X = m_pos.X;
                    }
                }

                // Moves every row up by half of (rows - 1) times the first row's height; for
                // example, 3 rows of height 20 move up 20.
                if (m_centerVercitally)
                {
                    xpos += new Vector2(0.0f, (-((lines.Length - 1) * m_font.MeasureString(lines[0]).Y)) / 2);
                }

                // Effect copies are drawn before the final pass, so the main colored text lands on
                // top.
                if (m_style == eTextStyle.shadow)
                {
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + m_shadowOffset, Color.Gray);
                }

                // Orange style draws a dim gray shadow, then orange copies at the eight neighbour
                // offsets of 2 pixels, which form an outline.
                if (m_style == eTextStyle.orangeBorderAndShadow)
                {
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + m_shadowOrangeOffset, Color.DimGray);
                    tempVector.X = 2;
                    tempVector.Y = 0;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = -2;
                    tempVector.Y = 0;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = 0;
                    tempVector.Y = 2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = 0;
                    tempVector.Y = -2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = 2;
                    tempVector.Y = 2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = -2;
                    tempVector.Y = -2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = -2;
                    tempVector.Y = 2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    tempVector.X = 2;
                    tempVector.Y = -2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.Orange);
                    
                }

                // Border style draws white copies at the same eight offsets.
                if (m_style == eTextStyle.border)
                {
                    tempVector.X = 2;
                    tempVector.Y = 0;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = -2;
                    tempVector.Y = 0;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = 0;
                    tempVector.Y = 2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = 0;
                    tempVector.Y = -2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = 2;
                    tempVector.Y = 2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = -2;
                    tempVector.Y = -2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = -2;
                    tempVector.Y = 2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                    tempVector.X = 2;
                    tempVector.Y = -2;
                    spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos + tempVector, Color.White);
                }

                spriteBatch.DrawString(m_font, lines[i], xpos + m_textOffset + parentPos, m_textColor);
            }
            // Children receive parentPos, already shifted by any viewport, plus m_textOffset added
            // twice.
            base.Draw(spriteBatch, parentPos + m_textOffset + m_textOffset);
        }

        public void SetTextOffset(Vector2 vec)
        {
            m_textOffset = vec;
        }

        public String GetText()
        {
            return m_text;
        }

        /// <summary>
        /// An empty own string means the content is held by child elements. Their texts are joined
        /// one per line and measured together, so every child must be a Text or the cast throws.
        /// </summary>
        public Vector2 GetTextSize()
        {
            if (m_text == "")
            {
                Vector2 vec = Vector2.Zero;
                String str = "";
                for (int i = 0; i < children.Count; i++)
                {
                    var text = (Text)children[i];
                    str += text.GetText();
                    str += '\n';
                }
                return m_font.MeasureString(str);
            }
            return m_font.MeasureString(m_text);
        }

        /// <summary>
        /// Breaks the text per character, because it is not split on spaces. Each character starts
        /// a new line when adding it would exceed the width minus 30. A run that starts with '$'
        /// and continues through digits, commas, periods and spaces is measured and placed as one
        /// unit, so "$1,000" stays whole.
        /// </summary>
        public String DivideTextAsian(String text, Vector2 size, SpriteFont font)
        {
            var txt_mas = "";
            Vector2 xpos = Vector2.Zero;
            
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '$') //if it text about money
                {
                    String moneyStr = "";
                    while (true)
                    {
                        moneyStr += text[i];
                        i++;
                        if (i >= text.Length)
                            break;
                        if ((text[i] >= '0' && text[i] <= '9') || text[i] == ',' || text[i] == '.' || text[i] == ' ')
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    // Steps back because the run loop stops on the first character outside the
                    // run, and the for loop's increment would otherwise skip that character.
                    i--;

                    xpos = font.MeasureString(txt_mas + moneyStr);
                    if (xpos.X > size.X - 30)
                    {
                        txt_mas += '\n';
                    }
                    txt_mas += moneyStr;
                }
                else
                {
                    xpos = font.MeasureString(txt_mas + text[i]);
                    if (xpos.X > size.X - 30)
                    {
                        txt_mas += '\n';
                    }
                    txt_mas += text[i];
                }
            }

            // Except for centerHV, the element height is set to the height of the wrapped text.
            if (m_textAligment != Text.eTextAligment.centerHV)
            {
                xpos = font.MeasureString(txt_mas);
                m_size.Y = xpos.Y; // if Y not set
            }

            return txt_mas;
        }

        /// <summary>
        /// Cultures zh-CN, ja-JP, ko-KR, zh-HK and zh-TW use the per-character splitter. Other
        /// cultures split words on spaces, drop empty entries, merge number pairs, and then fill
        /// lines greedily.
        /// </summary>
        public String DivideText(String text, Vector2 size, SpriteFont font)
        {
            if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
                Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" ||
                Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" ||
                Thread.CurrentThread.CurrentUICulture.Name == "zh-HK" ||
                Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
            {
                return DivideTextAsian(text, size, font);
            }

            text = text.Trim();
            
            String[] temp = text.Split(' '); //splits string use space
            List<String> textVector = new List<String>(temp);
            // The decrement after RemoveAt makes the word that shifted into index i get checked
            // too, which handles runs of spaces.
            for (int i = 0; i < textVector.Count; i++)
            {
                if (textVector[i].Equals(String.Empty))
                {
                    textVector.RemoveAt(i);
                    i--;
                }
            }

            List<String> textVector2 = new List<String>();

            // Merges a word ending in a digit with a next word starting with a digit or '$'. A
            // merge writes the joined string into i + 1 and skips past it, and whichever step
            // reaches the last pair also adds the final word. For example, ["pay","5","$"] becomes
            // ["pay","5 $"].
            if (textVector.Count > 1)
            {
                for (int i = 0; i < textVector.Count - 1; i++)
                {
                    var c = textVector[i][textVector[i].Length - 1];
                    var c2 = textVector[i + 1][0];

                    if ((Char.IsDigit(c) && Char.IsDigit(c2)) ||
                        (Char.IsDigit(c) && c2 == '$')) //need join
                    {
                        String tempStr = textVector[i] + " " + textVector[i + 1];

                        textVector2.Add(tempStr);
                        textVector[i + 1] = tempStr;
                        i++;
                        if (i == textVector.Count - 2)
                        {
                            textVector2.Add(textVector[i + 1]);
                        }
                    }
                    else
                    {
                        textVector2.Add(textVector[i]);
                        if (i == textVector.Count - 2)
                        {
                            textVector2.Add(textVector[i + 1]);
                        }
                    }
                }
            }
            else
            {
                // A single word is kept as it is.
                textVector2.Add(textVector[0]);
            }


            // Greedy fill: each word follows a space unless the measured text so far plus the word
            // exceeds the width minus 30, in which case it follows a newline.
            String txt_mas = textVector2[0];
            
            for (int i = 1; i < textVector2.Count; i++)
            {
                Vector2 xpos = font.MeasureString(txt_mas + ' ' + textVector2[i]);
                if (xpos.X > size.X - 30)
                {
                    txt_mas += '\n';
                }
                else
                {
                    txt_mas += " ";
                }
                txt_mas += textVector2[i];
            }

            // Except for centerHV, the element height is set to the height of the wrapped text.
            if (m_textAligment != Text.eTextAligment.centerHV)
            {
                Vector2 xpos = font.MeasureString(txt_mas);
                m_size.Y = xpos.Y; // if Y not set
            }

            return txt_mas;
        }

        public SpriteFont GetFont()
        {
            return m_font;
        }

        /// <summary>
        /// Sums each line's full measured height, whereas Draw steps rows by height minus 5 or by
        /// lineSpacing, so the result can exceed the drawn height.
        /// </summary>
        public float GetHeight()
        {
            float height = 0.0f;
            lines = m_text.Split('\n');
            foreach (string line in lines)
                height += m_font.MeasureString(line).Y;
            return height;
        }
    }
}
