/*
 * Drives the loading and saving of code files through the scene's clicks, waits and queued dialog
 * answers, writing real files into the test folder. Each test starts with the terms window closed
 * and "int z;" typed, so a load that goes through can be told apart from one that is refused or
 * cancelled. Preset samples, custom files with good, non-text and long-name content, saving to
 * good, cancelled and missing paths, and the image and text viewers are each checked by the text
 * and windows they leave shown.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

public class FileTests : Scene
{
    /// <summary>
    /// The typed "int z;" is the code that a cancelled or refused load must leave in place.
    /// </summary>
    public FileTests()
    {
        Start();
        Do("click Terms of Service Window/Generic Page Close Button", "type Code InputField: int z;");
    }

    /// <summary>
    /// Writes the bytes under the test folder and returns the full path, which is what a file
    /// dialog answer expects.
    /// </summary>
    private string File(string name, byte[] content)
    {
        string path = Path.Combine(folder, name);
        System.IO.File.WriteAllBytes(path, content);
        return path;
    }

    /// <summary>
    /// ASCII encoding turns any character above 127 into '?', so content that needs other bytes
    /// goes through the byte overload.
    /// </summary>
    private string File(string name, string content) => File(name, System.Text.Encoding.ASCII.GetBytes(content));

    [Fact]
    public void SampleCodeIsLoadedAfterConfirmationAndPlays()
    {
        Do("click Load Preset File Button");
        // The preset keys must match the six labels "File 1" to "File 6" in order, so a seventh
        // preset or a renamed button fails here.
        Assert.Equal(PresetFileLibrary.file.Keys, Enumerable.Range(1, 6).Select(n => Text($"File {n}")));
        Do("click Sample Codes Page Close Button");
        Assert.False(Shown("Sample Codes Window"));

        // Answering No closes the dialog and keeps the code typed in the constructor.
        Do("click Load Preset File Button", "click File 1", "click Load Confirmation Dialog/No/Generic Page Close Button");
        Assert.Equal("int z;", Text("Code InputField"));
        Assert.False(Shown("Load Confirmation Dialog"));

        Do("wait 1", "click File 1", "click Load Confirmation Dialog/Yes/Generic Page Close Button");

        Assert.Equal(PresetFileLibrary.file["simple_cc.cpf"], Text("Code InputField"));
        // The line-number field lists 1 through 25, one per line of the loaded sample.
        Assert.Equal(string.Join("\n", Enumerable.Range(1, 25)), Text("Newline InputField"));
        Assert.False(Shown("Sample Codes Window"));
        Assert.Equal("Successfully loaded the file named 'simple_cc.cpf'! Previous codes and animations have been reset.", Text("Load Success Window/Text/Text (Main)"));

        Do("click Load Page OK Close Button", "click Play Button", "wait 400");

        Assert.False(Shown("Load Success Window"));
        Assert.Equal("SYS: EOL reached with no issues.", Plain("Notification InputField"));
        // After 400 seconds the whole sample has played and level-0 variable 'a' ends at 40.
        Assert.Equal("40", Node<Properties>("LayerLevel0", "a").value);
    }

    [Fact]
    public void CustomFileIsLoadedCheckedOrCancelled()
    {
        const string Load = "click Load Custom File Button|click Load Confirmation Dialog/Yes/Generic Page Close Button|wait 1";

        // Each load below takes the next answer: good.cpf loads, bad.cpf holds a byte that is not
        // printable text, long.cpf has a 16-letter name, and the empty answer acts as a cancelled
        // dialog.
        Answer(File("good.cpf", "int a = 9;\nint *q = &a;"), File("bad.cpf", new byte[] { 105, 110, 116, 1, 59 }), File("long.cpf", "int a;\nint abcdefghijklmnop;"), "");
        Do(Load.Split('|'));
        Assert.Equal("int a = 9;\nint *q = &a;", Text("Code InputField"));
        Assert.Equal("Successfully loaded the file named 'good.cpf'! Previous codes and animations have been reset.", Text("Load Success Window/Text/Text (Main)"));

        Do("click Load Page OK Close Button");
        Do(Load.Split('|'));
        // The non-text file is refused before anything is replaced, so the good file's code stays.
        Assert.True(Shown("ASCII Error Dialog"));
        Assert.Equal("int a = 9;\nint *q = &a;", Text("Code InputField"));

        Do("click ASCII Error Dialog/Generic Page Close Button");
        Do(Load.Split('|'));
        // The long name only warns; answering Yes still loads the file.
        Assert.True(Shown("Character Warning Dialog"));
        Do("click Character Warning Dialog/Yes/Generic Page Close Button");
        Assert.Equal("int a;\nint abcdefghijklmnop;", Text("Code InputField"));

        Do("click Load Page OK Close Button");
        Do(Load.Split('|'));
        // With the empty answer the code from long.cpf stays and no confirmation dialog is left
        // open.
        Assert.Equal("int a;\nint abcdefghijklmnop;", Text("Code InputField"));
        Assert.False(Shown("Load Confirmation Dialog"));
    }

    [Fact]
    public void CodeIsSavedOrTheCancelOrErrorShown()
    {
        // Three answers for three saves: a name with no extension, a cancel, and a path inside a
        // folder that does not exist.
        Answer(Path.Combine(folder, "mycode"), "", Path.Combine(folder, "missing", "mycode"));

        Do("click Save to File Button");
        // The .cpf extension is added to the chosen name.
        Assert.Equal("int z;", System.IO.File.ReadAllText(Path.Combine(folder, "mycode.cpf")));
        Assert.Equal("Successfully saved the current code to a file named 'mycode.cpf'!", Text("Successful Import Dialog Image/Text/Text (Main)"));

        Do("wait 1", "click Save to File Button");
        Assert.True(Shown("Cancelled Import Dialog Image"));

        Do("wait 1", "click Save to File Button");
        // The save error is shown with the system's message, so only its start is compared.
        Assert.StartsWith("Error saving file due to error: 'Could not find a part of", Text("Error Import Dialog Image/Text/Text (Main)"));
    }

    [Fact]
    public void OlderOpenFileButtonsShowTheFile()
    {
        // Only the header is given, because the stub WWW reads width and height as big-endian
        // integers at offsets 16 and 20.
        byte[] png = { 0x89, 0x50, 0x4e, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 7, 0, 0, 0, 5, 8, 2, 0, 0, 0 };
        Answer(File("image.png", png), File("text.txt", "hello text"));

        Do("click Open Image Button", "click Open Text Button", "wait 0.1");

        Texture2D texture = (Texture2D)Player.Find("Preset Image Output").GetComponent<RawImage>().texture;
        Assert.Equal((7, 5), (texture.width, texture.height));
        Assert.Equal("hello text", Player.Find("Preset Text Output").GetComponent<Text>().text);
    }
}
