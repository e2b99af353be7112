// Stand-in for the game engine's API: events, input, screen, application, time and the device
// keyboard. The host sets their values.
using System;

namespace UnityEngine
{
    public class Event
    {
        internal Vector2 screenPosition;

        public static Event current = new Event();

        public EventType type;
        public int button;
        public int clickCount;
        public KeyCode keyCode;
        public bool control;
        public bool command;

        /// <summary>
        /// Set in screen pixels from the top left; read in the coordinates of the window being
        /// drawn and under GUI.matrix, as the GUI sees it.
        /// </summary>
        public Vector2 mousePosition
        {
            get { return GUI.matrix.inverse(screenPosition) - GUI.origin; }
            set { screenPosition = value; }
        }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag; }
        }

        public bool isKey
        {
            get { return type == EventType.KeyDown || type == EventType.KeyUp; }
        }

        public void Use()
        {
            type = EventType.Used;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        /// <summary>In screen pixels from the bottom left.</summary>
        public static Vector3 mousePosition;
        public static DeviceOrientation deviceOrientation;

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touches[index];
        }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool showCursor = true;

        /// <summary>0 when the device does not tell.</summary>
        public static float dpi { get; set; }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string unityVersion = "4.6.1f1";
        public static string dataPath = "Assets";

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation { level = name };
            Host.loads.Add(operation);
            return operation;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return LoadLevelAsync(index.ToString());
        }
    }

    /// <summary>A level load; the host steps it a quarter a frame, then records the level as loaded.</summary>
    public class AsyncOperation
    {
        internal string level;
        public bool isDone;
        public float progress;

        internal void step()
        {
            progress = Math.Min(1f, progress + 0.25f);
            if (progress >= 1f)
            {
                isDone = true;
                Host.loadedLevels.Add(level);
            }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The editor's asset lookup. The framework's editor art is missing: asked for a Texture2D,
        /// the stand-in gives a blank placeholder named after the asset path.
        /// </summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            return type == typeof(Texture2D) ? new Texture2D(1, 1) { name = assetPath } : null;
        }
    }

    public static class Time
    {
        public static float realtimeSinceStartup;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class TouchScreenKeyboard
    {
        bool m_active = true;

        public string text;
        public bool done;

        /// <summary>Closing the keyboard makes it done.</summary>
        public bool active
        {
            get { return m_active; }
            set
            {
                m_active = value;
                done |= !value;
            }
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            return Host.keyboard = new TouchScreenKeyboard { text = text };
        }
    }
}
