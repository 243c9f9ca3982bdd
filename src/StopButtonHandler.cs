using System.Collections;
using System.Collections.Generic;
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

/// <summary>
/// Stop resets the play state; when play is not running, its button is covered instead.
/// </summary>
public class StopButtonHandler: MonoBehaviour, IButtonHandler
{
    public GameObject unselectableButtonLayer;
    private Methods Methods; 
    
    public void Execute()
    {     
        if (Methods.isPlayButtonActive)
        {
            Methods.SetActivePPSButton(gameObject.name);
            // Clears highlight layers and the erroneous-line flag before the reset coroutine
            // starts, so the coroutine works on a cleared state.
            Methods.ResetHighlightLevelLayers();
            Methods.currentLineErroneous = false;
            Methods.PerformNotificationHighlightFix();
            StartCoroutine(ResetCompletelyUntilPlayDone());
            Debug.LogWarning("StopButtonHandler.Execute()");

            // Reset highlight black border
            if (Methods.isHighlightedErroneousLineRendered) {
                Methods.CharacterlyHighlightLine(Methods.previouslyHighlightedErroneousLine, Methods.CodeAreaInputField.text, Constants.CodeTextNormalHighlightColorLighter);
                Methods.isHighlightedErroneousLineRendered = false;
            }
        }
        else
        {
            unselectableButtonLayer.SetActive(true);
        }
        // Just for double checking if ever this notify variable is changed between active and stop default
        Methods.ResetHSHighlights();
    }

    // Used for clicking the play button when the code is erroneous
    // A more direct approach that changes the state of the play
    public void ForceExecute(bool shouldChangeNotification=true) {
        Methods.SetActivePPSButton(gameObject.name);
        Methods.ResetHighlightLevelLayers();
        Methods.currentLineErroneous = false;
        Methods.PerformNotificationHighlightFix();
        StartCoroutine(ResetCompletelyUntilPlayDone(shouldChangeNotification));
        Debug.LogWarning("StopButtonHandler.Execute()");

        // Reset highlight black border
        if (Methods.isHighlightedErroneousLineRendered) {
            Methods.CharacterlyHighlightLine(Methods.previouslyHighlightedErroneousLine, Methods.CodeAreaInputField.text, Constants.CodeTextNormalHighlightColorLighter);
            Methods.isHighlightedErroneousLineRendered = false;
        }
        // Just for double checking if ever this notify variable is changed between active and stop default
        Methods.ResetHSHighlights();
    }

    // Used for resetting the state of the play when the stop button was clicked
    private IEnumerator ResetCompletelyUntilPlayDone(bool changeNotification = true) {
        if (changeNotification) {
            Methods.ChangeNotificationFieldText("SYS: Stopped animation process.");
        }
        if (Methods.loadedNewFile) {
            Methods.ResetNodes();
        }
        Methods.isPausedHighlighting = false;
        Methods.isPlayFinished = false;
        Methods.loadedNewFile = false;
        Methods.HidePlayErrorDialog();
        Methods.ResetWarningLineHighlight();
        Methods.currentLineErroneous = false;
        Methods.RemoveOneNewLineCharacterFromCodesArea();
        Methods.ResetHSHighlights();
        Methods.EndPlayErrorWarningDialog();
        yield return null;
    }

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    private void Update()
    {
        if (!Methods.isPlayButtonActive)
        {
            unselectableButtonLayer.SetActive(true);
        }
        else
        {
            unselectableButtonLayer.SetActive(false);
        }
    }
}
