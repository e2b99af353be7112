/*
 * Checks play-mode frames against the code class iGUICode_TestMenu, reached through Scene.code. It
 * covers binding and Init calls on the first frame, drawing of mixed relative and absolute rects,
 * clicks by mouse, touch and injected position, ignoreInput, late drawing with the after-draw
 * callback, and disabled elements.
 */
using System.Collections.Generic;
using iGUI;
using UnityEngine;
using Xunit;

public class FrameTests
{
    iGUIRoot root = Scene.root();
    iGUIButton play;
    iGUILabel title;

    public FrameTests()
    {
        // Relative position with absolute size: x = 0.5 × (1024 - 200) = 412 and y = 0.5 × (768 -
        // 50) = 359.
        play = Scene.add<iGUIButton>(root, "playButton", new Rect(0.5f, 0.5f, 200f, 50f), "Play");
        // Absolute position with relative size: 0.5 × 1024 = 512 wide and 0.1 × 768 = 76.8 high.
        title = Scene.add<iGUILabel>(root, "title", new Rect(10f, 10f, 0.5f, 0.1f), "Title");
    }

    [Fact]
    public void theFirstFrameBindsTheElementsAndDrawsThem()
    {
        Host.Frame(1f);
        Host.drawn.Clear();
        Host.Frame(0.5f, Host.MouseEvent(EventType.Repaint, 20f, 20f));

        Assert.Empty(Host.errors);
        iGUICode_TestMenu code = Scene.code(root);
        Assert.Same(play, code.playButton);
        Assert.Equal(new List<string> { "testMenu_Init", "playButton_Init" }, code.calls);
        Assert.Same(root, play.container);
        Assert.Equal(new Rect(412f, 359f, 200f, 50f), Scene.drawn("Play")[0].rect);
        Assert.Equal(new Rect(10f, 10f, 512f, 76.8f), Scene.drawn("Title")[0].rect);
        // The repaint at (20, 20) lies over the title, which spans 10 to 522 across and 10 to 86.8
        // down.
        Assert.Same(title, iGUIRoot.mouseOverElement);
        // deltaTime shows the 1 second given to the previous frame.
        Assert.Equal(1f, root.deltaTime, 3);
        Assert.Contains(Host.drawn, r => r.what == "Draw" && r.rect.x == -5f);
    }

    [Fact]
    public void aMouseClickOnAButtonRunsItsHandler()
    {
        Host.Frame();
        // (512, 384) lies inside the button's rect (412, 359, 200, 50).
        Scene.click(512f, 384f);

        Assert.Contains("playButton_Click", Scene.code(root).calls);
    }

    [Fact]
    public void aSingleTouchClicksUnderTheDpiScale()
    {
        root.dpiScale = 2f;
        Host.Frame();
        Input.touches = new Touch[] { new Touch { position = new Vector2(512f, 384f) } };
        Host.Frame(new Event { type = EventType.MouseDown }, new Event { type = EventType.MouseUp }, new Event { type = EventType.Repaint });

        Assert.Contains("playButton_Click", Scene.code(root).calls);
        // The touch at (512, 384) divided by dpiScale 2 gives (256, 192).
        Assert.Equal(new Vector2(256f, 192f), iGUIRoot.mousePositionGUI2DUnscaled);
        Assert.Single(GestureManager.touches);
    }

    [Fact]
    public void aReleaseTooFarFromThePressIsNoClick()
    {
        Host.Frame();
        // Press and release are 21 pixels apart, both on the button, and that is too far apart for
        // a click.
        Host.Frame(Host.MouseEvent(EventType.MouseDown, 420f, 384f), Host.MouseEvent(EventType.MouseUp, 441f, 384f));

        Assert.DoesNotContain("playButton_Click", Scene.code(root).calls);
    }

    [Fact]
    public void ignoreInputUsesUpTheClick()
    {
        root.ignoreInput = true;
        Host.Frame();
        Scene.click(512f, 384f);

        Assert.DoesNotContain("playButton_Click", Scene.code(root).calls);
    }

    [Fact]
    public void anInjectedMousePositionIsTakenAsItIs()
    {
        root.injectMousePositionManually = true;
        Host.Frame();
        iGUIRoot.mousePositionGUI = new Vector3(512f, 384f, 0f);
        Host.Frame(new Event { type = EventType.MouseDown }, new Event { type = EventType.MouseUp });

        Assert.Contains("playButton_Click", Scene.code(root).calls);
    }

    [Fact]
    public void lateElementsAndTheCallbackComeAfterTheTree()
    {
        List<string> order = new List<string>();
        root.afterDrawCallback = caller => order.Add("after " + Host.drawn[Host.drawn.Count - 1].text);
        play.bringToFrontLate();
        Host.Frame();

        Assert.Equal("Play", Host.drawn[Host.drawn.Count - 1].text);
        Assert.Equal("Title", Host.drawn[Host.drawn.Count - 2].text);
        // The callback ran twice in the one Host.Frame call, each time after Play, the late
        // element, had been drawn last.
        Assert.Equal(new List<string> { "after Play", "after Play" }, order);
    }

    [Fact]
    public void aDisabledElementIsNotDrawn()
    {
        title.enabled = false;
        Host.Frame();

        Assert.Empty(Scene.drawn("Title"));
    }
}
