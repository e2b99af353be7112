using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// A window: its items are drawn inside it, in its own coordinates.
    /// </summary>
    public class iGUIWindow : iGUIContainer
    {
        /// <summary>
        /// If set, the window can be dragged with the mouse.
        /// </summary>
        public bool isDraggable = false;

        int windowId;
        bool dragged;
        Vector2 lastMouse;

        protected override void afterInit()
        {
            windowId = root.getWindowId();
            base.afterInit();
        }

        public override Vector2 getXYDiff(bool self)
        {
            Vector2 diff = base.getXYDiff(self);
            return self ? diff : diff + new Vector2(rect.x, rect.y);
        }

        protected override Rect getContentRect()
        {
            return new Rect(style.padding.left, style.padding.top, rect.width - style.padding.left - style.padding.right, rect.height - style.padding.top - style.padding.bottom);
        }

        protected override void drawSelf()
        {
            GUI.Window(windowId, rect, windowFunction, label.text, style);
        }

        void windowFunction(int id)
        {
            drawItems();
            if (isDraggable)
            {
                drag();
            }
        }

        /// <summary>
        /// A mouse down on the window that no item took starts a drag; each mouse drag then moves
        /// the window by the mouse's motion, converted to a share of the free space where its
        /// position is relative.
        /// </summary>
        void drag()
        {
            Vector2 mouse = iGUIRoot.mousePositionGUI2DUnscaled;
            if (e.type == EventType.MouseDown && getAbsoluteRect().Contains(mouse))
            {
                dragged = true;
                lastMouse = mouse;
                e.Use();
            }
            else if (e.type == EventType.MouseDrag && dragged)
            {
                Vector2 d = mouse - lastMouse;
                lastMouse = mouse;
                positionAndSize.x += isRelative(positionAndSize.x) ? d.x / (containerRect.width - baseRect.width) : d.x;
                positionAndSize.y += isRelative(positionAndSize.y) ? d.y / (containerRect.height - baseRect.height) : d.y;
                e.Use();
            }
            else if (e.type == EventType.MouseUp)
            {
                dragged = false;
            }
        }
    }
}
