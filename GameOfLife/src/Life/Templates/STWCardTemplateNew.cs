/*
 * Builds a fixed 380x360 card popup from framing images, a card image, a title and a description,
 * then picks the card image from a text id. The constructor reads the current UI culture twice:
 * once for a currency suffix used in image names, and once to choose the description font.
 * SetupCard must be called after construction to fill both texts and set the image through
 * SetImage. Until then the texts are empty and the image shows the spin texture. Draw moves two
 * rectangles to screen position before calling the base Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using GameOfLife.Life.UI;

namespace GameOfLife.Life.Templates
{
    public class STWCardTemplateNew : Element
    {
        // data
        private readonly string currency;

        // the image
        private readonly Image image;

        // our desc
        private readonly Text m_desc;

        // our title
        private readonly Text m_title;

        private Texture2D background;

        private Rectangle m_backgroundRec;
        /// <summary>
        /// Offsets from the element position; Draw adds the position and parent offset to these.
        /// </summary>
        private Rectangle m_backgroundRecOrg;

        private Rectangle m_imageRec;
        private Rectangle m_imageRecOrg;

        public STWCardTemplateNew(Vector2 pos)
            : base(pos, new Vector2(380f, 360f))
        {
            int width = 380;
            int height = 360;
            m_backgroundRec = new Rectangle(0, 0, width, height);

            m_imageRec = new Rectangle(0, 0, 150, 150);

            m_backgroundRecOrg = new Rectangle(0, 0, width, height);
            // Centres the 150-wide image: 380 / 2 - 75 = 115, so it spans x 115 to 265, 60 below
            // the top.
            m_imageRecOrg = new Rectangle((width / 2) - 75, 60, 150, 150);

            currency = "";
            // Names must match exactly, so a culture such as en-US or fr-CA leaves the currency
            // empty.
            switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "en-GB":
                    currency = "Pound";
                    break;
                case "fr-FR":
                case "de-DE":
                case "it-IT":
                case "es-ES":
                case "pt-PT":
                    currency = "Euro";
                    break;
            }

            m_pos = pos;

            // get our I18N content handler
            App app = System.Windows.Application.Current as App;

            // Every frame piece is placed relative to this offset, 8 right and 15 up, over a
            // 370x390 area.
            Vector2 position = new Vector2(8f, -15f);
            int totalwidth = 370;
            int totalheight = 390;

            // top row
            AddChild(new Image(position, new Vector2(68, 78), "ui/ChoosePopupLeftTop2", Image.eImageStyle.normal));
            // The top edge fills the gap between the two 68-wide corners: 370 - 136 = 234 wide.
            AddChild(new Image(position + new Vector2(68, 0), new Vector2(totalwidth - 136, 78), "ui/ChoosePopupTop2", Image.eImageStyle.normal));
            AddChild(new Image(position + new Vector2(totalwidth - 68, 0), new Vector2(68, 78), "ui/ChoosePopupRightTop2", Image.eImageStyle.normal));

            // middle row
            AddChild(new Image(position + new Vector2(0, 68), new Vector2(21, totalheight - 114), "ui/ChoosePopupLeft2", Image.eImageStyle.normal));
            AddChild(new Image(position + new Vector2(0, totalheight - 56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom2", Image.eImageStyle.normal));

            AddChild(new Image(position + new Vector2(totalwidth - 32, 68), new Vector2(32, totalheight - 114), "ui/ChoosePopupRight2", Image.eImageStyle.normal));
            AddChild(new Image(position + new Vector2(totalwidth - 56, totalheight - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom2", Image.eImageStyle.normal));

            // The bottom edge spans between the 56-wide bottom corners: 370 - 112 = 258 wide,
            // starting at x 56.
            AddChild(new Image(position + new Vector2(56, totalheight - 56), new Vector2(totalwidth - 112, 56), "ui/ChoosePopupBottom2", Image.eImageStyle.normal));

            // middle section
            AddChild(new Image(position + new Vector2(21, 68), new Vector2(totalwidth - 53, totalheight - 124), "ui/ChoosePopupMid", Image.eImageStyle.normal));

            // title background
            AddChild(new Image(position + new Vector2(17, 40), new Vector2(totalwidth - 43, 45), "ui/ChoosePopupHeaderBackground", Image.eImageStyle.normal));

            // the image
            image = new Image(position + new Vector2(120, 77), new Vector2(128, 128), "ui/stwCardSpin", Image.eImageStyle.normal);
            // Kept in a field so SetImage can swap its texture later; it starts on the spin
            // texture.
            AddChild(image);

            // our title
            m_title = new Text(new Vector2(0, 5), new Vector2(width, 60), Color.LightYellow, "", Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.centerHV, "georgiaSmallBold", 0, false);

            // These four cultures get the helveticaSmall font, and every other culture gets
            // georgiaVerySmall, at the same place and size.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP" ||
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ko-KR" ||
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" ||
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-TW")
            {
                m_desc = new Text(new Vector2(13, 247), new Vector2(width - 35, 170), Color.Green, "", Text.eTextStyle.normal, Text.eTextAligment.center, "helveticaSmall", 0, true);
            }
            else
            {
                m_desc = new Text(new Vector2(13, 247), new Vector2(width - 35, 170), Color.Green, "", Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaVerySmall", 0, true);
            }

            // add
            AddChild(m_title);
            AddChild(m_desc);
        }

        public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            // BACKGROUND
            m_backgroundRec.X = (int)m_pos.X + m_backgroundRecOrg.X + (int)parentPos.X;
            // Screen y is the element y plus the stored offset plus the parent y. For example,
            // pos.Y 100 and parent 20 give 120 here and 180 for the image.
            m_backgroundRec.Y = (int)m_pos.Y + m_backgroundRecOrg.Y + (int)parentPos.Y;

            // IMAGE
            m_imageRec.X = (int)m_pos.X + m_imageRecOrg.X + (int)parentPos.X;
            m_imageRec.Y = (int)m_pos.Y + m_imageRecOrg.Y + (int)parentPos.Y;

            // Runs after both rectangles are updated, so they hold this frame's position.
            base.Draw(spriteBatch, parentPos);
        }

        /// <summary>
        /// The title and description are shown as passed; desc_id only chooses the card image.
        /// </summary>
        public void SetupCard(string title, string desc, string desc_id)
        {
            // set our title
            m_title.SetText(title);
            m_desc.SetText(desc);
            SetImage(desc_id);
        }

        private void SetImage(string desc_id)
        {
            // get our I18N content handler
            App app = System.Windows.Application.Current as App;

            // textures defaults
            string imageName = "ui/stwCardPay";

            // Any id not listed below keeps the default ui/stwCardPay image.
            switch (desc_id)
            {
                case "S_EXMP_TEXT":             // Example
                case "S_STW_NOPLAYCARD":        // I don't want to play the card
                    {
                        // With currency Euro this gives ui/stwCardExEuro; with an empty currency
                        // it gives ui/stwCardEx.
                        imageName = "ui/stwCardEx" + currency;
                    }
                    break;

                case "S_SPN22_TXT":             // SPIN 2/2 players
                case "S_SPN24_TXT":             // SPIN 2/4 players
                    {
                        imageName = "ui/stwCardSpin";
                    }
                    break;

                case "S_SHR_PAY":               // SHARE PAYOUTS
                case "S_SHR_COL":               // SHARE COLLECT
                    {
                        // An empty currency falls back to the default pay image, not a bare
                        // ui/stwCard name.
                        if (currency.CompareTo("") == 0)
                        {
                            imageName = "ui/stwCardPay";
                        }
                        else
                        {
                            // For example, Pound gives ui/stwCardPound.
                            imageName = "ui/stwCard" + currency;
                        }
                    }
                    break;
            }

            // set our texture
            image.SetTexture(imageName);
        }
    }
}
