using System;

namespace iGUI
{
    /// <summary>
    /// Easing curves of the tween actions.
    /// </summary>
    public static class iTweeniGUI
    {
        public enum EaseType
        {
            spring
        }

        /// <summary>
        /// The value at time t, from 0 to 1, between start and end. The spring overshoots the end
        /// value, then swings back and settles on it.
        /// </summary>
        public static float ease(EaseType easeType, float start, float end, float t)
        {
            float s = 1f - (1f - t) * (1f - t) * (float)Math.Cos(2.5 * Math.PI * t);
            return start + (end - start) * s;
        }
    }
}
