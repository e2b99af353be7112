// Stand-in for the game engine's API: the enums, with the values that are used.
namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, Repaint, Layout, Used, ContextClick }

    /// <summary>
    /// KeyCode members here take their order as values, unlike Unity, whose codes follow characters
    /// (Backspace is 8).
    /// </summary>
    public enum KeyCode { None, Backspace, Delete, UpArrow, DownArrow, RightArrow, LeftArrow, A, Return }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public enum FocusType { Keyboard, Passive }

    public enum HideFlags { None, HideAndDontSave }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum TouchScreenKeyboardType { Default, NumberPad }
}
