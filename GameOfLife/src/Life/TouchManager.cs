/*
 * A single shared instance turns on tap, free-drag, pinch and drag-complete gestures for the XNA
 * touch panel when it is first accessed. Each Update stores the current touch state, so every
 * GetTouches call sees that same snapshot until the next Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    public class TouchManager
    {

        private static TouchManager instance;
        private TouchCollection touches;
     
        private TouchManager()
        {
            TouchPanel.EnabledGestures = GestureType.Tap | GestureType.FreeDrag | GestureType.Pinch |
                                           GestureType.DragComplete;
                
        }


        public static TouchManager Instance
        {
            get
            {
                if (instance == null) instance = new TouchManager();
                return instance;
            }
        }
        /// <summary>
        /// GetTouches returns whatever this stored most recently.
        /// </summary>
        public void Update()
        {
            touches = TouchPanel.GetState();
        }

        public TouchCollection GetTouches()
        {
            return touches;
        }



    }
}
