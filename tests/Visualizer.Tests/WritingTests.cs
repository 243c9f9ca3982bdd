/*
 * Tests how the editor reacts to typed code after the constructor closes the terms window: line
 * numbering, the 17-character line limit and the caret-line notification.
 */
using UnityEngine;
using Xunit;

public class WritingTests : Scene
{
    public WritingTests()
    {
        Start();
        Do("click Terms of Service Window/Generic Page Close Button");
    }

    [Fact]
    public void TypedLinesAreNumberedAndCopiedToTheHighlightLayers()
    {
        Do(@"type Code InputField: int a = 5;\nint *p = &a;\nint **q = &p;");

        Assert.Equal("1\n2\n3", Text("Newline InputField"));
        Assert.Equal("1\n2\n3", Text("Newline Highlighted InputField"));
        Assert.Equal("int a = 5;\nint *p = &a;\nint **q = &p;", Text("Code Highlighted InputField"));

        // Retyping a shorter code shrinks both number columns back to one line.
        Do(@"type Code InputField: int a = 5;");

        Assert.Equal("1", Text("Newline InputField"));
        Assert.Equal("1", Text("Newline Highlighted InputField"));
    }

    [Fact]
    public void LineOverSeventeenCharactersIsReportedAndHighlighted()
    {
        Do(@"type Code InputField: int a;\nint abcdefghijklmnop;\nint c;");

        Assert.Equal("[line 2]: Character limit reached! (21/17)", Plain("Notification InputField"));
        Assert.Equal("int a;\n<mark=#d434176d>int abcdefghijklmnop;</mark>\nint c;", Text("Code Highlighted InputField"));
    }

    [Fact]
    public void CaretLineShowsItsCharacterCount()
    {
        Do(@"type Code InputField: int a = 5;\nint *p = &a;\nint b;", "caret Code InputField: 13", "wait 0.1");

        Assert.Equal("[line 2]: max char checker: (12/17)", Plain("Notification InputField"));
        Assert.Equal(86.201f, Player.Find("Notification Area Button").transform.sizeDelta.x, 3);

        Do(@"type Code InputField: int a;\n\n\n\n\n\n\n\n\nint b;", "wait 0.1");

        Assert.Equal("[line 10]: max char checker: (6/17)", Plain("Notification InputField"));
        Assert.Equal(99.9904f, Player.Find("Notification Area Button").transform.sizeDelta.x, 3);
    }

    [Fact]
    public void NotificationClickRedrawsTheInvalidLine()
    {
        Do(@"type Code InputField: int b;\nint a = ;", "click Play Button", "wait 3");
        Assert.StartsWith("\n<mark=#00000000>", Text("Number Field Highlight"));

        // Clicking the notification for the invalid line changes the mark on the number field.
        Do("click Notification Area Button");

        Assert.StartsWith("\n<mark=#000000a", Text("Number Field Highlight"));
    }
}
