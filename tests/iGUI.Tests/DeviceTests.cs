/*
 * Checks the mobile keyboard wrapper on iGUIRoot, the helpers that read and move the focused text
 * selection, and loading a level behind a loading display. Keyboard tests set Application.platform
 * before the first frame; under the default platform the keyboard calls leave Host.keyboard null.
 * Host.keyboard, Host.drawn and Host.loadedLevels show what the root did.
 */
using System.Collections.Generic;
using System.Linq;
using iGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// The code class that a changed manual code file names.
/// </summary>
public class iGUICode_Other : MonoBehaviour
{
}

/// <summary>
/// The mobile keyboard, the text helpers and level loading.
/// </summary>
public class DeviceTests
{
    iGUIRoot root = Scene.root();

    /// <summary>
    /// (1000, 30) lies inside the Done rect (934, 10, 80, 40), which spans x 934 to 1014 and y 10
    /// to 50.
    /// </summary>
    static void pressDone()
    {
        Host.Frame(Host.MouseEvent(EventType.MouseUp, 1000f, 30f));
    }

    [Fact]
    public void aMultilineKeyboardIsTypedInAndClosedWithDone()
    {
        Application.platform = RuntimePlatform.Android;
        Host.Frame();
        iGUIRoot.openiPhoneKeyboard("abc", true, true, false);
        Host.keyboard.text = "abc\ndef";
        Host.Frame();

        Assert.True(iGUIRoot.isiPhoneKeyboardActive);
        Assert.False(iGUIRoot.isiPhoneKeyboardDone);
        Assert.Equal("abc\ndef", iGUIRoot.iPhoneKeyboardText);
        // The Done button sits 10 pixels in from the top right of the 1024-wide screen: 934 + 80 =
        // 1014.
        Assert.Equal(new Rect(934f, 10f, 80f, 40f), Scene.drawn("Done").Last().rect);

        pressDone();
        Assert.False(iGUIRoot.isiPhoneKeyboardActive);
        Assert.True(iGUIRoot.isiPhoneKeyboardDone);
    }

    [Fact]
    public void theDoneButtonNeedsAMultilineKeyboardAndTheOptimization()
    {
        Application.platform = RuntimePlatform.IPhonePlayer;
        Host.Frame();
        iGUIRoot.openiPhoneNumericKeyboard("42");
        Host.Frame();
        root.mobileKeyboardOptimization = false;
        iGUIRoot.openiPhoneKeyboard("", false, true, false);
        iGUIRoot.iPhoneKeyboardText = "typed";
        Host.Frame();

        // No Done button is drawn: the last keyboard opened is single-line and the optimization is
        // off.
        Assert.Empty(Scene.drawn("Done"));
        // Setting iPhoneKeyboardText writes through to the open keyboard.
        Assert.Equal("typed", Host.keyboard.text);
        iGUIRoot.isiPhoneKeyboardActive = false;
        Assert.True(iGUIRoot.isiPhoneKeyboardDone);
    }

    [Fact]
    public void withoutTouchTheKeyboardCallsDoNothing()
    {
        Host.Frame();
        iGUIRoot.openiPhoneKeyboard("abc", true, true, false);
        iGUIRoot.iPhoneKeyboardText = "x";

        Assert.Null(Host.keyboard);
        Assert.False(iGUIRoot.isiPhoneKeyboardActive);
        Assert.True(iGUIRoot.isiPhoneKeyboardDone);
        Assert.Equal("", iGUIRoot.iPhoneKeyboardText);
    }

    [Fact]
    public void theFocusedTextsSelectionIsReadAndTheCursorMoved()
    {
        // The helpers read the TextEditor held as the state object of the control with keyboard
        // focus, so both use id 7.
        GUIUtility.keyboardControl = 7;
        TextEditor editor = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), 7);
        editor.text = "Hello world";
        editor.selectIndex = 6;
        editor.cursorIndex = 11;

        // Select index 6 and cursor index 11 span "world" in "Hello world".
        Assert.Equal("world", iGUIRoot.getHighlightedText());
        iGUIRoot.moveCursorRight();
        // With a selection, moving right leaves nothing highlighted. With no selection, the cursor
        // steps one place, from 4 to 5.
        Assert.Equal("", iGUIRoot.getHighlightedText());
        editor.cursorIndex = editor.selectIndex = 4;
        iGUIRoot.moveCursorRight();
        Assert.Equal(5, editor.cursorIndex);
    }

    [Fact]
    public void aLevelLoadsBehindTheLoadingDisplay()
    {
        Host.Frame();
        iGUIRoot.loadLevel("Level2");
        List<float> bars = new List<float>();
        for (int i = 0; i < 6; i++)
        {
            Host.drawn.Clear();
            Host.Frame();
            // The bar is the 10-pixel-high draw at y 384; -1 marks a frame where none was drawn.
            bars.Add(Host.drawn.Where(r => r.rect.y == 384f && r.rect.height == 10f).Select(r => r.rect.width).DefaultIfEmpty(-1f).Last());
        }

        // The bar stays at 0 for two frames, then grows by 50 a frame, and is gone on the sixth
        // frame, by which time the level has loaded once.
        Assert.Equal(new List<float> { 0f, 0f, 50f, 100f, 150f, -1f }, bars);
        Assert.Equal(new List<string> { "Level2" }, Host.loadedLevels);

        iGUIRoot.loadLevel(3);
        for (int i = 0; i < 6; i++)
        {
            Host.drawn.Clear();
            Host.Frame();
        }
        // A level given by index is logged as its number in text.
        Assert.Equal(new List<string> { "Level2", "3" }, Host.loadedLevels);
        Assert.Empty(Scene.drawn("Loading"));
    }

    [Fact]
    public void withoutARootNoLevelLoads()
    {
        // After Host.Reset no root runs, so the call draws and loads nothing.
        Host.Reset();
        iGUIRoot.loadLevel("Level2");
        Host.Frame();
        Host.Frame();

        Assert.Empty(Host.drawn);
        Assert.Empty(Host.loadedLevels);
    }
}
