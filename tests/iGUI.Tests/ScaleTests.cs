/*
 * Tests how the root's dpiScale divides the logical screen size and multiplies drawn rects. They
 * also cover how the scale is clamped, set on every root at once, or set silently until the next
 * refresh.
 */
using iGUI;
using UnityEngine;
using Xunit;

public class ScaleTests
{
    iGUIRoot root = Scene.root();

    [Fact]
    public void theDpiScaleScalesTheScreenAndTheDrawing()
    {
        Scene.add<iGUIButton>(root, "playButton", new Rect(0.5f, 0.5f, 0.5f, 50f), "Play");
        Host.Frame();
        root.dpiScale = 2f;
        // Only the second frame's records are kept, so index 0 is the button drawn at scale 2.
        Host.drawn.Clear();
        Host.Frame();

        Assert.Equal(512, iGUIRoot.screenWidth);
        Assert.Equal(new Rect(0f, 0f, 512f, 384f), root.rect);
        // Logical screen 512x384 and button 256x50, so x = 0.5·(512−256) = 128 and y =
        // 0.5·(384−50) = 167; doubled, these give 256, 334, 512, 100.
        Assert.Equal(new Rect(256f, 334f, 512f, 100f), Scene.drawn("Play")[0].rect);
    }

    [Theory]
    [InlineData(0f, 0.001f)]
    [InlineData(20f, 10f)]
    public void theDpiScaleIsClamped(float scale, float clamped)
    {
        Host.Frame();
        root.dpiScale = scale;

        Assert.Equal(clamped, root.dpiScale);
        // With a clamped scale of 0.001, the width becomes 1024/0.001 = 1,024,000.
        Assert.Equal(Mathf.RoundToInt(1024 / clamped), iGUIRoot.screenWidth);
    }

    [Fact]
    public void setAllRootDpiScaleRefreshesEveryRoot()
    {
        iGUIRoot other = new GameObject("other").AddComponent<iGUIRoot>();
        other.codeFilePath = root.codeFilePath;
        Host.Frame();
        iGUIRoot.setAllRootDpiScale(4f);

        Assert.Equal(4f, root.dpiScale);
        // 1024/4 = 256 and 768/4 = 192, so the other root was refreshed as well.
        Assert.Equal(new Rect(0f, 0f, 256f, 192f), other.rect);
    }

    [Fact]
    public void aSilentScaleLeavesTheScreenSizeUntilTheNextRefresh()
    {
        Host.Frame();
        root._setDpiScaleSilent(2f);

        Assert.Equal(1024, iGUIRoot.screenWidth);
        root.refresh();
        Assert.Equal(512, iGUIRoot.screenWidth);
    }
}
