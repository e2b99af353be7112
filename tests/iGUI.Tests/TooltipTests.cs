/*
 * Tests the tooltip's delay, placement and window, along with the positioning helpers for prepared
 * tips and screen clamping. It also covers the texture cursor, which replaces the native one
 * except on touch devices. A full-screen Play button carries the tip, and `hover` drives 0.1 s
 * frames of layout and repaint at one point, returning the last tip record.
 */
using System.Linq;
using iGUI;
using UnityEngine;
using Xunit;

public class TooltipTests
{
    iGUIRoot root = Scene.root();

    public TooltipTests()
    {
        iGUIButton play = Scene.add<iGUIButton>(root, "playButton", new Rect(0f, 0f, 1024f, 768f), "Play");
        play.label.tooltip = "Start the game";
        // Half a second of hovering must pass before the tip shows.
        root.tooltipAppearTime = 0.5f;
    }

    /// <summary>
    /// Hovers at the point for the seconds, in frames of 0.1 s, and gives the last tip drawn.
    /// </summary>
    static DrawRecord hover(float x, float y, float seconds)
    {
        Host.drawn.Clear();
        for (float t = 0f; t < seconds; t += 0.1f)
        {
            // Each frame advances time by 0.1 s and sends the layout and repaint events at the
            // same mouse point.
            Host.Frame(0.1f, Host.MouseEvent(EventType.Layout, x, y), Host.MouseEvent(EventType.Repaint, x, y));
        }
        return Scene.drawn("Start the game").LastOrDefault();
    }

    [Fact]
    public void aHoveredTooltipShowsAfterTheDelayInItsWindow()
    {
        // 0.2 s is under the 0.5 s delay, so no tip is drawn yet.
        Assert.Null(hover(300f, 200f, 0.2f));
        DrawRecord tip = hover(300f, 200f, 1f);

        // The tip sits 20 px right of the mouse (300 → 320), and its 16 px height ends 5 px below
        // it (189 + 16 = 205).
        Assert.Equal(new Rect(320f, 189f, 112f, 16f), tip.rect);
        // The record just before the tip is the full-screen window it is drawn in.
        DrawRecord window = Host.drawn[Host.drawn.LastIndexOf(tip) - 1];
        Assert.Equal("Window", window.what);
        Assert.Equal(new Rect(0f, 0f, 1024f, 768f), window.rect);
    }

    [Fact]
    public void movingTheMouseRestartsTheDelay()
    {
        hover(300f, 200f, 0.2f);
        // Each move restarts the delay, so 0.1 s at a new point shows nothing.
        Assert.Null(hover(310f, 200f, 0.1f));
        Assert.Null(hover(320f, 200f, 0.1f));
    }

    [Fact]
    public void inPlaceTheTipIsDrawnWithoutAWindow()
    {
        root.tooltipRenderStrategy = TooltipRenderStrategy.InPlace;
        DrawRecord tip = hover(300f, 200f, 1f);

        Assert.NotNull(tip);
        Assert.DoesNotContain(Host.drawn, r => r.what == "Window");
    }

    [Theory]
    [InlineData(300f, 5f, 320f, 10f)]
    [InlineData(1000f, 200f, 912f, 189f)]
    public void theTipFlipsBelowNearTheTopAndStaysOnTheScreen(float x, float y, float tipX, float tipY)
    {
        DrawRecord tip = hover(x, y, 1f);

        Assert.Equal(new Rect(tipX, tipY, 112f, 16f), tip.rect);
    }

    [Fact]
    public void aPreparedTipIsDrawnAtItsTarget()
    {
        Host.Frame();
        iGUILabel target = Scene.add<iGUILabel>(root, "target", new Rect(100f, 200f, 80f, 30f));
        Host.Frame();
        root.prepareTooltip(new GUIContent("Here"), target);
        root.drawTooltip();
        Host.Frame();

        // The prepared tip is drawn at x 160 and y 200 − 16 + 12 for a target at (100, 200, 80,
        // 30).
        Assert.Equal(new Rect(160f, 200f - 16f + 12f, 32f, 16f), Scene.drawn("Here").Last().rect);

        root.prepareTooltipFixedLeft(new GUIContent("Left"), 50f);
        root.drawTooltip();
        Host.Frame();
        // With a fixed left of 50, the tip is drawn at x 70.
        Assert.Equal(70f, Scene.drawn("Left").Last().rect.x);
    }

    [Fact]
    public void rectsAreClampedIntoTheScreenWithAndWithoutPadding()
    {
        Host.Frame();
        RectOffset padding = new RectOffset(10, 20, 30, 40);

        // 900 + 200 passes 1024, so x = 824, and y −10 becomes 0; likewise −5 becomes 0 and 750 +
        // 50 passing 768 gives y = 718.
        Assert.Equal(new Rect(824f, 0f, 200f, 50f), root.clampRectIntoScreenSpace(new Rect(900f, -10f, 200f, 50f)));
        Assert.Equal(new Rect(0f, 718f, 200f, 50f), root.clampRectIntoScreenSpace(new Rect(-5f, 750f, 200f, 50f)));
        // Padding left 10, right 20, top 30, bottom 40: x = 1024 − 20 − 200 = 804, y = 30; then x
        // = 10, y = 768 − 40 − 50 = 678.
        Assert.Equal(new Rect(804f, 30f, 200f, 50f), root.clampRectIntoScreenSpace(new Rect(900f, -10f, 200f, 50f), padding));
        Assert.Equal(new Rect(10f, 678f, 200f, 50f), root.clampRectIntoScreenSpace(new Rect(-5f, 750f, 200f, 50f), padding));
        Assert.True(iGUIRoot.isRectTopOutOfScreen(new Rect(0f, -1f, 1f, 1f)));
        // The padded top edge is 30, so y 29 is out and y 30 is in.
        Assert.True(root.isRectTopOutOfScreen(new Rect(0f, 29f, 1f, 1f), padding));
        Assert.False(root.isRectTopOutOfScreen(new Rect(0f, 30f, 1f, 1f), padding));
    }

    [Fact]
    public void aCursorTextureReplacesTheNativeCursor()
    {
        root.mouseCursor = new Texture2D(32, 32) { name = "cursor" };
        root.cursorTipOffset = new Vector2(16f, 16f);
        hover(300f, 200f, 0.1f);

        Assert.False(Screen.showCursor);
        // A 32 px texture with its tip 16 px in is drawn at 300 − 16 = 284 and 200 − 16 = 184.
        Assert.Equal(new Rect(284f, 184f, 32f, 32f), Scene.drawn("cursor").Last().rect);

        // Size and offset are now fractions. The size is 0.05 of the screen (51.2 × 38.4), and the
        // tip is half the cursor width left of the mouse (300 − 25.6).
        root.mouseCursorSize = new Vector2(0.05f, 0.05f);
        root.cursorTipOffset = new Vector2(0.5f, 0.5f);
        hover(300f, 200f, 0.1f);
        Rect cursor = Scene.drawn("cursor").Last().rect;
        Assert.Equal(300f - 25.6f, cursor.x, 3);
        Assert.Equal(51.2f, cursor.width, 3);
        Assert.Equal(38.4f, cursor.height, 3);
    }

    [Fact]
    public void theCursorStaysAtTheMouseUnderTheDpiScale()
    {
        root.dpiScale = 2f;
        root.mouseCursor = new Texture2D(32, 32) { name = "cursor" };
        root.cursorTipOffset = new Vector2(16f, 16f);
        hover(300f, 200f, 0.1f);

        // At scale 2 the cursor doubles to 64 px and the offset to 32, so x = 300 − 32 = 268 and y
        // = 200 − 32 = 168.
        Assert.Equal(new Rect(268f, 168f, 64f, 64f), Scene.drawn("cursor").Last().rect);
    }

    [Fact]
    public void touchDevicesKeepTheNativeCursor()
    {
        Application.platform = RuntimePlatform.Android;
        root.mouseCursor = new Texture2D(32, 32) { name = "cursor" };
        hover(300f, 200f, 0.1f);

        Assert.True(Screen.showCursor);
        Assert.Empty(Scene.drawn("cursor"));
    }

    [Fact]
    public void withTwoRootsTheCursorIsDrawnInItsWindow()
    {
        iGUIRoot other = new GameObject("other").AddComponent<iGUIRoot>();
        other.codeFilePath = root.codeFilePath;
        root.mouseCursor = new Texture2D(32, 32) { name = "cursor" };
        hover(300f, 200f, 0.2f);

        DrawRecord cursor = Scene.drawn("cursor").Last();
        // With two roots, the record before the cursor is a 10000×10000 window.
        Assert.Equal(new Rect(0f, 0f, 10000f, 10000f), Host.drawn[Host.drawn.LastIndexOf(cursor) - 1].rect);
    }
}
