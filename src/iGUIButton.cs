using System.Collections.Generic;

namespace iGUI
{
    /// <summary>
    /// A button: a click calls clickCallback and the Click event.
    /// </summary>
    public class iGUIButton : iGUIElement
    {
        /// <summary>
        /// Largest squared distance, in pixels, between the press and the release of a click.
        /// </summary>
        public static float maxPositionDiffSqr = 400f;

        /// <summary>
        /// Called with the button on each click; several callbacks may be added.
        /// </summary>
        public iGUIEventCallback clickCallback;

        protected virtual float clickDistanceSqr
        {
            get { return maxPositionDiffSqr; }
        }

        public override List<string> getEventNames()
        {
            base.getEventNames();
            eventNames.Add("Click");
            return eventNames;
        }

        protected override void drawSelf()
        {
            base.drawSelf();
            if (isClicked(clickDistanceSqr))
            {
                if (clickCallback != null)
                {
                    clickCallback(this);
                }
                executeEvent("Click");
            }
        }
    }
}
