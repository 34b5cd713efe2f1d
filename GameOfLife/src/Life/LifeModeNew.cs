/*
 * Runs a sliding panel that owns the element tree in m_mainLayout. init activates the panel and
 * starts an upward slide to y 0. StartAnimDown slides it toward y 480 and, once the slide stops,
 * Update marks it finished and deactivates it. Each Update passes every gesture to the layout
 * offset by m_pos, advances the slide, then ticks the layout. m_mainLayout is not assigned in this
 * class, yet Update and Draw use it, so it has to be set before either runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;
using System;
using GameOfLife.Life.UI;
using Microsoft.Xna.Framework.Content;
using System.Windows;

namespace GameOfLife.Life
{
    public class LifeModeNew
    {
        protected bool m_activated;
        protected bool m_anim;
        protected float m_animSpeed = 10f;
        protected bool m_closeAfterAnim;
        protected Vector2 m_destPos;
        public bool m_finished;
        protected Element m_mainLayout;
        protected Vector2 m_pos;

        public LifeModeNew()
        {
            m_activated = false;
        }

        public bool IsActivated()
        {
            return m_activated;
        }

        public void Activate()
        {
            m_activated = true;
        }

        public void Deactivate()
        {
            m_activated = false;
        }

        public virtual void init()
        {
            Activate();
            StartAnimUp();            
        }

        public virtual bool OnBackKey()
        {
            return false;
        }

        public void StartAnimDown()
        {
            m_anim = true;
            m_animSpeed = 7f;
            m_destPos = new Vector2(0, 480);
            m_closeAfterAnim = true;
        }

        public void StartAnimUp()
        {
            m_anim = true;
            m_animSpeed = 10f;
            m_destPos = new Vector2(0, 0);
            m_closeAfterAnim = false;
        }


        public virtual void Update(int dt, List<GestureSample> gestures)
        {
            foreach (GestureSample gesture in gestures)
            {
                m_mainLayout.Update(dt, gesture, m_pos);
            }
            if (m_anim)
            {
                UpdateAnim(dt);
            }

            m_mainLayout.UpdateElement(dt);

            // This runs only after UpdateAnim has ended the slide, so a closing panel stays drawn
            // until it reaches y 480. Clearing m_closeAfterAnim makes the close happen once.
            if (!m_anim && m_closeAfterAnim)
            {
                m_closeAfterAnim = false;
                m_finished = true;
                Deactivate();
            }
        }

        /// <summary>
        /// Each step moves a share dt/1000*m_animSpeed of the remaining distance, so the slide
        /// eases out. For example, with dt 33 and speed 10 the share is 0.33, so a slide up from y
        /// 480 goes to 321.6 on its first step. Once within 1 pixel, it snaps to m_destPos and
        /// ends.
        /// </summary>
        public virtual void UpdateAnim(int dt)
        {
            float f = dt / 1000.0f * m_animSpeed;
            Vector2 diff = m_pos - m_destPos;
            if (Math.Abs(diff.Y) <= 1.0f)
            {
                m_anim = false;
                m_pos.Y = m_destPos.Y;
                return;
            }
            else
            {
                m_pos.Y -= f*diff.Y;
            }
        }

        
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (!(m_activated)) return;
            m_mainLayout.Draw(spriteBatch, m_pos);
        } 
    }
}
