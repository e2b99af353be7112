using UnityEngine;

namespace iGUI
{
    public enum iGUIMouseCursor { Arrow, ResizeUpLeft, ResizeUpRight, ResizeVertical, ResizeHorizontal }

    /// <summary>
    /// Window: the tooltip is drawn in a window above everything; InPlace: where OnGUI is.
    /// </summary>
    public enum TooltipRenderStrategy { Window, InPlace }

    /// <summary>
    /// ScaleToFit: the image's own size, centred; StretchToFill: the whole rect; ScaleAndCrop: covers
    /// the rect; FitInside: the whole image inside the rect.
    /// </summary>
    public enum iGUIImageScaleMode { ScaleToFit, StretchToFill, ScaleAndCrop, FitInside }

    /// <summary>
    /// VerticalDenseFromBottom: the items stand from the bottom up, each on the one before it.
    /// </summary>
    public enum iGUILayout { None, VerticalDenseFromBottom }

    public enum iGUILoading { ActivityIndicator, ProgressBar, Both }

    public delegate void iGUIEventCallback(iGUIElement caller);

    // Editor callbacks, handed in by the editor.
    public delegate void OpenContext(Rect rect, iGUIElement element);
    public delegate void RegisterUndo(iGUIElement[] elements, string name);
    public delegate void SetCursor(iGUIMouseCursor cursor);
    public delegate void SetActiveGameObject(GameObject gameObject);
    public delegate void AddToSelection(GameObject gameObject);
    public delegate void Focus();
    public delegate string GetCodeFilePath();
    public delegate void ChangeVariableName(iGUIElement element, string oldName, string newName);
    public delegate bool IsEditorAvailable();
    public delegate bool IsBuildTargetTouch();
    public delegate void ConvertToSmartObject(iGUIElement[] elements);
}
