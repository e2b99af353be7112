using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// Base of every iGUI element. Positions and sizes strictly between -2 and 2 are relative to
    /// the container, others are pixels.
    /// </summary>
    public class iGUIElement : MonoBehaviour
    {
        /// <summary>
        /// Name of the element in code: the code class's field and event handlers are named after it
        /// in camel case. "_noname_" until named.
        /// </summary>
        public string variableName = "_noname_";
        /// <summary>
        /// The element that this one stands for in code, if any.
        /// </summary>
        public iGUIElement smartObject;
        /// <summary>
        /// Position and size within the container, relative or in pixels.
        /// </summary>
        public Rect positionAndSize;
        /// <summary>
        /// The rect that positionAndSize is relative to: the container's content rect.
        /// </summary>
        [NonSerialized]
        public Rect containerRect;
        /// <summary>
        /// The drawn rect: baseRect scaled about its centre.
        /// </summary>
        [NonSerialized]
        public Rect rect;
        /// <summary>
        /// positionAndSize in pixels, before scaling.
        /// </summary>
        [NonSerialized]
        public Rect baseRect;
        /// <summary>
        /// Scale of the drawn rect about its centre; tweens change it.
        /// </summary>
        [NonSerialized]
        public float scale = 1f;
        /// <summary>
        /// The container holding this element; null for the root.
        /// </summary>
        [NonSerialized]
        public iGUIContainer container;
        /// <summary>
        /// The root this element belongs to.
        /// </summary>
        [NonSerialized]
        public iGUIRoot root;
        /// <summary>
        /// Text, image and tooltip of the element.
        /// </summary>
        public GUIContent label = new GUIContent();
        /// <summary>
        /// Style the element is drawn with.
        /// </summary>
        public GUIStyle style;
        /// <summary>
        /// Child elements, in drawing order; empty for a leaf.
        /// </summary>
        [NonSerialized]
        public List<iGUIElement> items = new List<iGUIElement>();
        /// <summary>
        /// Event names of this element type, filled by getEventNames.
        /// </summary>
        [NonSerialized]
        public List<string> eventNames = new List<string>();
        /// <summary>
        /// The current event. The root sets it in each OnGUI.
        /// </summary>
        protected static Event e = new Event();
        /// <summary>
        /// Cache of the assembly holding the code class. Cleared by the root's Awake.
        /// </summary>
        public static Assembly targetAssembly;

        /// <summary>
        /// Code class methods bound to this element's events.
        /// </summary>
        Dictionary<string, MethodInfo> eventHandlers = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// Tweens this element runs, advanced on each Repaint.
        /// </summary>
        internal List<iGUITweenActionBase> tweens = new List<iGUITweenActionBase>();
        bool drawLate;
        bool pressed;
        Vector2 pressPosition;

        /// <summary>
        /// True for values used as a share of the container: strictly between -2 and 2.
        /// </summary>
        public static bool isRelative(float value)
        {
            return value > -2f && value < 2f;
        }

        /// <summary>
        /// A relative value times the size, or the value itself in pixels.
        /// </summary>
        public static float inputValueToRectValue(float size, float value)
        {
            return isRelative(value) ? value * size : value;
        }

        /// <summary>
        /// Centre of the rect.
        /// </summary>
        public static Vector2 getRectCenter(Rect r)
        {
            return new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f);
        }

        /// <summary>
        /// The name with its first letter in lower case.
        /// </summary>
        public static string getCamelCase(string name)
        {
            return char.ToLower(name[0]) + name.Substring(1);
        }

        /// <summary>
        /// The assembly that defines the root's code class, cached; null when there is none.
        /// </summary>
        public static Assembly getTargetAssembly()
        {
            if (targetAssembly == null)
            {
                string typeName = iGUIRoot.getCodeTypeName();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.GetType(typeName) != null)
                    {
                        targetAssembly = a;
                        break;
                    }
                }
            }
            return targetAssembly;
        }

        /// <summary>
        /// Takes the element's style from the current skin: the style named after the element type
        /// (iGUIButton: "Button"), else "label".
        /// </summary>
        public virtual void onCreate()
        {
            style = getCopyStyle(style, GetType().Name.Substring(4), "label");
        }

        /// <summary>
        /// A copy of the current skin's style called <b>name</b>, else of <b>fallback</b>; where the skin
        /// has neither, <b>current</b> (a new style when that is null).
        /// </summary>
        public GUIStyle getCopyStyle(GUIStyle current, string name, string fallback)
        {
            GUISkin s = iGUIRoot.skin != null ? iGUIRoot.skin : GUI.skin;
            GUIStyle found = s.FindStyle(name) ?? s.FindStyle(fallback);
            if (found != null)
            {
                return new GUIStyle(found);
            }
            return current ?? new GUIStyle();
        }

        /// <summary>
        /// Sets positionAndSize; the rects follow before the next draw.
        /// </summary>
        public void setPositionAndSize(Rect r)
        {
            positionAndSize = r;
        }

        /// <summary>
        /// Computes baseRect from positionAndSize within containerRect, rect from the scale, then the
        /// rects of the items. The root's rect is its containerRect.
        /// </summary>
        public virtual void refreshRect()
        {
            if (container == null)
            {
                baseRect = containerRect;
            }
            else
            {
                float width = inputValueToRectValue(containerRect.width, positionAndSize.width);
                float height = inputValueToRectValue(containerRect.height, positionAndSize.height);
                baseRect.width = width;
                baseRect.height = height;
                baseRect.x = containerRect.x + inputValueToRectValue(containerRect.width - width, positionAndSize.x);
                baseRect.y = containerRect.y + inputValueToRectValue(containerRect.height - height, positionAndSize.y);
                if (container.layout == iGUILayout.VerticalDenseFromBottom)
                {
                    baseRect.y = containerRect.y + containerRect.height - height;
                }
            }
            rect = new Rect(baseRect.x + baseRect.width * (1f - scale) * 0.5f, baseRect.y + baseRect.height * (1f - scale) * 0.5f, baseRect.width * scale, baseRect.height * scale);
            refreshItems();
        }

        /// <summary>
        /// Refreshes the items' rects; only containers have items.
        /// </summary>
        protected virtual void refreshItems()
        {
        }

        /// <summary>
        /// Rebuilds items from the elements on the child objects, in order, recursively.
        /// </summary>
        public void fetchItems()
        {
            items.Clear();
            for (int i = 0; i < transform.childCount; i++)
            {
                iGUIElement item = transform.GetChild(i).GetComponent<iGUIElement>();
                if (item != null)
                {
                    item.container = this as iGUIContainer;
                    item.root = root;
                    items.Add(item);
                    item.fetchItems();
                }
            }
        }

        /// <summary>
        /// Initialises this element, then its items, depth first.
        /// </summary>
        public void initItems()
        {
            afterInit();
            foreach (iGUIElement item in items)
            {
                item.initItems();
            }
        }

        /// <summary>
        /// The end of an element's initialisation, where it prepares its own actions.
        /// </summary>
        protected virtual void afterInit()
        {
        }

        /// <summary>
        /// Binds the events of this element and its items to the code class's methods named
        /// &lt;variableName&gt;_&lt;EventName&gt;(iGUIElement caller), and sets the code class's field named
        /// after the element to it.
        /// </summary>
        public void initEvents()
        {
            Type codeType = root.codeTypeRuntime;
            string name = getCamelCase(variableName);
            eventHandlers.Clear();
            foreach (string eventName in getEventNames())
            {
                MethodInfo handler = codeType?.GetMethod(name + "_" + eventName, new Type[] { typeof(iGUIElement) });
                if (handler != null)
                {
                    eventHandlers[eventName] = handler;
                }
            }
            FieldInfo field = codeType?.GetField(name);
            if (field != null)
            {
                field.SetValue(root.codeComponentRuntime, this);
            }
            foreach (iGUIElement item in items)
            {
                item.initEvents();
            }
        }

        /// <summary>
        /// Fires the Init event of this element and of its items.
        /// </summary>
        public void triggerInit()
        {
            executeEvent("Init");
            foreach (iGUIElement item in items)
            {
                item.triggerInit();
            }
        }

        /// <summary>
        /// Calls the code class's handler bound to the event, with this element as caller.
        /// </summary>
        public void executeEvent(string eventName)
        {
            MethodInfo handler;
            if (eventHandlers.TryGetValue(eventName, out handler))
            {
                handler.Invoke(root.codeComponentRuntime, new object[] { this });
            }
        }

        /// <summary>
        /// The events of this element type.
        /// </summary>
        public virtual List<string> getEventNames()
        {
            eventNames.Clear();
            eventNames.Add("Init");
            return eventNames;
        }

        /// <summary>
        /// Prepares each action for this element.
        /// </summary>
        public void initActions(iGUIAction[] actions)
        {
            foreach (iGUIAction action in actions)
            {
                action.init(this);
            }
        }

        /// <summary>
        /// Runs each action with this element as caller.
        /// </summary>
        public void executeActions(iGUIAction[] actions)
        {
            foreach (iGUIAction action in actions)
            {
                action.execute(this);
            }
        }

        /// <summary>
        /// Offset from this element's coordinates (self) or its items' coordinates to the root's.
        /// </summary>
        public virtual Vector2 getXYDiff(bool self)
        {
            return container == null ? Vector2.zero : container.getXYDiff(false);
        }

        /// <summary>
        /// The rect in the root's coordinates.
        /// </summary>
        public Rect getAbsoluteRect()
        {
            Vector2 diff = getXYDiff(true);
            return new Rect(rect.x + diff.x, rect.y + diff.y, rect.width, rect.height);
        }

        /// <summary>
        /// Advances the running tweens on Repaint, then refreshes the rects.
        /// </summary>
        public void beforeDraw()
        {
            advanceTweens();
            refreshRect();
        }

        void advanceTweens()
        {
            if (e.type == EventType.Repaint)
            {
                foreach (iGUITweenActionBase tween in tweens.ToArray())
                {
                    tween.advance(root.deltaTime);
                }
            }
            foreach (iGUIElement item in items)
            {
                item.advanceTweens();
            }
        }

        /// <summary>
        /// Draws the element and its items, unless disabled; an element brought to front late waits
        /// for lateDraw.
        /// </summary>
        public void draw()
        {
            if (!enabled)
            {
                return;
            }
            if (drawLate)
            {
                iGUIRoot._itemsToDrawLater.Add(this);
                return;
            }
            lateDraw();
        }

        /// <summary>
        /// Draws the element and its items now.
        /// </summary>
        public void lateDraw()
        {
            iGUIRoot.drawnItems.Add(this);
            if (getAbsoluteRect().Contains(iGUIRoot.mousePositionGUI2DUnscaled))
            {
                iGUIRoot.mouseOverElement = this;
                if (label.tooltip != "")
                {
                    root.tooltip = label.tooltip;
                }
            }
            drawSelf();
        }

        /// <summary>
        /// Draws the element with its style and label, then its items.
        /// </summary>
        protected virtual void drawSelf()
        {
            if (style != null)
            {
                GUI.Box(rect, label, style);
            }
            drawItems();
        }

        /// <summary>
        /// Draws the items; one destroyed since the items were fetched (deleted in the editor) is
        /// dropped from them.
        /// </summary>
        protected void drawItems()
        {
            items.RemoveAll(item => item == null);
            foreach (iGUIElement item in items.ToArray())
            {
                if (item != null)
                {
                    item.draw();
                }
            }
        }

        /// <summary>
        /// True on the mouse up that ends a click: a mouse down within the rect grown by the root's
        /// click tolerance, then a mouse up within maxPositionDiffSqr squared pixels of it.
        /// </summary>
        protected bool isClicked(float maxPositionDiffSqr)
        {
            Vector2 mouse = iGUIRoot.mousePositionGUI2DUnscaled;
            if (e.type == EventType.MouseDown)
            {
                Rect area = getAbsoluteRect();
                float t = root.buttonClickTolerance;
                pressed = new Rect(area.x - t, area.y - t, area.width + 2 * t, area.height + 2 * t).Contains(mouse);
                pressPosition = mouse;
                if (pressed)
                {
                    e.Use();
                }
            }
            else if (e.type == EventType.MouseUp && pressed)
            {
                pressed = false;
                Vector2 d = mouse - pressPosition;
                if (d.x * d.x + d.y * d.y <= maxPositionDiffSqr)
                {
                    e.Use();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// After <b>delay</b> seconds, eases the element's scale from <b>from</b> to <b>to</b> over <b>time</b> seconds.
        /// </summary>
        public void scaleTo(float from, float to, float delay, float time, iTweeniGUI.EaseType easeType)
        {
            iGUITweenActionBase tween = new iGUITweenActionBase();
            tween.targets = new iGUIElement[] { this };
            tween.from = from;
            tween.to = to;
            tween.delay = delay;
            tween.time = time;
            tween.easeType = easeType;
            iGUIAction[] actions = new iGUIAction[] { tween };
            initActions(actions);
            executeActions(actions);
        }

        /// <summary>
        /// Draws the element after the whole tree, above it.
        /// </summary>
        public void bringToFrontLate()
        {
            drawLate = true;
        }
    }
}
