/*
 * Checks the windows around the editor: code saved on quit and restored on start, the offer of
 * earlier code when the terms close, and the credits and guide windows. Restart quits and starts
 * again in the same data folder, so the next start reads the preferences file written on quit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

public class WindowTests : Scene
{
    private void Restart()
    {
        Do("quit");
        Start();
    }

    [Fact]
    public void CodeIsSavedOnQuitAndRestoredOnStart()
    {
        Start();
        Do("click Terms of Service Window/Generic Page Close Button", @"type Code InputField: int a = 5;\nint b;");

        Restart();

        // The JSON holds the code with its newline escaped, and once restored the editor and its
        // copy end in a newline, which gives three numbered lines.
        Assert.Contains("\"int a = 5;\\nint b;\"", File.ReadAllText(Path.Combine(folder, "user_preferences.json")));
        Assert.Equal("int a = 5;\nint b;\n", Text("Code InputField"));
        Assert.Equal("int a = 5;\nint b;\n", Text("Code Highlighted InputField"));
        Assert.Equal("1\n2\n3", Text("Newline InputField"));
    }

    [Fact]
    public void ClosingTheTermsOffersThePreviousCode()
    {
        Start();
        Do(@"type Code InputField: int a = 5;\nint b;");
        Restart();
        Do("type Code InputField: int c;");

        // With saved code present, closing the terms opens the Previous Code window.
        Do("click Terms of Service Window/Generic Page Close Button");
        Assert.False(Shown("Terms of Service Window"));
        Do("click Previous Code Window/Yes/Generic Page Close Button");
        // Yes restores the saved code without the trailing newline that a plain restart adds.
        Assert.Equal("int a = 5;\nint b;", Text("Code InputField"));
        Assert.False(Shown("Previous Code Window"));

        Do("click Terms of Service Page Open Button");
        Assert.True(Shown("Terms of Service Window"));
        // Reopening the terms offers the window again, and No keeps the typed code.
        Do("type Code InputField: int c;", "click Terms of Service Window/Generic Page Close Button", "click Previous Code Window/No/Generic Page Close Button");
        Assert.Equal("int c;", Text("Code InputField"));
        Assert.False(Shown("Previous Code Window"));
    }

    [Fact]
    public void CreditsOpenAndClose()
    {
        Start();

        Do("click Credits Button");
        Assert.True(Shown("Credits Window"));

        Do("click Credits Page Close Button");
        Assert.False(Shown("Credits Window"));
    }

    [Fact]
    public void GuideStepsThroughItsSlides()
    {
        Start();
        Do("click Show User Manual Guide Button");
        string Sprite() => Player.Find("Slide Image").GetComponent<Image>().sprite.name;

        Assert.Equal(("1/35", Constants.SlideDescription[0], "slide_1"), (Text("Slide Counter"), Text("Slide Description"), Sprite()));
        Do("click Next Slide Button");
        Assert.Equal(("2/35", Constants.SlideDescription[1], "slide_2"), (Text("Slide Counter"), Text("Slide Description"), Sprite()));
        // A second Previous on slide 1 stays there and marks the button unselectable.
        Do("click Previous Slide Button", "click Previous Slide Button");
        Assert.Equal("1/35", Text("Slide Counter"));
        Assert.True(Shown("Previous Slide Button/Unselectable Layer"));

        // Nine clicks reach slide 10, where an object is shown that slide 11 hides again.
        for (int slide = 2; slide <= 10; slide++)
        {
            Do("click Next Slide Button");
        }
        Assert.True(Shown("Tigershark"));
        Do("click Next Slide Button");
        Assert.False(Shown("Tigershark"));
        // These 25 clicks overshoot slide 35 by one, which checks that Next stops at the last
        // slide.
        for (int slide = 12; slide <= 36; slide++)
        {
            Do("click Next Slide Button");
        }
        Assert.Equal("35/35", Text("Slide Counter"));
        Assert.True(Shown("Next Slide Button/Unselectable Layer"));

        Do("click User Guide Window/Generic Page Close Button", "click Show User Manual Guide Button");
        Assert.Equal(("1/35", "slide_1"), (Text("Slide Counter"), Sprite()));
    }
}
