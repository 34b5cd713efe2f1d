/*
 * A UI element that shows a text either on one background image or, when a title key is given,
 * inside a popup frame. The frame is made of eight edge and corner images around a middle button.
 * Touches that hit the element run an optional action. StartAnim* and ForceHide set a target
 * height, and UpdateAnim then moves the element toward it frame by frame, using the shared m_anim
 * and m_destPos fields. Size-to-content resizes the element's height from the text's height.
 * SetHeight rebuilds the popup frame at a new height.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life.UI
{
    public class CustomElement : Element
    {
        /// <summary>
        /// Created only when no title is given; in the popup form it stays null.
        /// </summary>
        readonly Image m_image;
        readonly Text m_text;
        /// <summary>
        /// Created only when a title key is given; SetTitle ignores calls while it is null.
        /// </summary>
        readonly Text m_title;

        /// <summary>
        /// Runs on any gesture whose position falls inside the element, whatever its type.
        /// </summary>
        Action m_func;

        /// <summary>
        /// Fraction-per-second factor for UpdateAnim; at 10, a 33 ms frame closes 33% of the
        /// remaining gap.
        /// </summary>
        readonly float m_animSpeed;
        bool m_anim;
        /// <summary>
        /// Only its Y is used; UpdateAnim never changes X.
        /// </summary>
        Vector2 m_destPos;
        float m_height;
        bool m_isPopup;
        bool m_sizeToContent;
        /// <summary>
        /// Kept so that SetHeight can remove the old middle before building a new one.
        /// </summary>
        Button m_middle;

        public CustomElement(Vector2 pos, Vector2 size, Color textColor, string caption = "", string texture = "",
            Image.eImageStyle styleImg = Image.eImageStyle.normal,
            Text.eTextStyle styleText = Text.eTextStyle.normal, Text.eTextAligment textAligment = Text.eTextAligment.center, string fontName = "georgiaSmall", string title = "", bool isTopBar = false)
            : base(pos, size)
        {

            // Popup frame 450 wide and 400 high at local (25,25). The side pieces are 400-68-46 =
            // 286 tall. The middle button sits at (46,93) and is 397 by 276.
            if (title != "")
            {
                m_title = new Text(new Vector2(70, 45), new Vector2(350, 50), Color.White, Localization.Instance.GetString(title),
                        Text.eTextStyle.shadow, Text.eTextAligment.center, "georgia");

                m_text = new Text(new Vector2(30, 35), size - new Vector2(70, 0), textColor, caption, styleText, textAligment, "helvetica");

                // pos is reused as the frame origin inside this element; base() has already placed
                // the element at the caller's pos.
                pos = new Vector2(25, 25);    //	TL of mid elem
                var width = 450;
                var height = 400;

                AddChild(new Image(pos, new Vector2(68, 68), "ui/ChoosePopupLeftTop", Image.eImageStyle.normal));                // TL
                AddChild(new Image(pos + new Vector2(68, 0), new Vector2(width - 68 - 68, 68), "ui/ChoosePopupTop", Image.eImageStyle.normal));   // T
                AddChild(new Image(pos + new Vector2(width - 68, 0), new Vector2(68, 68), "ui/ChoosePopupRightTop", Image.eImageStyle.normal));  // TR
                AddChild(new Image(pos + new Vector2(0, 68), new Vector2(21, height - 68 - 46), "ui/ChoosePopupLeft", Image.eImageStyle.normal));          // L
                AddChild(new Image(pos + new Vector2(0, height - 56), new Vector2(56, 56), "ui/ChoosePopupLeftBottom", Image.eImageStyle.normal));        // BL
                AddChild(new Image(pos + new Vector2(width - 32, 68), new Vector2(32, height - 68 - 46), "ui/ChoosePopupRight", Image.eImageStyle.normal));       // R
                AddChild(new Image(pos + new Vector2(width - 56, height - 56), new Vector2(56, 56), "ui/ChoosePopupRightBottom", Image.eImageStyle.normal));    // BR
                AddChild(new Image(pos + new Vector2(56, height - 56), new Vector2(width - 56 - 56, 56), "ui/ChoosePopupBottom", Image.eImageStyle.normal));     // B
                AddChild(m_middle = new Button(pos + new Vector2(21, 68), new Vector2(width - 53, height - 68 - 56), Color.White, Color.White, "",
                "ui/ChoosePopupMid",
                "", Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall"));   // MIDDLE
            }
            else
            {
                // Top-bar text sits 7 pixels down instead of 2.
                if (isTopBar)
                    m_text = new Text(new Vector2(0.0f, 7), size, textColor, caption, styleText, textAligment, "georgiaSmall");
                else
                    m_text = new Text(new Vector2(0, 2), size, textColor, caption, styleText, textAligment, "georgiaSmall");


                m_image = new Image(Vector2.Zero, size, texture, styleImg);
                AddChild(m_image);
            }
            // The text is added after the frame or background image, and the title after the text.
            AddChild(m_text);

            if (m_title != null)
                AddChild(m_title);

            m_animSpeed = 10.0f;
        }


        public void SetTextOffset(Vector2 vec)
        {
            m_text.SetTextOffset(vec);
        }

        /// <summary>
        /// With size-to-content on, a text 20 pixels high gives a text box 36 high and an image and
        /// element 46 high; the width is kept.
        /// </summary>
        public void SetText(string text)
        {
            m_text.SetText(text);
            // Update size
            if (m_sizeToContent)
            {
                Vector2 dim = m_text.GetTextSize();
                m_image.SetSize(new Vector2(m_size.X, dim.Y*1.8f + 10));
                m_text.SetSize(new Vector2(m_size.X, dim.Y*1.8f));
                SetSize(new Vector2(m_size.X, dim.Y*1.8f + 10));
            }
        }

        public void SetTitle(string text)
        {
            if (m_title != null)
                m_title.SetText(text);
        }

        /// <summary>
        /// Applies at once to the current text; later SetText calls repeat the resize.
        /// </summary>
        public void SetSizeToContent(bool val)
        {
            m_sizeToContent = val;
            if (m_sizeToContent)
            {
                Vector2 dim = m_text.GetTextSize();
                m_image.SetSize(new Vector2(m_size.X, dim.Y*1.8f + 10));
                m_text.SetSize(new Vector2(m_size.X, dim.Y*1.8f));
                SetSize(new Vector2(m_size.X, dim.Y*1.8f + 10));
            }
        }

        public void SetOnClick(Action func)
        {
            m_func = func;
        }              

        /// <summary>
        /// Target y 480 is the bottom edge of a 480-high screen; UpdateAnim hides the element when
        /// it arrives.
        /// </summary>
        public void StartAnimDown()
        {
            m_anim = true;
            m_destPos = new Vector2(0.0f, 480);
        }

        /// <summary>
        /// Target -height places the element fully above the top edge.
        /// </summary>
        public void StartAnimUp()
        {
            m_anim = true;
            m_destPos = new Vector2(0.0f, -m_size.Y);
        }

        public void StartAnimToPos(Vector2 pos)
        {
            m_anim = true;
            m_destPos = pos;
        }


        public void SetPopup(bool val)
        {
            m_isPopup = val;
            m_text.SetPopupTxt(val);
        }

        /// <summary>
        /// Centres vertically on 480: a height of 100 with offset 0 gives y 190.
        /// </summary>
        public void StartAnimCenter(int offset = 0)
        {
            m_anim = true;
            m_destPos = new Vector2(0.0f, 240 - m_size.Y / 2 + offset);
        }

        /// <summary>
        /// Jumps below the screen with no animation and stops any running one; visibility is not
        /// changed here.
        /// </summary>
        public void ForceHide()
        {
            Vector2 newPos = new Vector2(m_pos.X, 480);
            SetPos(newPos);
            m_anim = false;
        }

        /// <summary>
        /// Each call moves the element by dt/1000*10 of the remaining Y gap, so it slows as it
        /// nears the target. With dt 33, going from 480 to 190 closes 0.33 of 290, about 96 pixels.
        /// Once within 1 pixel it snaps to the target and stops.
        /// </summary>
        public void UpdateAnim(int dt)
        {
            if (m_anim == false) return;

            float dtSec = dt / 1000.0f * m_animSpeed;

            Vector2 dir = m_pos - m_destPos;

            if (Math.Abs(dir.Y) <= 1.0f)
            {
                m_anim = false;
                SetPos(new Vector2(m_pos.X, m_destPos.Y));

                // Only arrivals at or below 480 hide the element, so StartAnimDown hides it and
                // the other targets do not.
                if (m_pos.Y >= 480)
                    SetVisible(false);
            }
            else
            {
                // dir is current minus target, so subtracting a part of it moves the element
                // toward the target from either side.
                m_pos -= new Vector2(0.0f, dtSec * dir.Y);
                SetPos(m_pos);
            }
        }

        /// <summary>
        /// Hidden elements skip both the action and the children; otherwise the action runs before
        /// the children get the gesture.
        /// </summary>
        public override void Update(int dt, GestureSample gesture, Vector2 parentPos)
        {
            if (!m_visible) return;

            if (Intersect(gesture.Position, parentPos))
            {
                if (m_func != null)
                {
                    m_func();
                }
            }
            base.Update(dt, gesture, parentPos);
        }

		/// <summary>
		/// Rebuilds the popup frame at height p, keeping width 450 and origin (25,25). With p 300,
		/// the sides become 186 tall, the middle 176 tall, and the bottom pieces sit at y 244
		/// inside the frame. m_middle then refers to the new button.
		/// </summary>
		internal void SetHeight(int p)
		{
			// Removes the middle Button and every Image child, stepping i back after each removal so
			// none is skipped; other Buttons and Text stay.
			children.Remove(m_middle);
			for(int i=0; i<children.Count; i++)
			{
				if(children[i] is Image)
				{
					children.RemoveAt(i);
					i--;
				}
			}

			Vector2 pos = new Vector2(25, 25);	//	TL of mid elem
			var width = 450;
			var height = p;

			AddChild(new Image(pos,                 new Vector2(68,68),     "ui/ChoosePopupLeftTop",     Image.eImageStyle.normal));		// TL
			AddChild(new Image(pos + new Vector2(68,0), new Vector2(width-68-68, 68), "ui/ChoosePopupTop",   Image.eImageStyle.normal));		// T
			AddChild(new Image(pos + new Vector2(width-68,0), new Vector2(68,68),   "ui/ChoosePopupRightTop",   Image.eImageStyle.normal));		// TR
			AddChild(new Image(pos + new Vector2(0,68),            new Vector2(21, height-68-46),  "ui/ChoosePopupLeft",   Image.eImageStyle.normal));		// L
			AddChild(new Image(pos + new Vector2(0,height-56),          new Vector2(56,56),     "ui/ChoosePopupLeftBottom",   Image.eImageStyle.normal));		// BL
			AddChild(new Image(pos + new Vector2(width-32,68),      new Vector2(32,height-68-46),   "ui/ChoosePopupRight",   Image.eImageStyle.normal));		// R
			AddChild(new Image(pos + new Vector2(width-56,height-56),   new Vector2(56,56),     "ui/ChoosePopupRightBottom",   Image.eImageStyle.normal));		// BR
			AddChild(new Image(pos + new Vector2(56,height-56),     new Vector2(width-56-56,56),    "ui/ChoosePopupBottom",   Image.eImageStyle.normal));		// B
			AddChild(m_middle = new Button(pos + new Vector2(21,68),       new Vector2(width-53,height-68-56), Color.White, Color.White,  "",
														"ui/ChoosePopupMid",
														"",  Image.eImageStyle.normal, Text.eTextStyle.normal, Text.eTextAligment.center, "georgiaSmall" ));		// MIDDLE
			// Move the nine new frame pieces to the front so text, title and other children draw above them.
			for(int k=0; k<9; k++)
			{
				// Each remove and insert leaves Count unchanged, so Count-9+k always reaches the
				// next new piece; the nine pieces end at indices 0 to 8 in the order they were
				// built.
				var c = children[children.Count-9+k];
				children.RemoveAt(children.Count-9+k);
				children.Insert(k, c);
			}
		}
    }
}
