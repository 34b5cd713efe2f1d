/*
 * Builds an 800x480 choice screen with two framed popups side by side, one titled college and one
 * titled career, each with its own icon. Each popup frame is built from corner, edge and middle
 * images placed from one origin and size, so changing pos, width or height moves the whole frame.
 * The two clickable areas are stored in fields, and SetOnClickFunc attaches the caller's actions
 * to them. The back key pauses the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using GameOfLife.Life.UI;
using GameOfLife.Life.Templates;

namespace GameOfLife.Life
{
    public class ModeChoosePathNew : LifeModeNew
    {
        private readonly Button careerBtn;
        private readonly Button collegeBtn;
       
        public ModeChoosePathNew()
            : base()
        {
            m_mainLayout = new Element( Vector2.Zero,  new Vector2( 800, 480 ) );
                        
            m_mainLayout.AddChild( new LifeScreenBG( false ) );

            #region background
            // The left popup spans x 85 to 385 and y 60 to 420; the side edges start 68 below the
            // top and are height-114 = 246 tall, ending at y 374, where the 56-pixel bottom pieces
            // cover y 364 to 420.
            Vector2 pos = new Vector2( 85, 60 );
            int width = 300, height = 360;
            
			m_mainLayout.AddChild(new Image(pos + new Vector2(0, 68), new Vector2(21, height - 114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(0, height - 56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
            
            m_mainLayout.AddChild(new Image(pos + new Vector2(width - 32, 68), new Vector2(32, height - 114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(width - 56, height - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Image(pos + new Vector2(56, height - 56), new Vector2(width - 112, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));
	     	
	     	// This middle piece is a Button with empty text and no handler set here, so it only
	     	// serves as background.
	     	m_mainLayout.AddChild( new Button( pos + new Vector2(21,68), new Vector2(width-53,height-124),Color.White,Color.White, "", "ui/ChoosePopupMid", "", Image.eImageStyle.normal,Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall" ) ); // middle background
	     	
	     	m_mainLayout.AddChild(new Image(pos, new Vector2(68, 78), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
	     	m_mainLayout.AddChild(new Image(pos + new Vector2(68, 0), new Vector2(width - 136, 78), "ui/ChoosePopupTop", Image.eImageStyle.normal));
	     	m_mainLayout.AddChild(new Image(pos + new Vector2(width - 68, 0), new Vector2(68, 78), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
	     	
	     	// The college click area reuses the middle texture and size but sits 9 pixels lower
	     	// (77 instead of 68), so it covers the panel interior.
	     	collegeBtn = new Button(pos + new Vector2(21,77), new Vector2(width-53, height-124), Color.White, Color.White, "", "ui/ChoosePopupMid", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
	     	m_mainLayout.AddChild(collegeBtn); // middle background
            #endregion
            
            #region background
            // The second popup starts at x 425, leaving a 40-pixel gap after the first one ends at
            // 385.
            pos = new Vector2(425, 60);
            width = 300;
            height = 360;

			m_mainLayout.AddChild(new Image(pos+new Vector2(0,68), new Vector2(21, height-114), "ui/ChoosePopupLeft", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos+new Vector2(0,height-56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));
			
            m_mainLayout.AddChild(new Image(pos+new Vector2(width-32,68), new Vector2(32, height-114), "ui/ChoosePopupRight", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos+new Vector2(width-56,height-56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Image(pos+new Vector2(56,height-56), new Vector2(width - 112,56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));

            m_mainLayout.AddChild(new Button(pos+new Vector2(21,68), new Vector2(width-53,height-124),Color.White,Color.White, "", "ui/ChoosePopupMid", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall" )); // middle background
            
            m_mainLayout.AddChild(new Image(pos, new Vector2(68, 78), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos+new Vector2(68,0), new Vector2(width - 136, 78), "ui/ChoosePopupTop", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(pos + new Vector2(width-68,0), new Vector2(68, 78), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));
            
            // Career click area, offset inside its panel the same way as collegeBtn.
            careerBtn = new Button(pos + new Vector2(21,77), new Vector2(width-53, height-124), Color.White, Color.White, "", "ui/ChoosePopupMid", "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall");
            m_mainLayout.AddChild(careerBtn);
            #endregion

            // The titles are 350 wide at x 50 and x 400, so each one spans its 300-wide panel.
            m_mainLayout.AddChild(new Text( new Vector2(50, 87), new Vector2(350,50),Color.White, Localization.Instance.GetString("S_COLLEGE"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center,"georgia" ) );
            m_mainLayout.AddChild(new Text( new Vector2(400, 87), new Vector2(350,50),Color.White, Localization.Instance.GetString("S_CAREER"), Text.eTextStyle.orangeBorderAndShadow, Text.eTextAligment.center,"georgia" ) );
           
            // The cost note is added only under the college panel, at x 85 with width 290.
            m_mainLayout.AddChild(new Text( new Vector2(85, 297), new Vector2(290,50),Color.Black, Localization.Instance.GetString("S_COLLEGE_COST"), Text.eTextStyle.normal, Text.eTextAligment.centerHV, "georgiaSmall" ) );

            m_mainLayout.AddChild(new Image(new Vector2(125, 140), new Vector2(200, 200), "ui/books", Image.eImageStyle.normal));
            m_mainLayout.AddChild(new Image(new Vector2(470, 150), new Vector2(200, 200), "ui/truckIcon", Image.eImageStyle.normal));
        }

        /// <summary>
        /// Until this is called, the click areas have no actions from this class; later calls
        /// replace the actions set before.
        /// </summary>
        public void SetOnClickFunc(Action onCollege, Action onCareer)
        {
            careerBtn.SetOnClick( onCareer );
            collegeBtn.SetOnClick( onCollege );
        }

        public override bool OnBackKey()
        {
            // The back key opens the pause menu and returns false.
            LifeEngine.Instance.Game.buttonPause_Click();
            return false;
        }
    }
}
