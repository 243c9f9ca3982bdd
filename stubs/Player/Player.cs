// Stand-in for the Unity player's input and screen: typed commands act on the scene as a user's
// pointer and keyboard would, and `show` prints what a person would see.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Player
{
    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    private static extern bool IsIconic(IntPtr window);

    /// <summary>
    /// An active object by name, by a path "Parent/Child" of names, or else by tag.
    /// </summary>
    public static GameObject Find(string name)
    {
        string[] path = name.Split('/');
        foreach (GameObject g in PlayerLoop.ActiveObjects())
        {
            Transform t = g.transform;
            int i = path.Length - 1;
            while (i >= 0 && t != null && t.name == path[i])
            {
                t = t.parent;
                i--;
            }
            if (i < 0)
            {
                return g;
            }
        }
        return GameObject.FindGameObjectWithTag(name);
    }

    public static void Frames(float seconds)
    {
        for (int n = (int)Math.Round(seconds / Time.FrameLength); n > 0 && !Application.quitting; n--)
        {
            PlayerLoop.Frame();
        }
    }

    private static void Send<T>(GameObject target, Action<T> call)
    {
        foreach (T handler in target.GetComponents<T>())
        {
            try
            {
                call(handler);
            }
            catch (Exception e)
            {
                PlayerLoop.LogException(e, handler as UnityEngine.Object, typeof(T).Name);
            }
        }
    }

    /// <summary>
    /// Hands input to the scripts as the engine's event system does: an exception a script throws
    /// is logged with the script and its method, and the program goes on.
    /// </summary>
    private static void Hand(Action input)
    {
        try
        {
            input();
        }
        catch (Exception e) when (new StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m => typeof(MonoBehaviour).IsAssignableFrom(m?.DeclaringType)) is MethodBase method)
        {
            Component script = PlayerLoop.ActiveObjects().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType() == method.DeclaringType);
            PlayerLoop.LogException(e, script, method.Name);
        }
    }

    private static void Pointer(GameObject target, bool enter, bool down, bool up, bool click, bool exit)
    {
        // Unity's PointerEventData constructor takes an EventSystem. Here the data is made without
        // one, and no field such as the pointer position is set before the handlers get it.
        var data = new PointerEventData();
        if (enter) Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
        if (down) Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        if (up) Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
        if (click) Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
        if (exit) Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
    }

    /// <summary>
    /// Runs one command line; what it prints goes to output. Returns false once the program quits.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.TrimStart().Split(' ', 2);
        string command = words[0], argument = words.Length > 1 ? words[1] : "";
        int colon = argument.EndsWith(":") ? argument.Length - 1 : argument.IndexOf(": ", StringComparison.Ordinal);
        string name = colon < 0 ? argument.TrimEnd() : argument.Substring(0, colon);
        string text = colon < 0 ? "" : argument.Substring(Math.Min(colon + 2, argument.Length)).Replace("\\n", "\n");
        GameObject target = null;
        if (command is "click" or "hover" or "leave" or "type" or "caret" or "select" or "deselect")
        {
            target = Find(name);
            if (target == null)
            {
                output.WriteLine($"no active object '{name}'");
                return true;
            }
        }
        switch (command)
        {
            case "":
                break;
            case "click":
                Pointer(target, true, true, true, true, true);
                PlayerLoop.Frame();
                break;
            case "hold":
                int space = argument.LastIndexOf(' ');
                target = Find(argument.Substring(0, Math.Max(space, 0)));
                if (target == null)
                {
                    output.WriteLine($"no active object '{argument}'");
                    break;
                }
                Pointer(target, true, true, false, false, false);
                Frames(float.Parse(argument.Substring(space + 1), CultureInfo.InvariantCulture));
                Pointer(target, false, false, true, false, true);
                break;
            case "hover":
                Pointer(target, true, false, false, false, false);
                break;
            case "leave":
                Pointer(target, false, false, false, false, true);
                break;
            case "type":
                TMP_InputField field = target.GetComponent<TMP_InputField>();
                if (field != null && field.interactable && !field.readOnly)
                {
                    if (field.contentType == TMP_InputField.ContentType.IntegerNumber)
                    {
                        // An integer field takes digits and a leading '-' only.
                        text = text.Aggregate("", (kept, c) => c is >= '0' and <= '9' || c == '-' && kept == "" ? kept + c : kept);
                    }
                    Hand(() =>
                    {
                        field.text = text;
                        field.caretPosition = text.Length;
                    });
                }
                PlayerLoop.Frame();
                break;
            case "caret":
                Hand(() => target.GetComponent<TMP_InputField>().caretPosition = int.Parse(text));
                break;
            case "select":
            case "deselect":
                TMP_InputField focused = target.GetComponent<TMP_InputField>();
                // Only the listeners of onSelect or onDeselect run. Unlike a real selection of a
                // TMP_InputField, the call itself does not focus or unfocus the field.
                Hand(() => (command == "select" ? focused.onSelect : focused.onDeselect).Invoke(focused.text));
                break;
            case "key":
                // Unity's Input class has no Press method; it only offers reads such as GetKey and
                // GetKeyDown.
                Input.Press(Enum.Parse<KeyCode>(argument));
                PlayerLoop.Frame();
                break;
            case "wait":
                Frames(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "show":
                output.Write(Show(argument));
                break;
            case "quit":
                Application.Quit();
                PlayerLoop.Frame();
                break;
            default:
                output.WriteLine($"unknown command '{command}'");
                break;
        }
        // In Unity, Application.quitting is an event to subscribe to, not a flag that can be read
        // as it is here.
        return !Application.quitting;
    }

    /// <summary>
    /// The cursor and window, then the active objects under NAME (or all) with what they show.
    /// </summary>
    public static string Show(string name = "")
    {
        var s = new StringBuilder();
        // Unity's Cursor offers SetCursor but has no property to read the current cursor back, as
        // this stub's Cursor.current does.
        s.AppendLine($"cursor: {Cursor.current?.name ?? "default"}");
        s.AppendLine($"window: {Screen.width}x{Screen.height} {Screen.fullScreenMode}{(IsIconic(GetActiveWindow()) ? ", minimized" : "")}");
        // Unity's Application.OpenURL hands the link to the system and keeps no record of it. This
        // stub's Application keeps the opened URLs in a list.
        if (Application.openedURLs.Count > 0)
        {
            s.AppendLine($"opened URL: {Application.openedURLs.Last()}");
        }
        GameObject root = name == "" ? null : Find(name);
        if (name != "" && root == null)
        {
            s.AppendLine($"no active object '{name}'");
            return s.ToString();
        }
        foreach (GameObject g in root == null ? PlayerLoop.Roots.Where(r => r.activeSelf).ToList() : new() { root })
        {
            Describe(g, 0, s);
        }
        return s.ToString();
    }

    private static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";

    private static void Describe(GameObject g, int depth, StringBuilder s)
    {
        s.Append(new string(' ', depth * 2)).Append(g.name);
        if (g.tag != "Untagged" && g.tag != g.name)
        {
            s.Append($" [{g.tag}]");
        }
        if (g.transform.localPosition != Vector3.zero)
        {
            s.Append($" at {(Vector2)g.transform.position}");
        }
        foreach (Component c in g.GetComponents<Component>())
        {
            switch (c)
            {
                case TMP_InputField f:
                    s.Append($" text={Quote(f.text)}");
                    if (f.textComponent != null && f.textComponent.rectTransform.anchoredPosition.y != 0)
                    {
                        s.Append($" scrolled={f.textComponent.rectTransform.anchoredPosition.y.ToString(CultureInfo.InvariantCulture)}");
                    }
                    break;
                case TMP_Text t when t.transform.parent?.parent?.GetComponent<TMP_InputField>() == null:
                    s.Append($" text={Quote(t.text)}");
                    break;
                case Text t:
                    s.Append($" text={Quote(t.text)}");
                    break;
                case Scrollbar b:
                    s.Append($" value={b.value.ToString(CultureInfo.InvariantCulture)}");
                    break;
                case RawImage r when r.texture is Texture2D texture:
                    s.Append($" texture={texture.width}x{texture.height}");
                    break;
                case UILineRenderer l when l.Points.Length > 1:
                    s.Append($" arrow=[{string.Join(" ", l.Points)}] {l.color}");
                    break;
                case Image i when i.sprite != null || i.color != Color.white:
                    s.Append($" image={string.Join(" ", new[] { i.sprite?.name, i.color != Color.white ? i.color.ToString() : null }.Where(p => p != null))}");
                    break;
            }
        }
        s.AppendLine();
        foreach (Transform child in g.transform)
        {
            if (child.gameObject.activeSelf && child != g.GetComponent<TMP_InputField>()?.textViewport)
            {
                Describe(child.gameObject, depth + 1, s);
            }
        }
    }

    public static int Main()
    {
        MainScene.Build();
        PlayerLoop.Frame();
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (!Execute(line, Console.Out))
            {
                return 0;
            }
        }
        Execute("quit", Console.Out);
        return 0;
    }
}
