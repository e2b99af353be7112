using System.Collections.Generic;
using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// Records the touch of each frame.
    /// </summary>
    public static class GestureManager
    {
        /// <summary>
        /// The touches pushed since init, one a frame.
        /// </summary>
        public static List<Touch> touches = new List<Touch>();
        /// <summary>
        /// True once this frame's touch is pushed.
        /// </summary>
        public static bool isReady = false;

        /// <summary>
        /// Starts an empty record of touches.
        /// </summary>
        public static void init()
        {
            touches = new List<Touch>();
        }

        public static void pushTouch(Touch touch)
        {
            touches.Add(touch);
        }
    }
}
