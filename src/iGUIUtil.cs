using UnityEngine;

namespace iGUI
{
    public static class iGUIUtil
    {
        /// <summary>
        /// Undoes a scale about the pivot.
        /// </summary>
        public static Vector2 descalePoint(Vector2 point, Vector2 pivot, float scale)
        {
            return pivot + (point - pivot) / scale;
        }
    }
}
