namespace iGUI
{
    /// <summary>
    /// A container type that iGUIRoot.isContainer names.
    /// </summary>
    public class iGUIScrollView : iGUIContainer
    {
    }
}
