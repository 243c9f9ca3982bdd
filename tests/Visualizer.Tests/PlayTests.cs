/*
 * Plays short programs through the whole scene and checks what the player sees at each point: the
 * highlighted line, the notification text, the dialogs, the nodes in both panes and the level
 * counters. Waits are in simulated seconds, so a wait decides how far a play has gone when the
 * asserts run. Besides a correct program the tests cover a syntax error, errors found while
 * running, the level-0 variable limit, pausing and stopping. Each test starts with the terms
 * window closed.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class PlayTests : Scene
{
    /// <summary>
    /// In a verbatim string \n stays a backslash and an n; the asserts below expect real line
    /// breaks, so typing turns each into one.
    /// </summary>
    private const string Program = @"int a = 5;\nint *p = &a;\n*p = 7;";

    public PlayTests()
    {
        Start();
        Do("click Terms of Service Window/Generic Page Close Button");
    }

    [Fact]
    public void CorrectProgramIsAnimatedToItsEnd()
    {
        Do("type Code InputField: " + Program, "click Play Button", "wait 9");

        Assert.Equal(2, Methods.GetCurrentLinearlyHighlightedLineNumber());
        Assert.True(Shown("Codes Area Whitener"));
        // While playing the code area is covered and neither the pause nor the stop button is
        // greyed out.
        Assert.False(Shown("Pause Button/Unselectable Layer") || Shown("Stop Button/Unselectable Layer"));
        Do("type Code InputField: x = 1;");
        // Typing during a play does not reach the code: "x = 1;" is missing from the text.
        Assert.Equal("int a = 5;\nint *p = &a;\n*p = 7;\n", Text("Code InputField"));

        Do("wait 60");

        Assert.Equal("SYS: EOL reached with no issues.", Plain("Notification InputField"));
        // The plain pane and the "B&P " pane must hold the same nodes, values, names and pointer
        // target.
        foreach (string pane in new[] { "", "B&P " })
        {
            Assert.Equal(new[] { "a" }, Nodes(pane + "LayerLevel0"));
            Assert.Equal(new[] { "p" }, Nodes(pane + "LayerLevel1"));
            Assert.Equal("7", Node<Properties>(pane + "LayerLevel0", "a").transform.Find("Value").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal("*p", Node<Properties>(pane + "LayerLevel1", "p").transform.Find("Name").GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(Node<Properties>(pane + "LayerLevel0", "a").gameObject, Node<Properties>(pane + "LayerLevel1", "p").pointedObject);
        }
        // The line drawn from pointer p to its target has five points.
        Assert.Equal(5, Node<UnityEngine.UI.Extensions.UILineRenderer>("LayerLevel1", "p").Points.Length);
        // Each counter reads used over six: one variable on level 0, one on level 1, none above.
        Assert.Equal(new[] { "1/6", "1/6", "0/6", "0/6" }, new[] { 0, 1, 2, 3 }.Select(l => Plain($"Level {l} Variable Counter")));
    }

    [Fact]
    public void InvalidLineIsReportedWithItsLinks()
    {
        Do(@"type Code InputField: int b;\nint a = ;", "click Play Button");

        // The bad line is reported by its number and marked in the highlighted copy of the code,
        // and Play stays disabled.
        Assert.Equal("[line 2] Invalid line! Check this git, load sample codes, or check user manual.", Plain("Notification InputField"));
        Assert.True(Shown("Syntax Error Dialog"));
        Assert.Contains("\n<mark=#d434176d>int a = ;</mark>", Text("Code Highlighted InputField"));
        Assert.False(Methods.isPlayButtonActive);

        Do("click Check This Git/Generic Page Open Button", "click Load Sample Codes/Generic Page Open Button", "click Check User Manual/Generic Page Open Button");

        // Each link button opens its own target; the git link is the last URL opened.
        Assert.Equal("README.md", Application.openedURLs[^1]);
        Assert.True(Shown("Sample Codes Window"));
        Assert.True(Shown("User Guide Window"));
    }

    [Fact]
    public void ErrorWhileRunningStopsAtItsLine()
    {
        Do(@"type Code InputField: int *p;\n*p = 5;", "click Play Button", "wait 40");

        Assert.Equal("WARNING: Error detected at line 2.", Plain("Play Error Dialog/Text/Text (Main)"));
        Assert.Equal("ERROR [line 2]:\nLHS '*p' results to inaccessible value.", Plain("Notification InputField"));

        // Stopping first unlocks the code so the second program can be typed.
        Do("click Stop Button", @"type Code InputField: int *p;\nint *r;\np = &r;", "click Play Button", "wait 60");

        Assert.Equal("ERROR [line 3]:\n'p' (lv.1) can only access lv. 1-1 = 0, but accessed lv. 1.", Plain("Notification InputField"));
        Assert.Equal("#d6191b94", Player.Find("Level 1 Layer/Level Title Bar Highlight").GetComponent<UnityEngine.UI.Image>().color.ToString());
    }

    [Fact]
    public void SeventhVariableRaisesTheLevelWarning()
    {
        // Seven level-0 variables, one more than the six allowed.
        Do(@"type Code InputField: int a;\nint b;\nint c;\nint d;\nint e;\nint f;\nint g;", "click Play Button", "wait 70");

        Assert.Equal("WARNING: Max level-0 variable limit surpassed! (line 7)", Plain("Play Warning Dialog/Text/Text (Main)"));
        // The counter stops at 6/6 and turns colored, and the seventh node is never made.
        Assert.Equal("<color=#fcba03>6/6</color>", Text("Level 0 Variable Counter"));
        Assert.Equal(6, Nodes("LayerLevel0").Length);
    }

    [Fact]
    public void PauseHoldsThePlayUntilClickedAgain()
    {
        Do("type Code InputField: " + Program, "click Play Button", "wait 9", "click Pause Button");
        string notification = Text("Notification InputField");

        Do("wait 5");

        Assert.Equal(2, Methods.GetCurrentLinearlyHighlightedLineNumber());
        // Five seconds of pause must not change the notification, since no line runs.
        Assert.Equal(notification, Text("Notification InputField"));
        Assert.True(Player.Find("Go To Line InputField").GetComponent<TMP_InputField>().readOnly);

        // A second click on Pause resumes the play, which then reaches the end.
        Do("click Pause Button", "wait 60");

        Assert.Equal("SYS: EOL reached with no issues.", Plain("Notification InputField"));
    }

    [Fact]
    public void StopEndsThePlayAndUnlocksTheCode()
    {
        Do("type Code InputField: " + Program, "click Play Button", "wait 9", "click Stop Button", "wait 0.1");

        Assert.Equal("SYS: Stopped animation process.", Plain("Notification InputField"));
        // After Stop, Play is off and the code accepts typing again.
        Assert.False(Methods.isPlayButtonActive);
        Do("type Code InputField: int a = 5;");
        Assert.Equal("int a = 5;", Text("Code InputField"));

        Do("click Play Button", "wait 0.5");

        Assert.Equal(1, Methods.GetCurrentLinearlyHighlightedLineNumber());
        Assert.Equal("Line 1...", Plain("Notification InputField"));
    }
}
