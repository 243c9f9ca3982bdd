/*
 * Checks the settings that the player keeps between runs and the window-level controls: centering
 * check boxes, minimize, close, cursor changes and the fast-click notice. Centering is judged by
 * comparing node positions before and after each box, and persistence by quitting and starting the
 * scene again so the saved preferences are read back. Each test starts with the terms window
 * closed.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PreferenceTests : Scene
{
    public PreferenceTests()
    {
        Start();
        Do("click Terms of Service Window/Generic Page Close Button");
    }

    /// <summary>
    /// Local position of a named child under the first object with the given tag.
    /// </summary>
    private static Vector3 Position(string tag, string node) => GameObject.FindWithTag(tag).transform.Find(node).localPosition;

    [Fact]
    public void CenteringBoxesMoveTheNodesAndAreRemembered()
    {
        Do(@"type Code InputField: int a = 5;\nint b = 6;", "click Play Button", "wait 40");
        Vector3 a = Position("LayerLevel0", "a"), bnpA = Position("B&P LayerLevel0", "a");
        float parentX = GameObject.Find("PDPNodesMainParent").transform.localPosition.x;

        // The LVP box moves only the level-view nodes, leaving the B&P pane as it was, and its
        // state is saved as "True".
        Do("click LVP Center Check Box", "wait 2");
        Assert.True(Shown("LVP Center Check Box/Check Box Button/Image"));
        Assert.Contains("\"True\"", File.ReadAllText(Path.Combine(folder, "user_preferences.json")));
        Assert.NotEqual(a, Position("LayerLevel0", "a"));
        Assert.Equal(bnpA, Position("B&P LayerLevel0", "a"));

        Do("click PDP Center Check Box (Vertical)", "wait 2");
        Assert.NotEqual(bnpA, Position("B&P LayerLevel0", "a"));

        Do("click PDP Center Check Box (Horizontal)", "wait 2");
        Assert.NotEqual(parentX, GameObject.Find("PDPNodesMainParent").transform.localPosition.x);

        // Turning the vertical box off again before quitting shows each box restored from the file
        // on the next start.
        Do("click PDP Center Check Box (Vertical)", "quit");
        Start();
        Assert.True(Shown("LVP Center Check Box/Check Box Button/Image"));
        Assert.False(Shown("PDP Center Check Box (Vertical)/Check Box Button/Image"));
        Assert.True(Shown("PDP Center Check Box (Horizontal)/Check Box Button/Image"));
    }

    [Fact]
    public void MinimizeReachesTheWindow()
    {
        Do("click Main Minimize Button");

        // Minimizing leaves the window at 1440x810, windowed.
        Assert.Contains("window: 1440x810 Windowed, minimized", Player.Show());
    }

    [Fact]
    public void CloseSavesTheCodeAndQuits()
    {
        Do("type Code InputField: int q;", "click Main Close Button");

        Assert.True(Application.quitting);
        // Closing stores the current code in the preferences file before quitting.
        Assert.Contains("\"int q;\"", File.ReadAllText(Path.Combine(folder, "user_preferences.json")));
    }

    [Fact]
    public void CursorFollowsWhatCanBeClicked()
    {
        // Names the cursor texture last set.
        string Cursor() => UnityEngine.Cursor.current.name;

        Do("hover Play Button");
        Assert.Equal("Click Cursor", Cursor());
        Do("leave Play Button", "hover Pause Button");
        // Pause cannot be used before a play, so its cursor is the null one.
        Assert.Equal("Null Cursor", Cursor());
        Do("leave Pause Button");
        Assert.Equal("Normal Cursor", Cursor());
        Do("hover Code InputField");
        Assert.Equal("Caret Cursor", Cursor());

        Do("leave Code InputField", "type Code InputField: int a;", "click Play Button", "hover Code InputField");
        // During a play the code field is locked, so hovering it shows the null cursor instead of
        // the caret.
        Assert.Equal("Null Cursor", Cursor());
    }

    [Fact]
    public void FastClicksShowANoticeThatFades()
    {
        Do("click Credits Button", "click Credits Page Close Button", "click Credits Button", "click Credits Page Close Button");
        // Two open-and-close pairs in a row are not yet too fast.
        Assert.False(Shown("Fast Click Notification"));

        Do("click Credits Button");
        Assert.True(Shown("Fast Click Notification"));

        // The notice fades by six seconds.
        Do("wait 6");
        Assert.False(Shown("Fast Click Notification"));
    }
}
