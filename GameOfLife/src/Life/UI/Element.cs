/*
 * Gives the base node of a UI tree whose positions are relative to the parent. Draw and Update
 * recurse, passing parentPos + m_pos down, so each child gets its parent's absolute position.
 * m_rectangle mirrors m_pos and m_size in integers, and it is the hit area for Intersect unless a
 * non-empty touch rectangle was given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;
using System;

namespace GameOfLife.Life.UI
{
    public class Element
    {
        public List<Element> children;
        protected bool m_ignoreParentPos; // if this element should ignore parent position in calculations of drawing and updating
        protected Vector2 m_pos;
        protected Rectangle m_rectangle;
        protected Vector2 m_size;
        protected Rectangle m_touchRectangle;
        protected bool m_visible;

        public Element(Vector2 pos, Vector2 size)
        {
            m_pos = pos;
            m_size = size;
            m_rectangle = new Rectangle((int) m_pos.X, (int) m_pos.Y, (int) m_size.X, (int) m_size.Y);
            m_visible = true;
            children = new List<Element>();
            m_ignoreParentPos = false;
        }

        public Element(Vector2 pos, Vector2 size, Rectangle touchRect)
        {
            m_pos = pos;
            m_size = size;
            m_touchRectangle = touchRect;
            m_rectangle = new Rectangle((int)m_pos.X, (int)m_pos.Y, (int)m_size.X, (int)m_size.Y);
            m_visible = true;
            children = new List<Element>();
            m_ignoreParentPos = false;
        }

        public Element GetChild(int num)
        {
            // Returns null when num is at or past the end of the list.
            if (num < children.Count)
            {
                return children[num];
            }
            return null;
        }

        public virtual void Draw(SpriteBatch spriteBatch, Vector2 parentPos)
        {
            if (!m_visible) return;
            for (int i = 0; i < children.Count; i++)
            {
                // Children are drawn in list order, so later children paint over earlier ones.
                children[i].Draw(spriteBatch, parentPos + m_pos);
            }
        }

        public void SetIgnoreParentPos(bool val)
        {
            m_ignoreParentPos = val;   
        }

        public void AddChild(Element elem)
        {
            children.Add(elem);
        }

        public void DestroyChildren()
        {
            children.Clear();
        }

        public void SetSize(Vector2 size)
        {
            m_size = size;
            // The float values are truncated to ints here, and SetPos does the same.
            // m_touchRectangle is not rebuilt by either.
            m_rectangle = new Rectangle((int)m_pos.X, (int)m_pos.Y, (int)m_size.X, (int)m_size.Y);
        }

        public bool IsVisible()
        {
            return m_visible;
        }

        public void SetVisible(bool val)
        {
            m_visible = val;
        }

        public Vector2 GetPos()
        {
            return m_pos;
        }

        public Vector2 GetSize()
        {
            return m_size;
        }

        public virtual void SetPos(Vector2 pos)
        {
            m_pos = pos;
            m_rectangle = new Rectangle((int)m_pos.X, (int)m_pos.Y, (int)m_size.X, (int)m_size.Y);
        }

        public virtual void Update(int dt, GestureSample gesture, Vector2 parentPos)
        {
            // An invisible element drops gestures for its whole subtree, but UpdateElement below
            // still ticks every child.
            if (!m_visible) return;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].Update(dt, gesture, parentPos + m_pos);
            }
        }

        public virtual void UpdateElement(int dt)
        {
            for (int i = 0; i < children.Count; i++)
            {
                children[i].UpdateElement(dt);
            }
        }

        /// <summary>
        /// parentPos must be the parent's absolute position, since both rectangles already include
        /// this element's own offset. Edges count as hits. For example, a rectangle (10,20,100,50)
        /// with parentPos (0,100) hits x 10 to 110 and y 120 to 170.
        /// </summary>
        public bool Intersect(Vector2 touch, Vector2 parentPos)
        {
            bool retval = false;
            if (!m_touchRectangle.IsEmpty)
            {
                retval = touch.X >= m_touchRectangle.X + parentPos.X && touch.X <= m_touchRectangle.Right + parentPos.X && touch.Y >= m_touchRectangle.Y + parentPos.Y &&  touch.Y <= m_touchRectangle.Bottom + parentPos.Y;
            }
            else
            {
                retval = touch.X >= m_rectangle.X + parentPos.X && touch.X <= m_rectangle.Right + parentPos.X
                         && touch.Y >= m_rectangle.Y + parentPos.Y
                         && touch.Y <= m_rectangle.Bottom + parentPos.Y;
            }

            return retval;
        }
    }
}
