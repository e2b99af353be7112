using System;

namespace iGUI
{
    /// <summary>
    /// Tweens the scale of its targets over time; when done, the root runs onComplete on each
    /// target.
    /// </summary>
    [Serializable]
    public class iGUITweenActionBase : iGUIAction
    {
        /// <summary>
        /// The elements tweened.
        /// </summary>
        public iGUIElement[] targets = new iGUIElement[0];
        /// <summary>
        /// Actions run on each target when the tween ends.
        /// </summary>
        public iGUIAction[] onComplete = new iGUIAction[0];
        /// <summary>
        /// Start and end scale.
        /// </summary>
        public float from = 0f;
        public float to = 1f;
        /// <summary>
        /// Seconds before the tween starts, and its length in seconds.
        /// </summary>
        public float delay = 0f;
        public float time = 1f;
        public iTweeniGUI.EaseType easeType = iTweeniGUI.EaseType.spring;

        iGUIElement caller;
        float elapsed;

        public override void init(iGUIElement owner)
        {
            foreach (iGUIElement target in targets)
            {
                target.initActions(onComplete);
            }
        }

        /// <summary>
        /// Starts the tween from the beginning: the targets take the start scale, and the caller
        /// advances the tween on each Repaint.
        /// </summary>
        public override void execute(iGUIElement caller)
        {
            this.caller = caller;
            elapsed = 0f;
            foreach (iGUIElement target in targets)
            {
                target.scale = from;
            }
            caller.tweens.Remove(this);
            caller.tweens.Add(this);
        }

        internal void advance(float deltaTime)
        {
            elapsed += deltaTime;
            float t = time > 0f ? Math.Min(1f, Math.Max(0f, (elapsed - delay) / time)) : 1f;
            float value = iTweeniGUI.ease(easeType, from, to, t);
            foreach (iGUIElement target in targets)
            {
                target.scale = value;
            }
            if (t >= 1f)
            {
                caller.tweens.Remove(this);
                caller.root.completed(this);
            }
        }
    }
}
