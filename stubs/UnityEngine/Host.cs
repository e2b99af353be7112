// Stand-in for the game engine's host program: it runs frames over the live behaviours, as the
// engine calls Awake, Update and OnGUI, and records what the GUI draws. The example and the tests
// drive it; the framework never calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One drawing call: what drew, its rect on the screen, its text.</summary>
    public class DrawRecord
    {
        public string what;
        public Rect rect;
        public string text;

        public override string ToString()
        {
            return what + " " + rect + " \"" + text + "\"";
        }
    }

    public static class Host
    {
        static HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>();
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();

        /// <summary>The screen: what was drawn since the last Reset or Clear.</summary>
        public static List<DrawRecord> drawn = new List<DrawRecord>();
        /// <summary>Exceptions thrown by the behaviours' messages, which the engine logs and survives.</summary>
        public static List<Exception> errors = new List<Exception>();
        public static List<string> loadedLevels = new List<string>();
        /// <summary>The device keyboard last opened.</summary>
        public static TouchScreenKeyboard keyboard;

        /// <summary>Destroys every game object and puts the engine's values back to their defaults.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Object.live.OfType<GameObject>().ToList())
            {
                Object.DestroyImmediate(go);
            }
            awake.Clear();
            coroutines.Clear();
            loads.Clear();
            drawn.Clear();
            errors.Clear();
            loadedLevels.Clear();
            keyboard = null;
            Screen.width = 1024;
            Screen.height = 768;
            Screen.dpi = 0f;
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.showCursor = true;
            Input.touches = new Touch[0];
            Input.mousePosition = Vector3.zero;
            Input.deviceOrientation = DeviceOrientation.Unknown;
            Application.isPlaying = true;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.unityVersion = "4.6.1f1";
            Application.dataPath = "Assets";
            Time.realtimeSinceStartup = 0f;
            GUI.skin = null;
            GUI.windowOrder.Clear();
            GUI.pendingWindows.Clear();
            GUIUtility.stateObjects.Clear();
            GUIUtility.keyboardControl = 0;
            Event.current = new Event();
        }

        /// <summary>An event with the mouse at a screen point, in pixels from the top left.</summary>
        public static Event MouseEvent(EventType type, float x, float y)
        {
            return new Event { type = type, mousePosition = new Vector2(x, y) };
        }

        /// <summary>An event at the current mouse position.</summary>
        public static Event MouseEvent(EventType type)
        {
            return MouseEvent(type, Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        }

        public static void Frame(params Event[] events)
        {
            Frame(0.02f, events);
        }

        /// <summary>
        /// One frame: Awake on new behaviours, Update, then OnGUI for each event (by default Layout
        /// then Repaint; the mouse moves to each event's position) and the windows, the coroutines and level loads stepped once, and the clock advanced.
        /// In edit mode only behaviours marked ExecuteInEditMode run.
        /// </summary>
        public static void Frame(float seconds, params Event[] events)
        {
            if (events.Length == 0)
            {
                events = new Event[] { MouseEvent(EventType.Layout), MouseEvent(EventType.Repaint) };
            }
            List<MonoBehaviour> behaviours = Object.live.OfType<MonoBehaviour>()
                .Where(b => Application.isPlaying || b.GetType().IsDefined(typeof(ExecuteInEditMode), true)).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => awake.Add(b)))
            {
                send(b, "Awake");
            }
            foreach (MonoBehaviour b in behaviours)
            {
                send(b, "Update");
            }
            foreach (Event e in events)
            {
                Event.current = e;
                Input.mousePosition = new Vector3(e.screenPosition.x, Screen.height - e.screenPosition.y, 0f);
                foreach (MonoBehaviour b in behaviours)
                {
                    GUI.matrix = Matrix4x4.identity;
                    GUI.origin = Vector2.zero;
                    GUI.color = GUI.contentColor = GUI.backgroundColor = Color.white;
                    GUI.tooltip = "";
                    GUIUtility.lastControlID = 0;
                    send(b, "OnGUI");
                }
                GUI.runWindows();
            }
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
            foreach (AsyncOperation load in loads.ToArray())
            {
                load.step();
                if (load.isDone)
                {
                    loads.Remove(load);
                }
            }
            Time.realtimeSinceStartup += seconds;
        }

        static void send(MonoBehaviour b, string message)
        {
            if (b.destroyed || (message != "Awake" && !b.enabled))
            {
                return;
            }
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException ex)
            {
                errors.Add(ex.InnerException);
                Debug.Log(ex.InnerException);
            }
        }

        internal static void record(string what, Rect r, string text)
        {
            Vector3 a = GUI.matrix.MultiplyPoint(new Vector3(r.x + GUI.origin.x, r.y + GUI.origin.y, 0f));
            Vector3 b = GUI.matrix.MultiplyPoint(new Vector3(r.x + r.width + GUI.origin.x, r.y + r.height + GUI.origin.y, 0f));
            drawn.Add(new DrawRecord { what = what, rect = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y)), text = text });
        }
    }
}
