using System.Collections;
using SFB;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Implements text-based file society for for loading presets to the preset display box easier. This is deprecated.
/// </summary>
[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileText : MonoBehaviour, IPointerDownHandler
{
    public Text output;

    public void OnPointerDown(PointerEventData eventData) { }

    // Use this for initialization
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Only one "txt" file can be picked. The path becomes a file URI for WWW, and cancelling
    /// returns an empty array.
    /// </summary>
    void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel("Title", "", "txt", false);
        if (paths.Length > 0)
        {
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }


    }

    /// <summary>
    /// The yield waits until loading finishes before the text is assigned.
    /// </summary>
    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        yield return loader;
        output.text = loader.text;
    }
}
