// Stand-in for the game engine's immediate-mode GUI API. Nothing is rendered: each drawing call
// appends a record of what it drew to Host.drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public GUIContent()
        {
        }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = new Color(0f, 0f, 0f, 1f);
    }

    public class GUIStyle
    {
        /// <summary>Pixels per character and per line in CalcSize.</summary>
        const float charWidth = 8f;
        const float lineHeight = 16f;

        public string name = "";
        public RectOffset border = new RectOffset();
        public RectOffset padding = new RectOffset();
        public RectOffset overflow = new RectOffset();
        public Vector2 contentOffset;
        public float fixedWidth;
        public float fixedHeight;
        public bool stretchWidth = true;
        public bool stretchHeight;
        public TextAnchor alignment;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            border = copy(other.border);
            padding = copy(other.padding);
            overflow = copy(other.overflow);
            contentOffset = other.contentOffset;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth;
            stretchHeight = other.stretchHeight;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
        }

        static RectOffset copy(RectOffset o)
        {
            return new RectOffset(o.left, o.right, o.top, o.bottom);
        }

        /// <summary>The text's longest line and its lines, plus the image and the padding; a fixed size wins.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? "").Split('\n');
            float width = lines.Max(l => l.Length) * charWidth;
            float height = lines.Length * lineHeight;
            if (content.image != null)
            {
                width += content.image.width;
                height = Math.Max(height, content.image.height);
            }
            width = fixedWidth > 0f ? fixedWidth : width + padding.left + padding.right;
            height = fixedHeight > 0f ? fixedHeight : height + padding.top + padding.bottom;
            return new Vector2(width, height);
        }

        public void Draw(Rect position, GUIContent content, int controlID)
        {
            Host.record("Draw", drawnRect(position), content.text);
        }

        /// <summary>The rect the style fills: its fixed size, grown by its overflow.</summary>
        internal Rect drawnRect(Rect r)
        {
            if (fixedWidth > 0f)
            {
                r.width = fixedWidth;
            }
            if (fixedHeight > 0f)
            {
                r.height = fixedHeight;
            }
            return new Rect(r.x - overflow.left, r.y - overflow.top, r.width + overflow.left + overflow.right, r.height + overflow.top + overflow.bottom);
        }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box = named("box");
        public GUIStyle button = named("button");
        public GUIStyle label = named("label");
        public GUIStyle window = new GUIStyle { name = "window", padding = new RectOffset(6, 6, 20, 6) };
        public GUIStyle scrollView = named("scrollview");
        public GUIStyle verticalScrollbar = named("verticalscrollbar");
        public GUIStyle verticalScrollbarDownButton = named("verticalscrollbardownbutton");
        public GUIStyle verticalScrollbarUpButton = named("verticalscrollbarupbutton");
        public GUIStyle verticalScrollbarThumb = named("verticalscrollbarthumb");
        public GUIStyle horizontalScrollbar = named("horizontalscrollbar");
        public GUIStyle horizontalScrollbarLeftButton = named("horizontalscrollbarleftbutton");
        public GUIStyle horizontalScrollbarRightButton = named("horizontalscrollbarrightbutton");
        public GUIStyle horizontalScrollbarThumb = named("horizontalscrollbarthumb");
        public GUIStyle[] customStyles = new GUIStyle[0];

        static GUIStyle named(string name)
        {
            return new GUIStyle { name = name };
        }

        /// <summary>The built-in or custom style of that name, in any case; null when there is none.</summary>
        public GUIStyle FindStyle(string styleName)
        {
            GUIStyle[] builtIn = { box, button, label, window, scrollView, verticalScrollbar, verticalScrollbarDownButton, verticalScrollbarUpButton, verticalScrollbarThumb, horizontalScrollbar, horizontalScrollbarLeftButton, horizontalScrollbarRightButton, horizontalScrollbarThumb };
            return builtIn.Concat(customStyles).FirstOrDefault(s => s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin defaultSkin;
        static GUISkin current;

        /// <summary>Origin of the window being drawn, in the coordinates outside it.</summary>
        internal static Vector2 origin;
        /// <summary>Window ids from back to front.</summary>
        internal static List<int> windowOrder = new List<int>();
        internal static List<PendingWindow> pendingWindows = new List<PendingWindow>();

        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static string tooltip = "";

        /// <summary>Starts as the default skin; null puts the default back.</summary>
        public static GUISkin skin
        {
            get
            {
                if (current == null)
                {
                    current = defaultSkin ?? (defaultSkin = new GUISkin());
                }
                return current;
            }
            set { current = value; }
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Box(position, new GUIContent(text), style);
        }

        /// <summary>Draws the box; a hovered content's tooltip becomes GUI.tooltip.</summary>
        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            if (content.tooltip != "" && position.Contains(Event.current.mousePosition))
            {
                tooltip = content.tooltip;
            }
            Host.record("Box", style.drawnRect(position), content.text);
        }

        /// <summary>True on the mouse up that lands on it.</summary>
        public static bool Button(Rect position, string text)
        {
            Host.record("Button", position, text);
            Event e = Event.current;
            if (e.type == EventType.MouseUp && position.Contains(e.mousePosition))
            {
                e.Use();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Queues the window; after the OnGUI calls of the event the host runs the window functions
        /// with the window's rect as the origin.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            pendingWindows.Add(new PendingWindow { id = id, rect = clientRect, func = func, text = text, matrix = matrix, origin = origin });
            if (!windowOrder.Contains(id))
            {
                windowOrder.Add(id);
            }
            return clientRect;
        }

        /// <summary>
        /// Runs the queued windows: from back to front on Repaint, so the front one is drawn last,
        /// and from front to back for input, so the front one takes it first.
        /// </summary>
        internal static void runWindows()
        {
            List<PendingWindow> windows = pendingWindows.OrderBy(w => windowOrder.IndexOf(w.id)).ToList();
            pendingWindows.Clear();
            if (Event.current.type != EventType.Repaint)
            {
                windows.Reverse();
            }
            foreach (PendingWindow w in windows)
            {
                matrix = w.matrix;
                origin = w.origin;
                Host.record("Window", w.rect, w.text);
                origin = w.origin + new Vector2(w.rect.x, w.rect.y);
                w.func(w.id);
            }
        }

        internal class PendingWindow
        {
            public int id;
            public Rect rect;
            public WindowFunction func;
            public string text;
            public Matrix4x4 matrix;
            public Vector2 origin;
        }

        public static void BringWindowToFront(int windowID)
        {
            windowOrder.Remove(windowID);
            windowOrder.Add(windowID);
        }

        public static void BringWindowToBack(int windowID)
        {
            windowOrder.Remove(windowID);
            windowOrder.Insert(0, windowID);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            Host.record("DrawTexture", position, image.name);
        }

        /// <summary>The stand-in has no focus by name, so the name is not kept.</summary>
        public static void SetNextControlName(string name)
        {
        }
    }

    public static class GUIUtility
    {
        internal static int lastControlID;
        internal static Dictionary<KeyValuePair<Type, int>, object> stateObjects = new Dictionary<KeyValuePair<Type, int>, object>();

        public static int keyboardControl;

        /// <summary>Scales the GUI matrix about a point of the current GUI coordinates.</summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector2 p = pivotPoint + GUI.origin;
            Matrix4x4 m = GUI.matrix;
            m.m03 += m.m00 * p.x * (1f - scale.x);
            m.m13 += m.m11 * p.y * (1f - scale.y);
            m.m00 *= scale.x;
            m.m11 *= scale.y;
            GUI.matrix = m;
        }

        public static int GetControlID(int hint, FocusType focus)
        {
            return ++lastControlID;
        }

        /// <summary>One object per type and control id, made on the first ask.</summary>
        public static object GetStateObject(Type t, int controlID)
        {
            KeyValuePair<Type, int> key = new KeyValuePair<Type, int>(t, controlID);
            if (!stateObjects.TryGetValue(key, out object state))
            {
                stateObjects[key] = state = Activator.CreateInstance(t);
            }
            return state;
        }
    }

    /// <summary>The state of a text control: its text, cursor and selection.</summary>
    public class TextEditor
    {
        public string text = "";
        public int cursorIndex;
        public int selectIndex;

        public string SelectedText
        {
            get { return text.Substring(Math.Min(cursorIndex, selectIndex), Math.Abs(cursorIndex - selectIndex)); }
        }

        /// <summary>Collapses a selection to its right end, else moves the cursor one place right.</summary>
        public void MoveRight()
        {
            cursorIndex = cursorIndex != selectIndex ? Math.Max(cursorIndex, selectIndex) : Math.Min(cursorIndex + 1, text.Length);
            selectIndex = cursorIndex;
        }
    }
}
