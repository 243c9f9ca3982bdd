using System.Collections;
using SFB;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Implements image-based file society for for loading presets to the preset display box easier. This is deprecated.
/// </summary>
[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileImage : MonoBehaviour, IPointerDownHandler
{
    public RawImage output;

    public void OnPointerDown(PointerEventData eventData) { }

    // Use this for initialization
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Only one .png file can be picked. The path becomes a file URI so WWW can load it, and
    /// cancelling returns an empty array.
    /// </summary>
    void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel("Title", "", ".png", false);
        if (paths.Length > 0)
        {
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }


    }

    /// <summary>
    /// The yield waits until loading finishes before the texture is read.
    /// </summary>
    private IEnumerator OutputRoutine(string url)
    {
        var loader = new WWW(url);
        yield return loader;
        output.texture = loader.texture;
    }
}
