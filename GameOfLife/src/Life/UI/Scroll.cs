/*
 * A UI element that lays child elements out in a strip, horizontal or vertical, and scrolls them
 * with a free drag. When a flick arrives, or a drag leaves the element's bounds, it picks the
 * element nearest a point offset toward the drag direction and stores the distance that element
 * needs to move to reach the center. UpdateScroll then eases toward that target frame by frame. In
 * carousel mode, elements wrap around past fixed screen limits. Otherwise the scroll is clamped at
 * both ends and the arrows are hidden there. Call SetElemSize before AddToScroll, and
 * SetupCarousel after all elements are added.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life.UI
{
public class Scroll : Element
{
    public enum ScrollMode
    {
        eHorizontal = 0,
        eVertical
    }

	/// <summary>
	/// The arrow positions and sizes are fixed per mode. In horizontal mode the arrows are turned
	/// 270° and 90° to point sideways; in vertical mode one is flipped 180° and the other is left
	/// as drawn.
	/// </summary>
	public Scroll( Vector2 pos, Vector2 size, bool carousel, ScrollMode scrollMode = ScrollMode.eHorizontal ) : base( pos, size )
	{
        m_scrollElements = new List<Element>();
        m_carousel = carousel;
        m_scrollMode = scrollMode;
        totalDelta = new Vector2();
        m_lastElemSelect = 0;

        if (m_scrollMode == ScrollMode.eHorizontal)
        {
            arrowRightUp = new Image( new Vector2( 610, 270 ), new Vector2( 128, 64 ), "ui/UIScrollArrow", Image.eImageStyle.normal );
            arrowRightUp.SetAngle( MathHelper.ToRadians( 270.0f ) );
            arrowLeftDown = new Image( new Vector2( 180, 140 ), new Vector2( 128, 64 ), "ui/UIScrollArrow", Image.eImageStyle.normal );
            arrowLeftDown.SetAngle( MathHelper.ToRadians( 90.0f ) );
        }
        else
        {
            arrowRightUp = new Image( new Vector2( 240, 80 ), new Vector2( 96, 48 ), "ui/UIScrollArrow", Image.eImageStyle.normal );
            arrowRightUp.SetAngle( MathHelper.ToRadians( 180.0f ) );
            arrowLeftDown = new Image( new Vector2( 145, 390 ), new Vector2( 96, 48 ), "ui/UIScrollArrow", Image.eImageStyle.normal );
        }
        AddChild( arrowLeftDown );
        AddChild( arrowRightUp );

        m_scrollOffset = Vector2.Zero;
	}

    /// <summary>
    /// Drops the elements and resets the scroll state. The arrows remain children.
    /// </summary>
    public void Clear()
    {
        m_scrollElements.Clear();
        m_scrollOffset = Vector2.Zero;
        m_CurrCenterElemId = 0;
        m_lastElemSelect = 0;
        m_autoScroll = false;
    }

    public int GetNumChildren()
    {
       return m_scrollElements.Count;
    }

    /// <summary>
    /// Element n is placed n element-sizes along the scroll axis. Horizontal placement has an extra
    /// −9, which CenterToCurrMiddleElement adds back. Example: with an element width of 200, the
    /// third element shifts by 200 × 2 − 9 = 391.
    /// </summary>
    public void AddToScroll( Element elem )
    {
        Vector2 pos = Vector2.Zero;
        if (m_scrollMode == ScrollMode.eHorizontal)
        {
            pos.X = m_elemSize.X * m_scrollElements.Count - 9;
        }
        else
        {
            pos.Y = m_elemSize.Y * m_scrollElements.Count;
        }
        elem.SetPos( elem.GetPos() + pos );
        m_scrollElements.Add( elem );
    }

    public void SetElemSize( Vector2 elemSize )
    {
        m_elemSize = elemSize;
    }

    public void SetElemOffset( Vector2 offset )
    {
        m_elemOffset = offset;
    }

    public override void SetPos( Vector2 pos )
    {
        base.SetPos( pos );
        for (int i = 0; i < m_scrollElements.Count; i++)
        {
            m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() - pos );
        }
    }
    
    public override void Update(int dt, GestureSample gesture, Vector2 parentPos )
    {
        if (!m_visible) 
            return;
        
        if (gesture.GestureType == GestureType.Flick)
        {
            if (m_scrollMode == ScrollMode.eHorizontal)
            {
                // A finger moving right (positive X) or up (negative Y) passes true, which biases
                // the snap toward the element on the left or top.
                if (totalDelta.X > 0)
                {
                    CenterToCurrMiddleElement( true );
                }
                else
                {
                    CenterToCurrMiddleElement( false );
                }
            }
            else
            {
                if (totalDelta.Y > 0)
                {
                    CenterToCurrMiddleElement( false );
                }
                else
                {
                    CenterToCurrMiddleElement( true );
                }
            }

            m_autoScroll = true;
            m_pressed = false;
	        totalDelta = Vector2.Zero;
        }
        else if (Intersect( gesture.Position, parentPos ))
        {
               Vector2 delta = gesture.Delta;
               totalDelta+=delta;
               if (gesture.GestureType == GestureType.FreeDrag)
               {
                  if (m_scrollMode == ScrollMode.eHorizontal)
                  {
                      delta.Y = 0;
                  }
                  else
                  {
                      delta.X = 0;
                  }

                  // ScrollElements subtracts its argument, so passing −delta moves the elements
                  // with the finger.
                  ScrollElements( -delta );
                  m_pressed = true;
                  pressedTouch = gesture.Position;
               }
           }
            else if( m_pressed )
            {
	            //outside of touch but > sensitivity
               if (m_scrollMode == ScrollMode.eHorizontal)
               {
                   if( totalDelta.X > 0 )
                   {
                       CenterToCurrMiddleElement( true );
                   }
                   else
                   {
                       CenterToCurrMiddleElement( false );
                   }
               }
               else
               {
                   if (totalDelta.Y > 0)
                   {
                       CenterToCurrMiddleElement( false );
                   }
                   else
                   {
                       CenterToCurrMiddleElement( true );
                   }
               }

               m_autoScroll = true;
               m_pressed = false;
	           totalDelta = Vector2.Zero;
           }

        base.Update(dt, gesture, parentPos );
    }

    public void UpdateScroll(int dt)
    {
        if (!m_visible) 
            return;

        if (m_autoScroll)
        {
            // Moves a tenth of the remaining distance each call. For example, a target of −300
            // moves −30 and leaves −270, then −27, and so on. Once a step would be between −1 and
            // 1, the whole remainder is moved and the target is set to zero.
            Vector2 moveToTarget = m_scrollTarget / 10.0f;

	        if( moveToTarget.X <= 1 && moveToTarget.X > 0 )
	        {
		        moveToTarget.X = m_scrollTarget.X;
		        m_scrollTarget.X = 0;
	        }
	        else if( moveToTarget.X < 0 && moveToTarget.X > -1 )
	        {
		        moveToTarget.X = -1;
		        moveToTarget.X = m_scrollTarget.X;
		        m_scrollTarget.X = 0;
	        }
	        else
	        {
		        m_scrollTarget -= moveToTarget;
	        }

            if (m_scrollMode == ScrollMode.eHorizontal)
            {
                // Auto-scroll stops when the target on the scroll axis reaches exactly zero.
                // Movement on the other axis is dropped.
                if (m_scrollTarget.X == 0)
                {
                    m_autoScroll = false;
                }

                moveToTarget.Y = 0;
            }
            else
            {
                if (m_scrollTarget.Y == 0)
                {
                    m_autoScroll = false;
                }

                moveToTarget.X = 0;
            }
	
            // Negated because ScrollElements subtracts. The elements move by +moveToTarget, toward
            // the center.
            ScrollElements( -moveToTarget );
        }
        if( !m_carousel )
        {
            // The left/down arrow hides within 10 pixels of the start. The right/up arrow hides
            // within 10 pixels of the last element's offset. For example, with 5 elements 200
            // wide, it hides beyond 790.
            if( m_scrollOffset.X < 10 )
            {
                arrowLeftDown.SetVisible( false );
            }
            else
            {
                arrowLeftDown.SetVisible( true );
            }
            
            if( m_scrollOffset.X > m_elemSize.X*(m_scrollElements.Count-1) - 10 )
            {
                arrowRightUp.SetVisible( false );
            }
            else
            {
                arrowRightUp.SetVisible( true );
            }
        }
    }

    public void SetupCarousel()
    {
        if( m_carousel )
        {
            // Moves the last element back by the full strip length so it sits before the first
            // one. With 4 elements of width 200, the last one moves from 591 to −209. This needs
            // at least one element.
            Vector2 move = new Vector2( m_elemSize.X*m_scrollElements.Count, 0 ) ;
            m_scrollElements[m_scrollElements.Count-1].SetPos( m_scrollElements[m_scrollElements.Count-1].GetPos() - move );
            m_autoScroll = true;
            
            CenterToCurrMiddleElement( true );
        }
    }

    public void ScrollElements( Vector2 move )
    {
        // A single element never moves, and m_scrollOffset is left unchanged.
        if( m_scrollElements.Count == 1 )
            return; 
              
        // Accumulates the distance scrolled. Non-carousel clamping and arrow visibility rely on
        // it.
        m_scrollOffset += move;

        if( m_carousel )
        {
            for( int i = 0; i < m_scrollElements.Count; i++ ) 
            {
                m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() - move );

                if( m_scrollMode == ScrollMode.eHorizontal )
                {
                    // An element that passes the screen limit (X above 900 or below −500; Y beyond
                    // ±500) jumps one strip length to the other end. With 5 elements of width 200,
                    // an element at 910 moves to −90.
                    if( m_scrollElements[i].GetPos().X > 900 )
                    {
                        m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() - new Vector2( m_elemSize.X*m_scrollElements.Count, 0 ) );
                    }
                    else if (m_scrollElements[i].GetPos().X < -500)
                    {
                        m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() + new Vector2( m_elemSize.X * m_scrollElements.Count, 0 ) );
                    }
                }
                else
                {
                    if( m_scrollElements[i].GetPos().Y > 500 )
                    {
                        m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() - new Vector2( 0, m_elemSize.Y * m_scrollElements.Count ) );
                    }
                    else if (m_scrollElements[i].GetPos().Y < -500)
                    {
                        m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() + new Vector2( 0, m_elemSize.Y * m_scrollElements.Count ) );
                    }
                }
            }
        }
        else
        {
	        // Move has over shot the ends
	        if( m_scrollOffset.X < 0 )
	        {
		        // Trims the move so the offset lands exactly on the end. For example, offset 5
		        // with move −20 gives −15, so the move becomes −5 and the offset becomes 0.
		        move.X -= m_scrollOffset.X;
		        m_scrollOffset.X = 0;
		
	        }
	        else if( m_scrollOffset.X > m_elemSize.X*(m_scrollElements.Count-1) + 18  )
	        {
		        move.X -= m_scrollOffset.X - (m_elemSize.X*(m_scrollElements.Count-1) + 18);
		        m_scrollOffset.X = m_elemSize.X*(m_scrollElements.Count-1) + 18;
	        }
            for (int i = 0; i < m_scrollElements.Count; i++)
            {
                m_scrollElements[i].SetPos( m_scrollElements[i].GetPos() - move );
            }
        }
    }

    /// <summary>
    /// Chooses the element whose center (shifted 9 in X to undo AddToScroll) is nearest a probe
    /// point 200 (horizontal) or 100 (vertical) pixels off the middle. mode true probes left or
    /// above, and false probes right or below. The threshold is then removed from the result, so
    /// m_scrollTarget holds the distance from that element to the true middle.
    /// </summary>
    void CenterToCurrMiddleElement( bool mode )
    {
        // Starting at int.MaxValue means the first element checked always becomes the closest so
        // far.
        Vector2 closest = new Vector2( int.MaxValue, int.MaxValue );
        m_CurrCenterElemId = 0;

        Vector2 midScreenPos = new Vector2( m_pos.X + m_size.X / 2.0f, m_pos.Y + m_size.Y / 2.0f );
        int flickThreshold = m_scrollMode == ScrollMode.eHorizontal ? 200 : 100;
        if (mode == true)
        {
            flickThreshold *= -1;
        }

        if (m_scrollMode == ScrollMode.eHorizontal)
        {
            midScreenPos.X += flickThreshold;
        }
        else
        {
            midScreenPos.Y -= flickThreshold;
        }
        
        for( int i = 0; i < m_scrollElements.Count; i++ )
        {
            Vector2 elemMount = m_scrollElements[i].GetPos() + m_elemSize / 2.0f;
            elemMount.X += 9;

            Vector2 nextTarget = midScreenPos - elemMount;

            if (m_scrollMode == ScrollMode.eHorizontal)
            {
                if (Math.Abs( nextTarget.X ) < Math.Abs( closest.X ))
                {
                    closest = nextTarget;
                    m_CurrCenterElemId = i;
                }
            }
            else
            {
                if (Math.Abs( nextTarget.Y ) < Math.Abs( closest.Y ))
                {
                    closest = nextTarget;
                    m_CurrCenterElemId = i;
                }
            }
        }

        // Records whether this snap chose a different element than the previous snap.
        // SelectedElemChanged reports this.
        if (m_CurrCenterElemId != m_lastElemSelect)
        {
            m_selectChanged = true;
        }
        else
        {
            m_selectChanged = false;
        }

        m_lastElemSelect = m_CurrCenterElemId;

        if (m_scrollMode == ScrollMode.eHorizontal)
        {
            closest.Y = 0;
            // Removing the threshold converts the distance to the probe point into the distance to
            // the real middle. For example, −200 probe with closest −10 becomes 190.
            closest.X -= flickThreshold;
        }
        else
        {
            closest.X = 0;
            closest.Y += flickThreshold;
        }
        m_scrollTarget = closest;
    }

    public bool SelectedElemChanged()
    {
        return m_selectChanged;
    }
        
    public void CenterOnElement( int elemNum )
    {
        
    }
    
    public int GetCurrSelect()
    {
        return m_CurrCenterElemId;
    }


    public override void Draw(SpriteBatch spriteBatch, Vector2 parentPos )
    {
        if (!m_visible) 
            return;
        
        base.Draw(spriteBatch, parentPos );
        for (int i = 0; i < m_scrollElements.Count; i++)
        {
            // Element positions are relative to the scroll's own position plus m_elemOffset.
            m_scrollElements[i].Draw(spriteBatch, parentPos + m_pos + m_elemOffset);
        }
    }
 


    readonly Image arrowLeftDown;
    readonly Image arrowRightUp;
    readonly bool m_carousel;
    readonly List<Element> m_scrollElements;
    readonly ScrollMode m_scrollMode;
    int m_CurrCenterElemId;
    bool m_autoScroll;
    Vector2 m_elemOffset;
    Vector2 m_elemSize;
    int m_lastElemSelect;
    bool m_pressed;
    Vector2 m_scrollOffset;
    /// <summary>
    /// Distance still to scroll before the chosen element is centered. UpdateScroll uses it up.
    /// </summary>
    Vector2 m_scrollTarget;
    bool m_selectChanged;
    Vector2 pressedTouch;
    /// <summary>
    /// Drag movement accumulated since the last snap. Its sign sets the snap direction.
    /// </summary>
    Vector2 totalDelta;
}
}
