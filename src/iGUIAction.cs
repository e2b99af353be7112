using System;

namespace iGUI
{
    /// <summary>
    /// An action that elements run, such as the root's onResolutionChange actions.
    /// </summary>
    [Serializable]
    public abstract class iGUIAction
    {
        /// <summary>
        /// Prepares the action for the element that holds it.
        /// </summary>
        public virtual void init(iGUIElement owner)
        {
        }

        /// <summary>
        /// Runs the action, with the element that runs it as caller.
        /// </summary>
        public abstract void execute(iGUIElement caller);
    }
}
