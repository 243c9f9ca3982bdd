/*
 * Loads a chosen file into the code area in two steps. Execute sets the cursor, sets
 * Methods.isFromLoadFile and shows a confirmation dialog. EffectivelyExecuteLoadButton then reads
 * the file through Methods.SelectFileAndGetText and branches on the returned string. Paths that do
 * not return early renumber the lines, reset the linear highlight and start a coroutine that
 * resets nodes until play begins.
 */
using System.Collections;
using System.Collections.Generic;
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class LoadCustomFileButtonHandler: MonoBehaviour, IButtonHandler
{
    private GameObject successDialog;
    private GameObject errorDialog;
    private GameObject cancelDialog;
    public GameObject asciiErrorDialog;
    public GameObject characterWarningDialog;
    private CursorMode cursorMode = CursorMode.Auto;
    private TMP_InputField codeInputField;
    /// <summary>
    /// A return value equal to this string takes the cancel branch in EffectivelyExecuteLoadButton.
    /// </summary>
    private static string cancelledOperationIdentifier = "4sP7l9aK2hW8bX0nY3gR6vI1qU5fC2mT9jH4eD7oL8pZ5yN2xG1"; // arbitrarily generated; yeah that's the craziness of it xD

    private LineNumberTextManager NewlineManagerScript;
    private Methods Methods;

    public void Execute()
    {
        // Changes cursor while loading file
        Cursor.SetCursor(Constants.NormalCursorTexture, Constants.NormalCursorHotSpot, cursorMode);

        Methods.isFromLoadFile = true;

        Methods.ShowConfirmationDialog();
    }


    public void EffectivelyExecuteLoadButton() {
        Methods.SetNonPPSButtonActive(gameObject.name);

        Cursor.SetCursor(Constants.NormalCursorTexture, Constants.NormalCursorHotSpot, cursorMode);
        string returnedValue = Methods.SelectFileAndGetText();

        // Both warning returns stop here, leaving the code area, line numbers and nodes untouched.
        if (returnedValue == Constants.InvalidFile) {
            asciiErrorDialog?.SetActive(true);
            return;
        }
        else if (returnedValue == Constants.WarningFileCharacterLimit) {
            characterWarningDialog?.SetActive(true);
            return;
        }
        else if (returnedValue == cancelledOperationIdentifier) {
            // Cancel falls through to the line-number fix and the node-reset coroutine below.
            if (Constants.ShowObsoleteDialog) {
                cancelDialog.SetActive(true);
            }
        }
        else {
            // Old code and nodes are cleared before the new text is assigned, and the text is in
            // place before ExecuteString runs on it.
            Methods.loadedNewFile = true;
            Methods.ResetCodeArea();
           
            Methods.ResetNodes();
           
            codeInputField.text = returnedValue;
           
            Methods.ResetGoToLineInputText();
            
            Methods.ResetActivePPSButtons();
            
            Methods.ExecuteString(returnedValue);
            
            Methods.ShowFileLoadDialog();
        }

        // The line-number manager is found lazily on first use through the "Newline InputField"
        // tag.
        if (NewlineManagerScript == null) {
            NewlineManagerScript = GameObject.FindWithTag("Newline InputField").GetComponent<LineNumberTextManager>();
        }

        NewlineManagerScript.FixLineNumbers();

        Methods.ResetLinearlyHighlightLine();

        StartCoroutine(ResetNodesUntilPlayFinish());
    
    }

    private IEnumerator ResetNodesUntilPlayFinish() {
        // Calls ResetNodes every frame until play starts, then ends. Deactivating this object also
        // stops the loop.
        while (Methods.isPlayButtonActive != true) {
            Methods.ResetNodes();
            yield return null;
        }
    }
    
    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        codeInputField = GameObject.FindWithTag("Code InputField").GetComponent<TMP_InputField>();
        successDialog = transform.Find("Success Dialog").gameObject;
        errorDialog = transform.Find("Error Dialog").gameObject;
        cancelDialog = transform.Find("Cancel Dialog").gameObject;
    }
}
