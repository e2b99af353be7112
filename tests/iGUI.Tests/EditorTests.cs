/*
 * Checks edit-mode editing on iGUIRoot: selecting by click, control-click and rubber band, moving,
 * resizing at the edges, snapping, arrow nudges, deleting, the context menu and the double click.
 * The constructor turns play mode off and places a button with absolute values and a label with
 * relative ones. It then resets iGUIRoot's static selection fields and installs editor callbacks
 * that log each request. Each helper sends its events as separate Host.Frame calls. The log is
 * cleared after the setup frame, so assertions see only what the test caused.
 */
using System.Collections.Generic;
using System.Linq;
using iGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// Edit mode, with the test playing the editor: through the callbacks it keeps the selection in
/// iGUIRoot's lists and logs what it is asked.
/// </summary>
public class EditorTests
{
    iGUIRoot root = Scene.root();
    iGUIButton button;
    iGUILabel label;
    List<string> log = new List<string>();

    public EditorTests()
    {
        Application.isPlaying = false;
        button = Scene.add<iGUIButton>(root, "playButton", new Rect(100f, 100f, 200f, 50f), "Play");
        // On the 1024 by 768 screen the label resolves to 256 by 76.8 at (384, 345.6). Each
        // position is a share of the free space, which is 1024 - 256 = 768 across.
        label = Scene.add<iGUILabel>(root, "title", new Rect(0.5f, 0.5f, 0.25f, 0.1f), "Title");
        // These fields are static, so each test starts them over.
        iGUIRoot._selectedGameObjects = new List<GameObject>();
        iGUIRoot._selectedElements.Clear();
        iGUIRoot._activeElement = null;
        iGUIRoot._isEditorAvailable = () => true;
        // Making an object active makes it the whole selection and its element the active one,
        // which is added to _selectedElements only once.
        iGUIRoot._setActiveGameObject = go =>
        {
            log.Add("active " + go.name);
            iGUIRoot._selectedGameObjects = new List<GameObject> { go };
            iGUIRoot._activeElement = go.GetComponent<iGUIElement>();
            if (!iGUIRoot._selectedElements.Contains(iGUIRoot._activeElement))
            {
                iGUIRoot._selectedElements.Add(iGUIRoot._activeElement);
            }
        };
        // Toggles the object in a copy, then swaps in the copy whole.
        iGUIRoot._addToSelection = go =>
        {
            log.Add("toggle " + go.name);
            List<GameObject> selection = new List<GameObject>(iGUIRoot._selectedGameObjects);
            if (!selection.Remove(go))
            {
                selection.Add(go);
            }
            iGUIRoot._selectedGameObjects = selection;
        };
        iGUIRoot._openContext = (rect, element) => log.Add("context " + element.variableName + " " + rect);
        iGUIRoot._registerUndo = (elements, name) => log.Add("undo " + elements.Length);
        iGUIRoot._setCursor = cursor => log.Add("cursor " + cursor);
        Host.Frame();
        log.Clear();
    }

    /// <summary>
    /// Button 1 is the right mouse button, and control marks a control-click.
    /// </summary>
    static void mouse(EventType type, float x, float y, int button = 0, bool control = false)
    {
        Event e = Host.MouseEvent(type, x, y);
        e.button = button;
        e.control = control;
        Host.Frame(e);
    }

    static void drag(float fromX, float fromY, float toX, float toY)
    {
        mouse(EventType.MouseDown, fromX, fromY);
        mouse(EventType.MouseDrag, toX, toY);
        mouse(EventType.MouseUp, toX, toY);
    }

    static void key(KeyCode keyCode)
    {
        Host.Frame(new Event { type = EventType.KeyDown, keyCode = keyCode });
    }

    [Fact]
    public void anElementIsSelectedMovedAndDeleted()
    {
        // The press lies inside the button (100 to 300 across, 100 to 150 down). The move of (50,
        // 20) puts the button at (150, 120).
        drag(200f, 125f, 250f, 145f);
        Host.Frame();

        // The press selects the button, then the cursor is set and one undo step is recorded
        // before the move.
        Assert.Equal(new[] { "active playButton", "cursor Arrow", "undo 1" }, log.Take(3));
        Assert.Same(button, iGUIRoot._activeElement);
        Assert.Equal(new Rect(150f, 120f, 200f, 50f), button.positionAndSize);
        Assert.Equal(new Rect(150f, 120f, 200f, 50f), Scene.drawn("Play").Last().rect);
        Assert.Equal(new Rect(150f, 120f, 200f, 50f), Scene.drawn("playButton").Last().rect);

        log.Clear();
        key(KeyCode.Delete);
        Host.drawn.Clear();
        Host.Frame();

        // Delete records undo for the one element, then makes the root, named testMenu, active.
        Assert.Equal(new[] { "undo 1", "active testMenu" }, log.Where(l => !l.StartsWith("cursor")));
        // The overloaded == treats a destroyed object as null, so this holds once the button is
        // destroyed.
        Assert.True(button == null);
        Assert.Empty(Scene.drawn("Play"));
        Assert.Empty(Scene.drawn("playButton"));
        Assert.False(root == null);

        log.Clear();
        mouse(EventType.MouseDown, 250f, 145f);
        // With the button gone, a press where it was selects the root.
        Assert.Equal("active testMenu", log.First(l => l.StartsWith("active")));
    }

    [Fact]
    public void controlClickTogglesTheSelection()
    {
        mouse(EventType.MouseDown, 200f, 125f);
        mouse(EventType.MouseDown, 500f, 380f, control: true);
        mouse(EventType.MouseDown, 200f, 125f, control: true);

        // The toggle callback only changes the game-object list: playButton, then playButton and
        // title, then title alone. _selectedElements still ends as just the label, so the root
        // rebuilds it from that list.
        Assert.Equal(new List<iGUIElement> { label }, iGUIRoot._selectedElements);
        Assert.Equal(new[] { "active playButton", "undo 1", "toggle title", "toggle playButton" }, log.Where(l => !l.StartsWith("cursor")));
    }

    [Fact]
    public void aRightClickOpensTheContextAndADoubleClickTheLastEvent()
    {
        mouse(EventType.MouseDown, 200f, 125f, button: 1);
        // The context rect is 150 by 150 at the press point.
        Assert.Equal("context playButton (x:200, y:125, width:150, height:150)", log.Single());

        for (int i = 0; i < 10; i++)
        {
            Host.Frame(new Event { type = EventType.Repaint });
        }
        mouse(EventType.MouseDown, 200f, 125f);
        Host.Frame(new Event { type = EventType.Layout, clickCount = 2, mousePosition = new Vector2(200f, 125f) });

        // A Layout event with clickCount 2 over the button marks the button and its Click event to
        // open.
        Assert.Same(button, iGUIRoot._elemToOpen);
        Assert.Equal("Click", iGUIRoot._eventNameToOpen);
    }

    [Fact]
    public void aMoveStartsPastTwoPixels()
    {
        // A drag of 2 pixels each way starts no move; 3 pixels along one axis moves by all 3.
        drag(200f, 125f, 202f, 127f);
        Assert.Equal(100f, button.positionAndSize.x);

        drag(200f, 125f, 203f, 125f);
        Assert.Equal(103f, button.positionAndSize.x);
    }

    /// <summary>
    /// Presses within five pixels of an edge resize. 3 pixels in from the right edge, a 30-pixel
    /// pull adds 30 to the width. 2 pixels in from the top-left corner, a pull of -10 each way
    /// moves x and y by -10 and grows both sides by 10. 2 pixels above the bottom edge, a 22-pixel
    /// pull adds 22 to the height.
    /// </summary>
    [Theory]
    [InlineData(297f, 125f, 327f, 125f, 100f, 100f, 230f, 50f)]
    [InlineData(102f, 102f, 92f, 92f, 90f, 90f, 210f, 60f)]
    [InlineData(200f, 148f, 200f, 170f, 100f, 100f, 200f, 72f)]
    public void theEdgesResizeWithinFivePixels(float fromX, float fromY, float toX, float toY, float x, float y, float width, float height)
    {
        drag(fromX, fromY, toX, toY);

        Assert.Equal(new Rect(x, y, width, height), button.positionAndSize);
    }

    [Fact]
    public void relativeValuesAreMovedAndResizedInShares()
    {
        drag(500f, 380f, 577f, 380f);
        // A relative x is a share of the 768 pixels of free space, so a 77-pixel move adds 77/768.
        Assert.Equal(0.5f + 77f / 768f, label.positionAndSize.x, 5);

        label.positionAndSize = new Rect(0.5f, 0.5f, 0.25f, 0.1f);
        Host.Frame();
        // The press is 1 pixel inside the left edge at 384 and pulls 51 pixels left. The label
        // widens to 307, a share of 307/1024. Its new left, 333, over the free space of 717 gives
        // (384 - 51)/(768 - 51).
        drag(384f + 1f, 380f, 384f - 50f, 380f);
        Assert.Equal((768f * 0.5f - 51f) / (768f - 51f), label.positionAndSize.x, 5);
        Assert.Equal((256f + 51f) / 1024f, label.positionAndSize.width, 5);
    }

    [Fact]
    public void aMoveNearAQuarterSnapsWithAGuide()
    {
        mouse(EventType.MouseDown, 200f, 125f);
        mouse(EventType.MouseDrag, 310f, 125f);
        mouse(EventType.MouseDrag, 310f, 125f);

        // The free space across is 1024 - 200 = 824. The move to 210 is about 0.2549 of it, which
        // snaps to the quarter 0.25 × 824 = 206.
        Assert.Equal(206f, button.positionAndSize.x);
        // The guide is a 2-pixel vertical line down the full 768 height, drawn along with a box
        // round the whole screen.
        Assert.Contains(Host.drawn, r => r.what == "Box" && r.rect.width == 2f && r.rect.height == 768f);
        Assert.Contains(Host.drawn, r => r.what == "Box" && r.rect.Equals(new Rect(0f, 0f, 1024f, 768f)));
    }

    [Fact]
    public void theRubberBandTogglesTheElementsItCrosses()
    {
        // The band starts on empty space over the root. Crossing the button toggles it into the
        // selection, and pulling back off it toggles it out again.
        mouse(EventType.MouseDown, 900f, 50f);
        mouse(EventType.MouseDrag, 250f, 130f);
        mouse(EventType.MouseDrag, 800f, 60f);
        mouse(EventType.MouseUp, 800f, 60f);

        Assert.Equal(new[] { "toggle playButton", "toggle playButton" }, log.Where(l => l.StartsWith("toggle")));
        Assert.Equal(new List<GameObject> { root.gameObject }, iGUIRoot._selectedGameObjects);
    }

    [Fact]
    public void arrowKeysNudgeByOnePixel()
    {
        mouse(EventType.MouseDown, 200f, 125f);
        mouse(EventType.MouseUp, 200f, 125f);
        // Absolute values move by one pixel, so right then up gives (101, 99).
        key(KeyCode.RightArrow);
        key(KeyCode.UpArrow);
        Assert.Equal(new Rect(101f, 99f, 200f, 50f), button.positionAndSize);

        mouse(EventType.MouseDown, 500f, 380f);
        mouse(EventType.MouseUp, 500f, 380f);
        key(KeyCode.LeftArrow);
        // A relative x moves by one pixel of free space, which is 1/768.
        Assert.Equal(0.5f - 1f / 768f, label.positionAndSize.x, 6);
    }

    [Fact]
    public void deleteNeverDestroysTheRoot()
    {
        mouse(EventType.MouseDown, 900f, 50f);
        mouse(EventType.MouseUp, 900f, 50f);
        // With the root selected, Delete destroys neither the root nor the button.
        key(KeyCode.Delete);

        Assert.False(root == null);
        Assert.False(button == null);
    }
}
