using TMPro;
using Utilities;
using UnityEngine;

/// <summary>
/// Calls the handler that initiates the process to load the sample code in the code sample area.
/// </summary>
public class SampleFileButtonHandler : MonoBehaviour, IButtonHandler
{
    private TMP_InputField fileTextInputField;

    private Methods Methods;

    /// <summary>
    /// The input field's text is both the shown name and the key into PresetFileLibrary.file. A key
    /// that is not in the dictionary throws KeyNotFoundException.
    /// </summary>
    public void Execute()
    {
        Methods.loadedFileName = fileTextInputField.text;
        Methods.loadedText = PresetFileLibrary.file[fileTextInputField.text];
        Methods.ShowConfirmationDialog();
    }
    private void Awake()
    {
        // Finds the object by the name "GUI", whereas the other handlers look it up by tag.
        Methods = GameObject.Find("GUI").GetComponent<Methods>();
        fileTextInputField = gameObject.GetComponent<TMP_InputField>();
    }
}
