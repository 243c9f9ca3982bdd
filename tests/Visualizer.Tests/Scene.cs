using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the main scene built by the player, with its own data folder (so its own
/// user_preferences.json and Player.log), and drives it with the player's commands.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "visualizer-tests", Guid.NewGuid().ToString("N"));

    protected Scene()
    {
        Directory.CreateDirectory(folder);
        Application.dataPath = Path.Combine(folder, "Visualizer_Data");
    }

    protected void Start()
    {
        MainScene.Build();
        PlayerLoop.Frame();
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            var said = new StringWriter();
            Player.Execute(line, said);
            Assert.DoesNotMatch("^(no active object|unknown command)", said.ToString());
        }
    }

    /// <summary>
    /// Answers the file dialogs that the next commands open.
    /// </summary>
    protected static void Answer(params string[] paths) => Console.SetIn(new StringReader(string.Join("\n", paths) + "\n"));

    protected static string Text(string name) => Player.Find(name).GetComponent<TMP_InputField>().text;

    /// <summary>
    /// The text without its rich-text tags, as it reads on screen.
    /// </summary>
    protected static string Plain(string name) => Regex.Replace(Text(name), "<[^>]+>", "");

    protected static bool Shown(string name) => Player.Find(name) != null;

    protected static Utilities.Methods Methods => GameObject.Find("GUI").GetComponent<Utilities.Methods>();

    /// <summary>
    /// The names of the nodes under a level parent, found by its tag.
    /// </summary>
    protected static string[] Nodes(string tag) => GameObject.FindWithTag(tag).transform.Cast<Transform>().Select(t => t.name).ToArray();

    protected static T Node<T>(string tag, string name) => GameObject.FindWithTag(tag).transform.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Directory.Delete(folder, true);
        Assert.Empty(PlayerLoop.exceptions);
    }
}
