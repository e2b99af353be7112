/*
 * Checks alert windows from iGUIRoot.alert, a tween action and the queue of elements awaiting a
 * variable name. Each test drives whole frames through Host.Frame. It reads what was drawn from
 * Host.drawn, or from Scene.drawn by text, and clicks at an element's centre through Scene.click.
 * iGUIRoot keeps static state such as the name queue, so a test that reads that queue clears it
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using iGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// Records the elements it runs on.
/// </summary>
class RecordingAction : iGUIAction
{
    /// <summary>
    /// Filled in call order, so a test can check both which elements the action ran on and how many
    /// times.
    /// </summary>
    public List<iGUIElement> callers = new List<iGUIElement>();

    public override void execute(iGUIElement caller)
    {
        callers.Add(caller);
    }
}

public class AlertTests
{
    /// <summary>
    /// xUnit builds a new AlertTests for every test, so this field and the constructor's frame are
    /// set up again before each one.
    /// </summary>
    iGUIRoot root = Scene.root();

    public AlertTests()
    {
        Host.Frame(0.1f);
    }

    /// <summary>
    /// The alert's buttons are children of the window's first item. Index 0 is the OK or confirm
    /// button and index 1 the cancel button, which the cancel test shows lies to its right.
    /// </summary>
    static iGUIButton button(iGUIWindow window, int index)
    {
        return (iGUIButton)window.items[0].items[index];
    }

    static void clickOn(iGUIElement element)
    {
        // The absolute rect is used because Scene.click takes screen coordinates.
        Vector2 center = iGUIElement.getRectCenter(element.getAbsoluteRect());
        Scene.click(center.x, center.y);
    }

    [Fact]
    public void anAlertScalesInAtTheCentreAndOkRemovesIt()
    {
        iGUIWindow window = iGUIRoot.alert("Saved", "Your game was saved.");
        Host.drawn.Clear();
        for (int i = 0; i < 5; i++)
        {
            Host.Frame(0.1f);
        }
        List<float> widths = Scene.drawn("Saved").Select(r => r.rect.width).ToList();

        // The window scales in from zero width and overshoots past 512. By the eighth record of
        // its title it has settled at 512.
        Assert.Equal(0f, widths[0]);
        Assert.True(widths.Max() > 512f);
        Assert.Equal(512f, widths[7]);
        // A 512 by 384 window centred on the 1024 by 768 screen: x = (1024 - 512) / 2 = 256 and y
        // = (768 - 384) / 2 = 192.
        Assert.Equal(new Rect(256f, 192f, 512f, 384f), Scene.drawn("Saved").Last().rect);
        Assert.Equal("Saved", Host.drawn.Last(r => r.what == "Window").text);
        Assert.Equal("Your game was saved.", Host.drawn.Last().text);
        Rect message = Scene.drawn("Your game was saved.").Last().rect;
        Rect ok = Scene.drawn("OK").Last().rect;
        // The button's bottom sits 6 pixels above the window's, at 192 + 384 - 6 = 570, and the
        // message ends where the button starts.
        Assert.Equal(192f + 384f - 6f, ok.y + ok.height);
        Assert.Equal(ok.y, message.y + message.height);

        clickOn(button(window, 0));
        Host.drawn.Clear();
        Host.Frame();

        Assert.Empty(Scene.drawn("Saved"));
        Assert.DoesNotContain(window, root.items);
        // Only one GameObject is left alive, so the window and its children were destroyed, not
        // just hidden.
        Assert.Single(Object.FindObjectsOfType(typeof(GameObject)));
    }

    [Fact]
    public void okRunsItsCallbackAfterTheClose()
    {
        bool closedFirst = false;
        iGUIWindow window = null;
        // The callback records whether the window had already left root.items when it ran.
        window = iGUIRoot.alert("Quit", "Quit the game?", "Yes", caller => closedFirst = !root.items.Contains(window));
        Host.Frame();

        Assert.NotEmpty(Scene.drawn("Yes"));
        clickOn(button(window, 0));
        Assert.True(closedFirst);
    }

    [Fact]
    public void cancelClosesThenRunsItsCallback()
    {
        List<string> calls = new List<string>();
        iGUIWindow window = null;
        window = iGUIRoot.alert("Quit", "Quit the game?", "Yes", caller => calls.Add("yes"), "No", caller => calls.Add("no " + root.items.Contains(window)));
        // As the tween test notes, a frame's seconds are measured at the next frame. Frame(1f)
        // followed by Frame() therefore gives the alert a full second of animation before button
        // rects are read.
        Host.Frame(1f);
        Host.Frame();

        Assert.True(button(window, 0).rect.x < button(window, 1).rect.x);
        clickOn(button(window, 1));
        // Only the cancel callback ran, and by then the window was already out of root.items.
        Assert.Equal(new List<string> { "no False" }, calls);
    }

    [Fact]
    public void twoAlertsStandInTheirOwnWindows()
    {
        iGUIWindow first = iGUIRoot.alert("One", "");
        iGUIWindow second = iGUIRoot.alert("Two", "");
        Host.Frame(1f);
        Host.Frame();
        clickOn(button(second, 0));
        Host.drawn.Clear();
        Host.Frame();

        // Clicking the second alert's OK closes only that window.
        Assert.NotEmpty(Scene.drawn("One"));
        Assert.Empty(Scene.drawn("Two"));
    }

    [Fact]
    public void anAlertIsDraggedByTheMouse()
    {
        iGUIWindow window = iGUIRoot.alert("Drag", "me");
        Host.Frame(1f);
        Host.Frame();
        Host.Frame(Host.MouseEvent(EventType.MouseDown, 300f, 200f), Host.MouseEvent(EventType.MouseDrag, 350f, 230f), Host.MouseEvent(EventType.MouseUp, 350f, 230f));
        Host.Frame();

        // The drag moves by (50, 30), so the settled (256, 192) becomes (306, 222).
        Assert.Equal(new Rect(306f, 222f, 512f, 384f), window.rect);
    }

    [Fact]
    public void aTweenEndsOnItsValueAndCompletesOnItsTargets()
    {
        iGUILabel target = Scene.add<iGUILabel>(root, "target", new Rect(0f, 0f, 100f, 100f));
        RecordingAction done = new RecordingAction();
        iGUITweenActionBase tween = new iGUITweenActionBase { targets = new iGUIElement[] { target }, onComplete = new iGUIAction[] { done }, from = 1f, to = 2f, delay = 0.2f, time = 0.5f };
        root.initActions(new iGUIAction[] { tween });
        root.executeActions(new iGUIAction[] { tween });
        // Each frame's Repaint measures the seconds given to the frame before.
        Host.Frame(0.5f);
        // Delay and time add up to 0.7 seconds. The target still holds from = 1 here, and the
        // completion action has not run one frame later either.
        Assert.Equal(1f, target.scale);
        Host.Frame(0.1f);
        Assert.Empty(done.callers);
        Host.Frame();

        Assert.Equal(2f, target.scale);
        // Scale 2 grows the 100 by 100 label about its centre (50, 50), giving 200 by 200 at (-50,
        // -50).
        Assert.Equal(new Rect(-50f, -50f, 200f, 200f), target.rect);
        Assert.Equal(new List<iGUIElement> { target }, done.callers);
    }

    [Fact]
    public void anUnnamedElementIsQueuedOnce()
    {
        iGUILabel label = root.addElement<iGUILabel>();
        iGUILabel smart = root.addElement<iGUILabel>("smart");
        smart.smartObject = root.addElement<iGUILabel>();
        GUIStyle mine = label.style = new GUIStyle();
        // The queue is static on iGUIRoot, so it is cleared to let only this test's calls count.
        iGUIRoot._elemsToAssignName.Clear();

        iGUIRoot.assignVariableName(label);
        GUIStyle created = label.style;
        iGUIRoot.assignVariableName(label);
        iGUIRoot.assignVariableName(smart);

        // label was passed twice yet queued once, and smart was queued too, though it has a name.
        Assert.Equal(new List<iGUIElement> { label, smart }, iGUIRoot._elemsToAssignName);
        // The first call replaced the label's style with a new GUIStyle, and the second call kept
        // that one.
        Assert.NotSame(mine, created);
        Assert.Same(created, label.style);
        // Queuing smart gave its unnamed smartObject this placeholder name.
        Assert.Equal("_waitingAssignment_", smart.smartObject.variableName);
    }
}
