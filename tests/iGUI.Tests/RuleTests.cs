/*
 * Checks the rules under layout and binding: which values count as relative and how they resolve
 * in a container, how the click tolerance widens a button, how handlers and fields are matched by
 * name, and that nothing starts while the code class is missing.
 */
using iGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the start and the frames rest on: relative values, rects, clicks and binding.
/// </summary>
public class RuleTests
{
    iGUIRoot root = Scene.root();

    [Theory]
    [InlineData(1.9f, true)]
    [InlineData(-1.9f, true)]
    [InlineData(2f, false)]
    [InlineData(-2f, false)]
    public void relativeValuesLieStrictlyBetweenMinus2And2(float value, bool relative)
    {
        Assert.Equal(relative, iGUIElement.isRelative(value));
        // A relative value scales the size, so 1.9 gives 190 out of 100; 2 and -2 stay as pixels.
        Assert.Equal(relative ? value * 100f : value, iGUIElement.inputValueToRectValue(100f, value));
    }

    [Fact]
    public void relativePositionsShareTheFreeSpaceOfTheContainer()
    {
        iGUIContainer panel = Scene.add<iGUIContainer>(root, "panel", new Rect(100f, 50f, 0.5f, 400f));
        iGUILabel inner = Scene.add<iGUILabel>(panel, "inner", new Rect(1f, 0.25f, 0.5f, 100f));
        Host.Frame();

        Assert.Equal(new Rect(100f, 50f, 512f, 400f), panel.rect);
        // Inner x = 1 takes all of the panel's free space, 512 - 256 = 256. Inner y = 0.25 of 400
        // - 100 gives 75.
        Assert.Equal(new Rect(100f + 256f, 50f + 75f, 256f, 100f), inner.rect);
        Assert.Same(panel, inner.container);
    }

    [Fact]
    public void theClickToleranceGrowsTheButton()
    {
        Scene.add<iGUIButton>(root, "playButton", new Rect(100f, 100f, 100f, 50f), "Play");
        root._buttonClickableAreaTolerance = 10f;
        Host.Frame();
        // (95, 95) is 5 pixels outside the corner, within the tolerance of 10. (89, 100) is 11
        // pixels to the left, outside it.
        Scene.click(95f, 95f);
        Assert.Contains("playButton_Click", Scene.code(root).calls);

        Scene.code(root).calls.Clear();
        Scene.click(89f, 100f);
        Assert.Empty(Scene.code(root).calls);
    }

    [Fact]
    public void handlersAndFieldsAreFoundByTheCamelCaseName()
    {
        iGUIButton button = Scene.add<iGUIButton>(root, "PlayButton", new Rect(0f, 0f, 100f, 50f), "Play");
        Host.Frame();

        // A name starting in upper case still binds to the field and handlers named playButton.
        Assert.Same(button, Scene.code(root).playButton);
        Assert.Contains("playButton_Init", Scene.code(root).calls);
        Assert.Equal(new[] { "Init", "Click" }, button.getEventNames());
        Assert.Equal(new[] { "Init", "ResolutionChange" }, root.getEventNames());
    }

    [Fact]
    public void withoutTheCodeClassTheFirstRunWaits()
    {
        Scene.add<iGUILabel>(root, "title", new Rect(0f, 0f, 100f, 50f), "Title");
        // With the code component destroyed, the root stays in its first run and draws nothing,
        // without errors.
        Object.DestroyImmediate(Scene.code(root));
        Host.Frame();

        Assert.Empty(Host.errors);
        Assert.True(root.isFirstRun);
        Assert.Empty(Scene.drawn("Title"));
    }
}
