namespace iGUI
{
    /// <summary>
    /// A label: draws its text with its style.
    /// </summary>
    public class iGUILabel : iGUIElement
    {
    }
}
