/*
 * Tests the utility behavior of roots and images. This covers image scale modes and click
 * distance, time-based Vector2 steps, window id blocks and upside-down style copies. It also
 * covers container checks, finding the code class from the editor or a manual file, and the editor
 * art folder.
 */
using System.Collections.Generic;
using iGUI;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    iGUIRoot root = Scene.root();

    [Theory]
    [InlineData(iGUIImageScaleMode.ScaleToFit, 50f, 100f, 200f, 100f)]
    [InlineData(iGUIImageScaleMode.StretchToFill, 100f, 100f, 100f, 100f)]
    [InlineData(iGUIImageScaleMode.ScaleAndCrop, 50f, 100f, 200f, 100f)]
    [InlineData(iGUIImageScaleMode.FitInside, 100f, 125f, 100f, 50f)]
    public void anImageIsDrawnInItsScaleMode(iGUIImageScaleMode mode, float x, float y, float width, float height)
    {
        iGUIImage image = Scene.add<iGUIImage>(root, "logo", new Rect(100f, 100f, 100f, 100f), "logo");
        image.image = new Texture2D(200, 100);
        image.scaleMode = mode;
        Host.Frame();

        Assert.Equal(new Rect(x, y, width, height), Scene.drawn("logo")[0].rect);
    }

    [Fact]
    public void anImageWithoutATextureIsDrawnWithTheRestOfTheTree()
    {
        Scene.add<iGUIImage>(root, "blank", new Rect(100f, 100f, 100f, 100f), "blank");
        Scene.add<iGUILabel>(root, "caption", new Rect(100f, 300f, 200f, 40f), "caption");
        Host.Frame();

        Assert.Empty(Host.errors);
        Assert.Equal(new Rect(100f, 100f, 100f, 100f), Scene.drawn("blank")[0].rect);
        Assert.Equal(new Rect(100f, 300f, 200f, 40f), Scene.drawn("caption")[0].rect);
    }

    [Fact]
    public void anImageClicksWithItsOwnDistance()
    {
        List<iGUIElement> clicks = new List<iGUIElement>();
        iGUIImage image = Scene.add<iGUIImage>(root, "logo", new Rect(100f, 100f, 100f, 100f));
        image.image = new Texture2D(100, 100);
        image.clickCallback += caller => clicks.Add(caller);
        // The press at 110 and release at 140 are 30 apart; 30² = 900 is within 1000, so it is
        // still a click.
        iGUIImage.maxPositionDiffSqr = 1000f;
        Host.Frame();
        Host.Frame(Host.MouseEvent(EventType.MouseDown, 110f, 150f), Host.MouseEvent(EventType.MouseUp, 140f, 150f));

        Assert.Equal(new List<iGUIElement> { image }, clicks);
    }

    [Theory]
    [InlineData(0.1f, 5f)]
    [InlineData(0.3f, 10f)]
    public void vector2UpdateStopsAtTheTarget(float deltaTime, float x)
    {
        Host.Frame();
        root.deltaTime = deltaTime;

        // At 0.1 s the point reaches x 5; at 0.3 s the step would pass the target, so it stops at
        // 10.
        Assert.Equal(new Vector2(x, 0f), iGUIRoot.Vector2Update(Vector2.zero, new Vector2(10f, 0f), 5f));
    }

    [Fact]
    public void windowIdsWrapInTheRootsBlock()
    {
        root.rootId = 3;
        List<int> ids = new List<int>();
        for (int i = 0; i < 1001; i++)
        {
            ids.Add(root.getWindowId());
        }

        // Root id 3 owns ids 3000–3999, and the 1001st call wraps back to 3000.
        Assert.Equal(3000, ids[0]);
        Assert.Equal(3999, ids[999]);
        Assert.Equal(3000, ids[1000]);
    }

    [Fact]
    public void anUpsideDownCopyLeavesTheSource()
    {
        GUIStyle source = new GUIStyle { border = new RectOffset(1, 2, 3, 4), padding = new RectOffset(5, 6, 7, 8), contentOffset = new Vector2(1f, 2f) };
        GUIStyle copy = root.getUpsideDownCopy(source);

        // Top and bottom swap in both border and padding, and the content offset's y is negated.
        Assert.Equal(new[] { 1, 2, 4, 3, 5, 6, 8, 7 }, new[] { copy.border.left, copy.border.right, copy.border.top, copy.border.bottom, copy.padding.left, copy.padding.right, copy.padding.top, copy.padding.bottom });
        Assert.Equal(new Vector2(1f, -2f), copy.contentOffset);
        // The source's own values stay unchanged, so the copy has its own offsets.
        Assert.Equal(3, source.border.top);
        Assert.Equal(7, source.padding.top);
    }

    [Fact]
    public void containersAreRecognised()
    {
        Host.Frame();
        Assert.True(iGUIRoot.isContainer(root));
        Assert.True(iGUIRoot.isContainer(root.addElement<iGUIWindow>()));
        Assert.True(iGUIRoot.isContainer(root.addElement<iGUITabPanel>()));
        Assert.False(iGUIRoot.isContainer(root.addElement<iGUILabel>()));
    }

    [Fact]
    public void theEditorsCodeFileIsTakenAndAManualOneSwitchesTheClass()
    {
        Host.Frame();
        string path = "Assets/Scripts/iGUICode_TestMenu.cs";
        iGUIRoot._getCodeFilePath = () => path;
        // An empty path makes the root take the path given by the editor hook.
        root.codeFilePath = "";

        Assert.Equal("iGUICode_TestMenu", iGUIRoot.getCodeTypeName());
        Assert.Equal(path, root.codeFilePath);

        path = "Assets/iGUICode_Other.cs";
        // Setting a manual file swaps the root's code component for the class named by the hook's
        // current path.
        root.manualCodeFile = new TextAsset();
        Assert.Equal("iGUICode_Other", iGUIRoot.getCodeTypeName());
        Assert.Null(root.GetComponent<iGUICode_TestMenu>());
        Assert.NotNull(root.GetComponent<iGUICode_Other>());

        path = "Assets/iGUICode_Third.cs";
        // Once a manual file is set, a later path from the hook no longer changes the class name.
        Assert.Equal("iGUICode_Other", iGUIRoot.getCodeTypeName());
    }

    [Fact]
    public void theEditorArtIsLoadedFromTheFolderThatFallsBack()
    {
        // With an empty data path, the folder falls back to "iGUI" and textures load from
        // Assets/iGUI/Files.
        Application.dataPath = "";

        Assert.Equal("iGUI", iGUIRoot.getiGUIFolder());
        Assert.Equal("Assets/iGUI/Files/snapFrame.png", iGUIRoot.getTexture("snapFrame").name);
        Assert.Equal("Assets/iGUI/Files/frame.psd", iGUIRoot.getTexturePsd("frame").name);
    }
}
