// Stand-in for Unity's runtime services: the simulated clock, logging, application, screen, cursor,
// keyboard, assets, file loading and JSON, recording what a window system would show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum CursorMode { Auto, ForceSoftware }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public enum KeyCode { Return, KeypadEnter }

    /// <summary>
    /// A simulated clock at 60 frames a second, so play does not depend on the machine.
    /// </summary>
    public static class Time
    {
        public const float FrameLength = 1f / 60f;

        public static int frameCount { get; internal set; }
        public static float time => frameCount * FrameLength;
        public static float deltaTime => FrameLength;
        public static float realtimeSinceStartup => time;
    }

    /// <summary>
    /// Writes to Player.log beside the data folder, not to the screen.
    /// </summary>
    public static class Debug
    {
        private static string logDataPath;
        private static StreamWriter writer;

        private static void Write(string level, object message)
        {
            // The file is opened again only when the data folder changes, not for every line.
            if (Application.dataPath != logDataPath)
            {
                logDataPath = Application.dataPath;
                writer?.Dispose();
                writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(logDataPath)), "Player.log"), append: true) { AutoFlush = true };
            }
            writer.WriteLine($"[{Time.frameCount}] {level}{message}");
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    public static class Application
    {
        private static string data;

        public static string dataPath
        {
            get => data ?? Path.Combine(Directory.GetCurrentDirectory(), "Visualizer_Data");
            set => data = value;
        }

        public static bool quitting { get; internal set; }
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Sends OnApplicationQuit at the end of the frame; the player then exits.
        /// </summary>
        public static void Quit() => quitting = true;

        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    /// <summary>
    /// A 1920x1080 monitor whose window starts at that size.
    /// </summary>
    public static class Screen
    {
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; private set; } = FullScreenMode.Windowed;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    /// <summary>
    /// Keys pressed by the player stay down for one frame.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void Press(KeyCode key) => down.Add(key);
        internal static void Reset() => down.Clear();

        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object { }

    /// <summary>
    /// Assets that Resources.Load finds, registered by the player; prefabs stay out of the scene.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static GameObject prefabs;

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                if (prefabs == null || !PlayerLoop.roots.Contains(prefabs))
                {
                    prefabs = new GameObject("Prefabs");
                    prefabs.SetActive(false);
                }
                prefab.transform.SetParent(prefabs.transform, false);
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    /// <summary>
    /// Loads a file:// URL at once: its text, and a PNG's size for the texture.
    /// </summary>
    public class WWW
    {
        private readonly byte[] bytes;

        public WWW(string url)
        {
            bytes = File.ReadAllBytes(new Uri(url).LocalPath);
        }

        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public Texture2D texture => new Texture2D(BigEndian(16), BigEndian(20));

        private int BigEndian(int offset) => bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
    }

    public static class JsonUtility
    {
        // Public fields only, as Unity serializes them.
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList().ForEach(p => info.Properties.Remove(p)) }
            }
        };
        private static readonly JsonSerializerOptions indented = new JsonSerializerOptions(options) { WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? indented : options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
