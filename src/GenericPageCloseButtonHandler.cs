/*
 * Runs the actions its flags select when its button is pressed, then hides its window and sets
 * whether the app stays paused. The isFromLoadFile flag on the shared Methods component picks the
 * branch. When it is set, a yes button opens the file selector; otherwise a yes button may load
 * Methods.loadedText into the code area and hide the sample codes window. Disabling this object
 * clears isFromLoadFile once Methods has been found.
 */
using UnityEngine;
using Utilities;
using static Utilities.Constants;

/// <summary>
/// Securely closes the currently opened window based on the yes/no attributes of the button configured by the developer.
/// The window is hidden from the user's view.
/// </summary>
public class GenericPageCloseButtonHandler : MonoBehaviour, IButtonHandler
{
    public GameObject windowPageObject;
    public bool shouldLoadTextUponClick;
    public bool shouldHideSampleCodesWindow;
    public bool isNo;
    public bool isYes;
    public bool isYesFromLoadCustomFile;
    public bool shouldLoadPreviousCode;
    public GameObject nextWindow;
    public bool shouldLoadNextWindow;

    private Methods Methods;


    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
    private void OnDisable()
    {
        // If Start has not run yet, Methods is looked up here and the flag is left as it is.
        if (Methods == null)
        {
            Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        }
        else
        {
            Methods.isFromLoadFile = false;

        }
    }


    public void Execute()
    {
        if (Methods.isFromLoadFile)
        {
            if (isYes)
            {
                OpenFileSelector();
            }
        }
        else
        {
            if (isYes)
            {
                if (shouldLoadTextUponClick) LoadText();
                if (shouldHideSampleCodesWindow) GameObject.FindGameObjectWithTag("Sample Codes Window")?.SetActive(false);
            }
        }


        if (isYesFromLoadCustomFile)
        {
            LoadCachedLoadedText();
        }

        if (shouldLoadPreviousCode)
        {
            LoadPreviousCode();
        }

        // Runs after any text load so line numbers and highlight scrolling match the new code area
        // text.
        Methods.FixLineNumbers();
        Methods.FixHighlightScrollSync();

        windowPageObject.SetActive(false);

        if (shouldLoadNextWindow)
        {
            // if there exists a saved previous code, then show the "previous code" loading window

            string previousCode = UserPreferences.GetValue("previousCode")?.ToString() ?? "";
            // The next window opens only when a non-blank previous code is stored, but the pause
            // stays on in either case.
            if (previousCode.Trim() != "")
            {
                nextWindow?.SetActive(true);
            }
            Methods.shouldStillPause = true;
        }
        else
        {
            Methods.shouldStillPause = false;
        }
        Methods.RefreshPauseButtonDarkenerImage();

    }

    /// <summary>
    /// Copies the cached text into loadedText first, because LoadText reads loadedText.
    /// </summary>
    private void LoadCachedLoadedText()
    {
        Methods.loadedText = Methods.cachedLoadText;
        LoadText();
    }
    private void LoadText()
    {
        Methods.ResetCodeArea();
        Methods.ResetNodes();
        Methods.codesAreaTMPInputField.text = Methods.loadedText;
        Methods.ResetGoToLineInputText();
        Methods.ResetActivePPSButtons();

        // The code area and nodes are reset before the new text goes in, and the text is executed
        // from the field only after it is set.
        Methods.ExecuteString(Methods.codesAreaTMPInputField.text);
        Methods.ShowFileLoadDialog();
    }

    private void OpenFileSelector()
    {
        Methods.EffectivelyExecuteLoadButton();
    }

    private void LoadPreviousCode()
    {
        // A stored value that parses as a bool or number comes back typed and is turned into text
        // here; an absent key gives null and leaves the code area unchanged.
        string previousCode = UserPreferences.GetValue("previousCode")?.ToString();

        if (previousCode != null)
        {
            Methods.codesAreaTMPInputField.text = previousCode;
        }
        else
        {
            Debug.Log("No previous code found in user preferences.");
        }
    }
}
