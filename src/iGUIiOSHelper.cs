using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// Opens and reads the device keyboard. While a multiline keyboard is open and the root's
    /// mobileKeyboardOptimization is on, it draws a red Done button that closes the keyboard.
    /// </summary>
    public class iGUIiOSHelper : MonoBehaviour
    {
        TouchScreenKeyboard keyboard;
        bool multiline;

        public void openKeyboard(string value, bool autocorrection, bool multiline, bool secure)
        {
            keyboard = TouchScreenKeyboard.Open(value, TouchScreenKeyboardType.Default, autocorrection, multiline, secure);
            this.multiline = multiline;
        }

        public void openNumberKeyboard(string value)
        {
            keyboard = TouchScreenKeyboard.Open(value, TouchScreenKeyboardType.NumberPad, false, false, false);
            multiline = false;
        }

        /// <summary>
        /// True while the keyboard is open; false closes it.
        /// </summary>
        public bool isActive
        {
            get { return keyboard != null && keyboard.active; }
            set
            {
                if (keyboard != null)
                {
                    keyboard.active = value;
                }
            }
        }

        /// <summary>
        /// True once the keyboard is done, and while none was opened.
        /// </summary>
        public bool isDone
        {
            get { return keyboard == null || keyboard.done; }
        }

        public string text
        {
            get { return keyboard != null ? keyboard.text : ""; }
            set
            {
                if (keyboard != null)
                {
                    keyboard.text = value;
                }
            }
        }

        void OnGUI()
        {
            if (multiline && isActive && iGUIRoot.instance != null && iGUIRoot.instance.mobileKeyboardOptimization)
            {
                GUI.backgroundColor = Color.red;
                if (GUI.Button(new Rect(Screen.width - 90f, 10f, 80f, 40f), "Done"))
                {
                    keyboard.active = false;
                }
            }
        }
    }
}
