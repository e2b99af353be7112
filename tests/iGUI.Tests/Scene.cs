/*
 * Shared fixtures for every test. A code class records which named handlers a root calls, and a
 * static builder resets host and iGUI statics before making a root wired to that class. The same
 * builder adds elements, clicks and filters drawn records. Because these statics are shared, the
 * assembly attribute below turns off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using iGUI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The test scenes' code class, for roots named testMenu.
/// </summary>
public class iGUICode_TestMenu : MonoBehaviour
{
    /// <summary>
    /// Holds the root whose variableName is testMenu; StartTests checks that startup assigns it.
    /// </summary>
    public iGUIRoot testMenu;
    public iGUIButton playButton;
    public List<string> calls = new List<string>();

    /// <summary>
    /// Handlers are looked up as variableName_Event, so these names must match the element names
    /// used in the tests.
    /// </summary>
    public void testMenu_Init(iGUIElement caller)
    {
        calls.Add("testMenu_Init");
    }

    public void playButton_Init(iGUIElement caller)
    {
        calls.Add("playButton_Init");
    }

    public void playButton_Click(iGUIElement caller)
    {
        calls.Add("playButton_Click");
    }

    public void testMenu_ResolutionChange(iGUIElement caller)
    {
        // Records the screen size as seen when the handler runs, so tests can tell whether the
        // refresh came first.
        calls.Add("ResolutionChange " + iGUIRoot.screenWidth + "x" + iGUIRoot.screenHeight);
    }
}

/// <summary>
/// Builds scenes as the editor leaves them, on a host reset to its defaults.
/// </summary>
static class Scene
{
    public static iGUIRoot root(string name = "testMenu")
    {
        // Statics survive between tests, so each new root begins from reset host and library
        // state.
        Host.Reset();
        iGUIRoot.skin = null;
        // 400 is the value a start with no matching scale rule leaves; a matched rule raises it.
        iGUIButton.maxPositionDiffSqr = 400f;
        iGUIImage.maxPositionDiffSqr = 400f;
        iGUIRoot._getCodeFilePath = null;
        iGUIRoot._isEditorAvailable = null;
        iGUIRoot._isBuildTargetTouch = null;
        iGUIElement.targetAssembly = null;
        GameObject go = new GameObject(name);
        iGUIRoot r = go.AddComponent<iGUIRoot>();
        r.variableName = name;
        // The class name iGUICode_TestMenu is taken from this path's file name.
        r.codeFilePath = "Assets/iGUICode_TestMenu.cs";
        go.AddComponent<iGUICode_TestMenu>();
        return r;
    }

    public static iGUICode_TestMenu code(iGUIRoot root)
    {
        return root.GetComponent<iGUICode_TestMenu>();
    }

    public static T add<T>(iGUIContainer parent, string name, Rect positionAndSize, string text = "") where T : iGUIElement
    {
        T element = parent.addElement<T>(name);
        element.positionAndSize = positionAndSize;
        element.label.text = text;
        return element;
    }

    public static void click(float x, float y)
    {
        // A press and release at the same point, both delivered within one frame.
        Host.Frame(Host.MouseEvent(EventType.MouseDown, x, y), Host.MouseEvent(EventType.MouseUp, x, y));
    }

    /// <summary>
    /// The records with that text drawn since Host.drawn was last cleared.
    /// </summary>
    public static List<DrawRecord> drawn(string text)
    {
        return Host.drawn.Where(r => r.text == text).ToList();
    }
}
