/*
 * Builds a main menu root with its code component, a Play button and a title label, then drives
 * frames through a Play click, the alert, an OK click and a resize, logging the draws.
 */
using iGUI;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds a scene with a root, its code class, a button and a label,
/// then runs frames and prints what the screen shows after each step.
/// </summary>
static class Program
{
    static void Main()
    {
        GameObject menu = new GameObject("mainMenu");
        iGUIRoot root = menu.AddComponent<iGUIRoot>();
        root.variableName = "mainMenu";
        root.codeFilePath = "Assets/iGUICode_MainMenu.cs";
        menu.AddComponent<iGUICode_MainMenu>();
        iGUIButton play = root.addElement<iGUIButton>("playButton");
        // x and y are shares of the free space; width and height are 200 by 50 pixels, since
        // values from 2 up count as pixels.
        play.setPositionAndSize(new Rect(0.5f, 0.4f, 200f, 50f));
        play.label.text = "Play";
        iGUILabel title = root.addElement<iGUILabel>("titleLabel");
        title.setPositionAndSize(new Rect(0.5f, 0.1f, 0.5f, 40f));
        title.label.text = "Main menu";

        step("start");
        // Press and release land on one point, so their squared distance is 0, within the click
        // limit.
        step("click on Play", Host.MouseEvent(EventType.MouseDown, 512f, 312f), Host.MouseEvent(EventType.MouseUp, 512f, 312f));
        for (int i = 0; i < 5; i++)
        {
            step("alert scaling in");
        }
        // Reaches OK by position: the root's third item, after the button and label, then the
        // first item at each level below.
        iGUIButton ok = (iGUIButton)((iGUIContainer)root.items[2].items[0]).items[0];
        Rect okRect = ok.getAbsoluteRect();
        Vector2 okCenter = iGUIElement.getRectCenter(okRect);
        step("click on OK", Host.MouseEvent(EventType.MouseDown, okCenter.x, okCenter.y), Host.MouseEvent(EventType.MouseUp, okCenter.x, okCenter.y));
        step("after OK");
        Screen.width = 800;
        Screen.height = 600;
        step("screen resized to 800x600");
    }

    /// <summary>
    /// Runs one 0.1 second frame with the events, logs its draw records, then clears them so each
    /// step shows only its own.
    /// </summary>
    static void step(string name, params Event[] events)
    {
        Debug.Log("== " + name);
        Host.Frame(0.1f, events);
        foreach (DrawRecord r in Host.drawn)
        {
            Debug.Log("   " + r);
        }
        Host.drawn.Clear();
    }
}
