using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// An image, drawn with its scale mode; it clicks as a button does.
    /// </summary>
    public class iGUIImage : iGUIButton
    {
        /// <summary>
        /// Largest squared distance, in pixels, between the press and the release of a click.
        /// </summary>
        public new static float maxPositionDiffSqr = 400f;

        /// <summary>
        /// The image to draw.
        /// </summary>
        public Texture image;
        /// <summary>
        /// How the image fills the rect.
        /// </summary>
        public iGUIImageScaleMode scaleMode = iGUIImageScaleMode.ScaleToFit;

        protected override float clickDistanceSqr
        {
            get { return maxPositionDiffSqr; }
        }

        protected override void drawSelf()
        {
            if (image != null)
            {
                iGUIRoot.applyImageScaleMode(style, new Vector2(image.width, image.height), rect, scaleMode);
            }
            label.image = image;
            base.drawSelf();
        }
    }
}
