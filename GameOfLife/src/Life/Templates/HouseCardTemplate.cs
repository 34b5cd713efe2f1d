/*
 * Builds a 460x330 framed card as an Element, made of corner, edge and middle images. SetupCard
 * then adds an icon, a name, a price, an optional sell-for line and an optional loan note. The
 * frame is always drawn at y 50, and SetupCard uses the stored x with its own fixed y values, so
 * only the x of the given position affects placement.
 */
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameOfLife.Life.UI;

namespace GameOfLife.Life.Templates
{
    /** \brief HouseCardTemplate
     *
     * used to build house cards
     */
    public class HouseCardTemplate : Element
    {
		private Texture2D m_icon;

        public HouseCardTemplate(Vector2 pos, Vector2 size)
            : base(pos, size)
        {
            m_pos = pos;
            // m_pos keeps the caller's position, while this local copy, fixed at y 50, places the
            // frame pieces.
            pos.Y = 50;

            Application app = Application.Current;
            GameOfLife.App game = (GameOfLife.App)app;
            Microsoft.Xna.Framework.Content.ContentManager Content = game.Content;

            int width = 460, height = 330;
            
            #region background
            AddChild(new Image(pos, new Vector2(68, 78), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(68,0), new Vector2(width - 136, 78), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(width - 68, 0), new Vector2(68, 78), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
	     	
	     	// The side edges start below the 78-high top pieces and are height-130 = 200 tall.
	     	// They end at y 278, overlapping the bottom pieces, which start at height-56 = 274.
	     	AddChild(new Image(pos + new Vector2(0, 78), new Vector2(21, height - 130), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(0, height-56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
            
            AddChild(new Image(pos + new Vector2(width - 32, 78), new Vector2(32, height - 130), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            AddChild(new Image(pos + new Vector2(width - 56, height - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));

            AddChild(new Image(pos + new Vector2(56, height - 56), new Vector2(width-112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
	     	
	     	// The middle fill is width-53 = 407 by height-134 = 196, inset 21 from the left edge.
	     	AddChild(new Image(pos + new Vector2(21,78), new Vector2(width-53, height-134), "ui/ChoosePopupMid", Image.eImageStyle.normal));
            #endregion        
        }

        /// <summary>
        /// Each call adds new children on top of the frame. The text y values (65 to 322) are
        /// absolute and do not depend on m_pos.Y.
        /// </summary>
        public void SetupCard( string iconName, string name, string price, string sellFor, bool loan )
        {
            AddChild(new Image(new Vector2(m_pos.X + 122, 105), new Vector2(196,196), iconName, Image.eImageStyle.normal));

            AddChild(new Text(new Vector2(m_pos.X + 10, 65), new Vector2(435, 70), Color.White, name, Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.centerHV, "georgiaSmallBold"));
            AddChild(new Text(new Vector2(m_pos.X + 20, 265), new Vector2(410, 60), Color.Purple, price, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmallBold"));
            // The sell-for line is added only when sellFor differs from the empty string.
            if (sellFor != "")
            AddChild(new Text(new Vector2(m_pos.X + 20, 295), new Vector2(410, 60), Color.Purple, sellFor, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaVerySmall"));
             // When loan is true, a localized loan notice goes below the sell-for line at y 322.
             if( loan == true)
                AddChild(new Text(new Vector2(m_pos.X + 20, 322), new Vector2(410, 60), Color.Purple, Localization.Instance.GetString("S_LOAN_NEED"), Text.eTextStyle.normal, Text.eTextAligment.center,"georgiaVerySmall"));
        }
    }
}
