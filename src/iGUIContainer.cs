using UnityEngine;

namespace iGUI
{
    /// <summary>
    /// An element that holds other elements.
    /// </summary>
    public class iGUIContainer : iGUIElement
    {
        /// <summary>
        /// How the items are placed in the content rect.
        /// </summary>
        public iGUILayout layout = iGUILayout.None;

        /// <summary>
        /// Adds a new unnamed element of type T as the last item.
        /// </summary>
        public T addElement<T>() where T : iGUIElement
        {
            return addElement<T>("_noname_");
        }

        /// <summary>
        /// Adds a new element of type T, on a new child object, as the last item: its style is taken
        /// from the skin and it is initialised.
        /// </summary>
        public T addElement<T>(string variableName) where T : iGUIElement
        {
            GameObject child = new GameObject(variableName);
            child.transform.parent = transform;
            T element = child.AddComponent<T>();
            element.variableName = variableName;
            element.container = this;
            element.root = root;
            element.onCreate();
            element.initItems();
            items.Add(element);
            return element;
        }

        /// <summary>
        /// Takes the element out of the items and destroys it with its object.
        /// </summary>
        public void removeElement(iGUIElement element)
        {
            items.Remove(element);
            DestroyImmediate(element.gameObject);
        }

        /// <summary>
        /// The rect the items are placed in, in the items' coordinates.
        /// </summary>
        protected virtual Rect getContentRect()
        {
            return rect;
        }

        protected override void refreshItems()
        {
            // With VerticalDenseFromBottom each item stands on the one before it, so the rect
            // still free shrinks from the bottom by each item's height.
            Rect free = getContentRect();
            foreach (iGUIElement item in items)
            {
                item.containerRect = free;
                item.refreshRect();
                if (layout == iGUILayout.VerticalDenseFromBottom)
                {
                    free.height -= item.baseRect.height;
                }
            }
        }
    }
}
