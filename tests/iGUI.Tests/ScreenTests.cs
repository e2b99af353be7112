/*
 * Tests what a root does when the screen size, device orientation, skin or dynamic font setting
 * changes. The constructor builds a half-width Play button and hooks up all three
 * resolution-change outlets: an action, a callback and the coded handler read through `calls`. The
 * tests then check the order and count in which these run.
 */
using System.Collections.Generic;
using iGUI;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    iGUIRoot root = Scene.root();
    iGUIButton play;
    RecordingAction action = new RecordingAction();
    List<string> callbacks = new List<string>();

    public ScreenTests()
    {
        play = Scene.add<iGUIButton>(root, "playButton", new Rect(0.5f, 0.5f, 0.5f, 50f), "Play");
        // One action and one callback, so each assertion can count exactly one run per change.
        root.onResolutionChange = new iGUIAction[] { action };
        root.resolutionChangeCallback = caller => callbacks.Add("callback " + iGUIRoot.screenWidth);
    }

    List<string> calls
    {
        get { return Scene.code(root).calls; }
    }

    [Theory]
    [InlineData(1f, 800)]
    [InlineData(2f, 400)]
    public void aNewScreenSizeRefreshesThenRunsTheHandlers(float scale, int width)
    {
        root.dpiScale = scale;
        Host.Frame();
        Screen.width = 800;
        Screen.height = 600;
        Host.Frame();

        Assert.Equal(width, iGUIRoot.screenWidth);
        // Height 600 divided by the scale gives 600 or 300, which shows the refresh happened
        // before the handler.
        Assert.Equal("ResolutionChange " + width + "x" + 600 / (int)scale, calls[calls.Count - 1]);
        Assert.Equal(new List<string> { "callback " + width }, callbacks);
        Assert.Equal(new List<iGUIElement> { root }, action.callers);
        // The button's width fraction 0.5 is applied to the new logical width, e.g. 400·0.5 = 200.
        Assert.Equal(width * 0.5f, play.rect.width);
    }

    [Fact]
    public void withoutAutoRefreshTheHandlersStillRun()
    {
        root.autoRefreshOnResolutionChange = false;
        Host.Frame();
        Screen.width = 800;
        // A second frame with no further change must not fire the handlers again.
        Host.Frame();
        Host.Frame();

        // With auto refresh off, the logical size stays 1024 even though the handlers ran.
        Assert.Equal(1024, iGUIRoot.screenWidth);
        Assert.Equal("ResolutionChange 1024x768", calls[calls.Count - 1]);
        Assert.Single(callbacks);
        Assert.Single(action.callers);
    }

    [Fact]
    public void anAllowedDeviceOrientationIsAppliedOnce()
    {
        root.allowedScreenOrientations.Add(ScreenOrientation.Portrait);
        root.allowedScreenOrientations.Add(ScreenOrientation.LandscapeLeft);
        Host.Frame();
        // FaceUp maps to no screen orientation, so nothing changes and no callback runs.
        Input.deviceOrientation = DeviceOrientation.FaceUp;
        Host.Frame();
        Assert.Empty(callbacks);

        Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
        Host.Frame();
        // The extra frame checks that the orientation is applied once, not on every frame.
        Host.Frame();

        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Single(callbacks);
        Assert.Contains("ResolutionChange 1024x768", calls);
        Assert.Single(action.callers);
    }

    [Fact]
    public void anOrientationNotAllowedChangesNothing()
    {
        root.allowedScreenOrientations.Add(ScreenOrientation.Portrait);
        Host.Frame();
        Input.deviceOrientation = DeviceOrientation.LandscapeRight;
        Host.Frame();

        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Empty(callbacks);
    }

    [Fact]
    public void aNewSkinRestylesEveryElement()
    {
        Host.Frame();
        GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
        skin.button.fixedHeight = 40f;
        skin.customStyles = new GUIStyle[] { new GUIStyle { name = "alertWindow", fixedWidth = 300f } };
        root.setSkin(skin);

        Assert.Equal(40f, play.style.fixedHeight);
        // The element gets its own copy of the skin's style, not the same object.
        Assert.NotSame(skin.button, play.style);
        Assert.Equal(300f, root.alertWindowStyle.fixedWidth);

        skin = ScriptableObject.CreateInstance<GUISkin>();
        // With no button style, the button falls back to the skin's label style, and alertWindow
        // falls back to window.
        skin.button = null;
        GUIStyle before = play.style;
        root.setSkin(skin);

        Assert.Equal("window", root.alertWindowStyle.name);
        Assert.Equal("label", play.style.name);
        Assert.NotSame(before, play.style);
    }

    [Fact]
    public void aSkinWithoutTheStyleOrItsFallbackKeepsTheStyle()
    {
        iGUILabel title = Scene.add<iGUILabel>(root, "title", new Rect(0f, 0f, 100f, 20f));
        Host.Frame();
        GUIStyle before = title.style;
        GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
        // Without a label style there is no fallback, so the element keeps its old style object.
        skin.label = null;
        root.setSkin(skin);

        Assert.Same(before, title.style);
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, "4.0.0f7", false)]
    [InlineData(RuntimePlatform.IPhonePlayer, "4.0.1f1", true)]
    [InlineData(RuntimePlatform.LinuxPlayer, "4.0.0f7", true)]
    public void dynamicFontResizingIsRefusedOnOldTouchEngines(RuntimePlatform platform, string version, bool allowed)
    {
        Application.platform = platform;
        Application.unityVersion = version;
        Host.Frame();
        iGUIRoot.setDynamicFontResizing(true);

        Assert.Equal(allowed, root.dynamicFontResizing);
    }
}
