/*
 * Tests the first frame of a root, which binds it to its code class, reads the dpi and applies the
 * first matching scale rule. That frame also sets the click tolerances, builds the skins and
 * styles, and detects touch and the engine version. Each test builds its own roots, because
 * several need more than one root or a changed code file.
 */
using System;
using System.Linq;
using System.IO;
using iGUI;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void startAppliesTheFirstValidRuleAndBindsTheRoot()
    {
        iGUIRoot root = Scene.root();
        Screen.dpi = 300f;
        // 300 dpi misses the first range (0–200) and hits the second (250–400), so the scale is 2
        // and the later 4 is never reached.
        root.screenScaleRules = new ScreenScaleCondition[]
        {
            new ScreenScaleCondition { minDpi = 0f, maxDpi = 200f, dpiScale = 3f },
            new ScreenScaleCondition { minDpi = 250f, maxDpi = 400f, dpiScale = 2f },
            new ScreenScaleCondition { minDpi = 0f, maxDpi = 1000f, dpiScale = 4f },
        };
        root.allowedScreenOrientations.Add(ScreenOrientation.LandscapeLeft);

        Host.Frame();

        Assert.Empty(Host.errors);
        Assert.Equal(300f, iGUIRoot.dpi);
        Assert.Equal(2f, root.dpiScale);
        // 1024/2 = 512 and 768/2 = 384.
        Assert.Equal(512, iGUIRoot.screenWidth);
        Assert.Equal(384, iGUIRoot.screenHeight);
        // A matched rule raises both click tolerances from 400 to 3000.
        Assert.Equal(3000f, iGUIButton.maxPositionDiffSqr);
        Assert.Equal(3000f, iGUIImage.maxPositionDiffSqr);
        Assert.Same(root, Scene.code(root).testMenu);
        Assert.NotNull(root.emptySkin);
        Assert.Equal(0f, root.emptySkin.verticalScrollbar.fixedWidth);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.False(iGUIRoot.isTouchDevice);
        Assert.Equal("box", root.tipStyle.name);
        Assert.Equal("window", root.alertWindowStyle.name);
    }

    [Fact]
    public void aRootWithoutACodeClassStartsAndDraws()
    {
        iGUIRoot root = Scene.root();
        root.codeFilePath = "Assets/iGUICode_Nowhere.cs";
        // The code component is removed and the path names no class, yet startup and drawing must
        // still work.
        UnityEngine.Object.DestroyImmediate(Scene.code(root));
        Scene.add<iGUILabel>(root, "title", new Rect(0f, 0f, 100f, 50f), "Title");

        Host.Frame();

        Assert.Empty(Host.errors);
        Assert.Equal("box", root.tipStyle.name);
        Assert.NotEmpty(Scene.drawn("Title"));
    }

    [Fact]
    public void unknownDpiReadsAs150AndNoRuleKeepsTheScale()
    {
        iGUIRoot root = Scene.root();
        root.screenScaleRules = new ScreenScaleCondition[] { new ScreenScaleCondition { minDpi = 160f, maxDpi = 400f, dpiScale = 2f } };

        Host.Frame();

        // With no dpi reported, 150 is used; that is below the rule's 160, so the scale stays 1
        // and the tolerance stays 400.
        Assert.Equal(150f, iGUIRoot.dpi);
        Assert.Equal(1f, root.dpiScale);
        Assert.Equal(400f, iGUIButton.maxPositionDiffSqr);
    }

    [Fact]
    public void aRuleSetsTheScaleOfEveryRoot()
    {
        iGUIRoot first = Scene.root();
        iGUIRoot second = new GameObject("other").AddComponent<iGUIRoot>();
        second.codeFilePath = "Assets/iGUICode_TestMenu.cs";
        // The rule sits on the first root only, but its scale reaches the second root too.
        first.screenScaleRules = new ScreenScaleCondition[] { new ScreenScaleCondition { dpiScale = 2f } };

        Host.Frame();

        Assert.Equal(2f, second.dpiScale);
    }

    [Fact]
    public void duplicateRootIdsBecomeUnique()
    {
        iGUIRoot first = Scene.root();
        iGUIRoot second = new GameObject("second").AddComponent<iGUIRoot>();
        iGUIRoot third = new GameObject("third").AddComponent<iGUIRoot>();
        second.codeFilePath = third.codeFilePath = "Assets/iGUICode_TestMenu.cs";
        // The explicit id 1 is kept; the two roots that clash are given distinct ids, one of them
        // 2.
        third.rootId = 1;

        Host.Frame();

        Assert.Equal(3, new[] { first.rootId, second.rootId, third.rootId }.Distinct().Count());
        Assert.Equal(1, third.rootId);
        Assert.Contains(2, new[] { first.rootId, second.rootId });
    }

    [Fact]
    public void touchPlayersGetTheKeyboardHelper()
    {
        iGUIRoot root = Scene.root();
        Application.platform = RuntimePlatform.IPhonePlayer;

        Host.Frame();

        Assert.True(iGUIRoot.isTouchDevice);
        Assert.True(iGUIRoot.isTouchPlayer);
        Assert.NotNull(root.GetComponent<iGUIiOSHelper>());
    }

    [Theory]
    [InlineData("4.0.0f7", false, "")]
    [InlineData("4.0.1f2", true, "")]
    [InlineData("5", true, "Can't determine unity version from : 5")]
    public void theEngineVersionIsParsedOrLogged(string version, bool over4_0_1, string log)
    {
        Scene.root();
        Application.unityVersion = version;
        // Console output is captured for one frame and restored in finally, so a failing frame
        // cannot leave it redirected.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Host.Frame();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(over4_0_1, iGUIRoot.isUnityVersionOver4_0_1);
        Assert.Equal(log, output.ToString().Trim());
    }
}
