using iGUI;
using UnityEngine;

/// <summary>
/// The user's code class of the root named mainMenu: its fields and handlers are found by name.
/// </summary>
public class iGUICode_MainMenu : MonoBehaviour
{
    public iGUIRoot mainMenu;
    public iGUIButton playButton;

    public void playButton_Click(iGUIElement caller)
    {
        iGUIRoot.alert("Play", "The game starts soon.");
    }

    public void mainMenu_ResolutionChange(iGUIElement caller)
    {
        Debug.Log("handler: resolution changed to " + iGUIRoot.screenWidth + "x" + iGUIRoot.screenHeight);
    }
}
