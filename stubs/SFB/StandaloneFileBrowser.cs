// Stand-in for the standalone file browser plug-in: the native dialogs are replaced by a prompt on
// the console (ConsoleFileBrowser), written from the callers in src/.
using System;
using System.IO;
using System.Linq;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public class StandaloneFileBrowser
    {
        private static readonly IStandaloneFileBrowser platformWrapper = new ConsoleFileBrowser();

        /// <summary>
        /// A single extension such as "txt" or ".png" becomes one filter; "" means any file.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
        {
            var extensions = string.IsNullOrEmpty(extension) ? null : new[] { new ExtensionFilter("", extension.TrimStart('.')) };
            return OpenFilePanel(title, directory, extensions, multiselect);
        }

        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            return platformWrapper.OpenFilePanel(title, directory, extensions, multiselect);
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
        {
            return platformWrapper.SaveFilePanel(title, directory, defaultName, extensions);
        }
    }

    /// <summary>
    /// Prints the dialog's title and filters, then reads the chosen path from the next input line,
    /// relative to the current folder; an empty line cancels (an empty array, or "" for a save).
    /// </summary>
    public class ConsoleFileBrowser : IStandaloneFileBrowser
    {
        private static string Ask(string kind, string title, ExtensionFilter[] extensions)
        {
            string filters = extensions == null ? "any file" : string.Join("; ", extensions.Select(f => $"{f.Name} (*.{string.Join(", *.", f.Extensions)})"));
            Console.WriteLine($"[{kind} dialog] {title} - {filters} - path (empty cancels):");
            string path = Console.In.ReadLine()?.Trim() ?? "";
            // A native dialog always answers with a full path.
            return path == "" ? "" : Path.GetFullPath(path);
        }

        public string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            string path = Ask("open", title, extensions);
            return path == "" ? new string[0] : new[] { path };
        }

        public string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            string path = Ask("folder", title, null);
            return path == "" ? new string[0] : new[] { path };
        }

        public string SaveFilePanel(string title, string directory, string defaultName, ExtensionFilter[] extensions)
        {
            return Ask("save", title, extensions);
        }

        public void OpenFilePanelAsync(string title, string directory, ExtensionFilter[] extensions, bool multiselect, Action<string[]> cb)
        {
            cb(OpenFilePanel(title, directory, extensions, multiselect));
        }

        public void OpenFolderPanelAsync(string title, string directory, bool multiselect, Action<string[]> cb)
        {
            cb(OpenFolderPanel(title, directory, multiselect));
        }

        public void SaveFilePanelAsync(string title, string directory, string defaultName, ExtensionFilter[] extensions, Action<string> cb)
        {
            cb(SaveFilePanel(title, directory, defaultName, extensions));
        }
    }
}
