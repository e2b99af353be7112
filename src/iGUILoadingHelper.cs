using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// Shows a loading display over the screen: an activity indicator, a progress bar filled to
    /// progress, or both, over a dark backdrop.
    /// </summary>
    public static class iGUILoadingHelper
    {
        /// <summary>
        /// Progress of the loading, from 0 to 1.
        /// </summary>
        public static float progress = 0f;

        static GameObject display;
        static iGUILoading loading;
        static float backgroundOpacity;

        /// <summary>
        /// Shows the display; opacity is the opacity of the backdrop.
        /// </summary>
        public static void showLoading(iGUILoading type, float opacity)
        {
            loading = type;
            backgroundOpacity = opacity;
            progress = 0f;
            if (display == null)
            {
                display = new GameObject("iGUILoading");
                display.AddComponent<LoadingDisplay>();
            }
        }

        public static void hideLoading()
        {
            Object.DestroyImmediate(display);
        }

        /// <summary>
        /// Draws the display while it is shown.
        /// </summary>
        class LoadingDisplay : MonoBehaviour
        {
            void OnGUI()
            {
                GUI.depth = -1000;
                GUI.color = new Color(0f, 0f, 0f, backgroundOpacity);
                GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), "", GUI.skin.box);
                GUI.color = Color.white;
                float centerX = Screen.width * 0.5f;
                float centerY = Screen.height * 0.5f;
                if (loading != iGUILoading.ProgressBar)
                {
                    GUI.Box(new Rect(centerX - 20f, centerY - 60f, 40f, 40f), "Loading", GUI.skin.box);
                }
                if (loading != iGUILoading.ActivityIndicator)
                {
                    GUI.Box(new Rect(centerX - 100f, centerY, 200f, 10f), "", GUI.skin.box);
                    GUI.Box(new Rect(centerX - 100f, centerY, 200f * progress, 10f), "", GUI.skin.box);
                }
            }
        }
    }
}
