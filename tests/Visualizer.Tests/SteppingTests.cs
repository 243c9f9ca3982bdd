/*
 * Steps a three-line pointer program, typed by the constructor after the terms window closes, with
 * Next, Previous, hold, Play, Pause and Go To Line. Each test then reads the highlighted line, the
 * scrollbar or the nodes on levels 0 and 1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SteppingTests : Scene
{
    private const string Program = @"int a = 5;\nint *p = &a;\n*p = 7;";

    public SteppingTests()
    {
        Start();
        Do("click Terms of Service Window/Generic Page Close Button", "type Code InputField: " + Program, "wait 0.1");
    }

    private static int Line => Methods.GetCurrentLinearlyHighlightedLineNumber();

    private static float Scroll => Player.Find("Scrollbar").GetComponent<UnityEngine.UI.Scrollbar>().value;

    private static string A => Node<Properties>("LayerLevel0", "a").value;

    [Fact]
    public void NextAndPreviousMoveTheHighlightWithinTheCode()
    {
        Do("click Next Button", "wait 0.1", "click Next Button", "wait 0.1");
        Assert.Equal(2, Line);
        Assert.StartsWith("\n<mark=#000000", Text("Number Field Highlight"));

        Do("click Next Button", "wait 0.1", "click Next Button", "wait 0.1");
        Assert.Equal(3, Line);

        Do("click Previous Button", "wait 0.1", "click Previous Button", "wait 0.1", "click Previous Button", "wait 0.1");
        Assert.Equal(1, Line);
    }

    [Fact]
    public void HoldingNextRepeatsIt()
    {
        Do("hold Next Button 2");

        Assert.Equal(3, Line);
    }

    [Fact]
    public void StepsDuringPlayApplyAndUndoTheLines()
    {
        // During play each Next runs one line, so after three clicks the write through p has set a
        // to 7.
        Do("click Play Button", "wait 2", "click Next Button", "wait 0.5", "click Next Button", "wait 0.5", "click Next Button", "wait 1");
        Assert.Equal("7", A);

        Do("click Previous Button", "wait 1");
        Assert.Equal("5", A);
        Assert.Equal(new[] { "p" }, Nodes("LayerLevel1"));

        Do("click Previous Button", "wait 1");
        Assert.Empty(Nodes("LayerLevel1"));
        Assert.Equal(new[] { "a" }, Nodes("LayerLevel0"));
    }

    [Fact]
    public void GoToLineOutsidePlayChecksTheLine()
    {
        Do("type Go To Line InputField: 3", "click Go To Line Button", "wait 0.1");
        Assert.Equal(3, Line);

        // Return in the focused field submits it like the button.
        Do("type Go To Line InputField: 1", "select Go To Line InputField", "key Return");
        Assert.Equal(1, Line);

        Do("type Go To Line InputField: 0");
        Assert.Equal("WARNING: Line 0 does not exist!", Text("Error Line InputField"));
        Do("click Go To Line Button");
        Assert.Equal("ERROR: Cannot go to line 0!", Plain("Error Line InputField"));
        Assert.Equal(1, Line);

        Do("type Go To Line InputField: 9");
        Assert.Equal("WARNING: Exceeds line 3! (max)", Text("Error Line InputField"));

        // An empty field clears the message and does not move the highlight.
        Do("type Go To Line InputField:", "click Go To Line Button");
        Assert.Equal("", Text("Error Line InputField"));
        Assert.Equal(1, Line);

        // A code longer than the 15 lines in view scrolls to the line and back.
        Do("type Code InputField: " + string.Concat(Enumerable.Repeat(@"int a;\n", 20)), "type Go To Line InputField: 18", "click Go To Line Button", "wait 0.1");
        Assert.True(Scroll > 0);
        Do("type Go To Line InputField: 3", "click Go To Line Button", "wait 0.1");
        Assert.Equal(0, Scroll);
        Do("type Go To Line InputField: 13", "click Go To Line Button", "wait 0.1");
        Assert.True(Player.Find("Code InputField").GetComponent<TMPro.TMP_InputField>().textComponent.rectTransform.anchoredPosition.y > 0);

        // After a play that stopped at line 2, a line within the code clears the earlier warning.
        Do(@"type Code InputField: int *p;\n*p = 5;\nint a;", "click Play Button", "wait 40", "click Stop Button");
        Do("type Go To Line InputField: 9", "type Go To Line InputField: 3");
        Assert.Equal("", Text("Error Line InputField"));
    }

    [Fact]
    public void GoToLineDuringPlayStepsToExecutedLinesOnly()
    {
        Do("click Play Button", "wait 2", "type Go To Line InputField: 3", "click Go To Line Button", "wait 2");

        Assert.Equal(3, Line);
        Assert.Equal(Node<Properties>("LayerLevel0", "a").gameObject, Node<Properties>("LayerLevel1", "p").pointedObject);

        Do("type Go To Line InputField: 7", "click Go To Line Button");

        Assert.Equal("ERROR: Cannot go to line 7!", Plain("Error Line InputField"));
        Assert.Equal(3, Line);

        Do("type Go To Line InputField: -", "click Go To Line Button");
        Assert.Equal("ERROR: Cannot go to line -!", Plain("Error Line InputField"));
    }

    [Fact]
    public void WhilePausedSteppingChangesNothing()
    {
        Do("click Play Button", "wait 9", "click Pause Button");

        Do("click Next Button", "click Previous Button", "type Go To Line InputField: 3", "click Go To Line Button", "wait 1");

        Assert.Equal(2, Line);
        Assert.Empty(Nodes("LayerLevel1"));
        Assert.Equal("1", Text("Go To Line InputField"));
    }
}
