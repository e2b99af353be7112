using System;

namespace iGUI
{
    /// <summary>
    /// A screen scale rule: within its dpi range, roots draw at its dpi scale.
    /// </summary>
    [Serializable]
    public class ScreenScaleCondition
    {
        /// <summary>
        /// Lowest and highest dpi of the rule, inclusive.
        /// </summary>
        public float minDpi = 0f;
        public float maxDpi = 10000f;
        /// <summary>
        /// The scale the rule sets.
        /// </summary>
        public float dpiScale = 1f;

        /// <summary>
        /// True when iGUIRoot.dpi lies in the rule's range.
        /// </summary>
        public bool isValid()
        {
            return iGUIRoot.dpi >= minDpi && iGUIRoot.dpi <= maxDpi;
        }
    }
}
