/*
 * Handles a Go To Line request against the shared Methods state. Execute validates the typed line
 * through GoToLineErrorLineManager and then parses the input field. ExecuteUsingSpecificLine takes
 * a line number directly and skips that validation. Both methods mark this button active and stop
 * there while paused. During an unpaused, unstopped play they jump with GoToLineDuringPlay;
 * otherwise they use GoToLineWithoutPlay.
 */
using System;
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class GoToLineButtonHandler: MonoBehaviour, IButtonHandler
{
    private bool tempBool;
    private GoToLineErrorLineManager GoToLineErrorLineManager;
    private TMP_InputField goToLineInputField;
    private Methods Methods;
    private HighlightScrollSyncFixer HighlightScrollSyncFixer;

    public void Execute()
    {
        Methods.hasGoToLineBeenExecuted = true;

        Methods.SetNonPPSButtonActive(gameObject.name);

        if (Methods.isPauseButtonActive) {
            return;
        }

        Methods.PerformNotificationHighlightFix();

        // This is true only when the error field is empty after the alert and error checks, plus
        // the state-count check during play.
        tempBool = GoToLineErrorLineManager.NotifyNewGoToLineClick(); // NotifyNewGoToLineClick returns whether error line or not
        if (tempBool && goToLineInputField.text != "") {

            if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
            {
                Methods.GoToLineDuringPlay(Int32.Parse(goToLineInputField.text));
                Methods.SetIsFromNotificationHighlight(false);
            }
            
            else
            {
                // Outside play, the erroneous-line flag is cleared before the static jump.
                Methods.currentLineErroneous = false;
                Methods.GoToLineWithoutPlay(Int32.Parse(goToLineInputField.text));
            }
        }
    }

    public void ExecuteUsingSpecificLine(int line) {
        
        Methods.hasGoToLineBeenExecuted = true;

        Methods.SetNonPPSButtonActive(gameObject.name);

        if (Methods.isPauseButtonActive) {
            return;
        }

        Methods.PerformNotificationHighlightFix();

        // This is the same play-state split as Execute, but without parsing or validating the
        // line.
        if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            Methods.GoToLineDuringPlay(line);
            Methods.SetIsFromNotificationHighlight(false);
        }
        
        else
        {
            Methods.currentLineErroneous = false;
            Methods.GoToLineWithoutPlay(line);
        }
        
    }

    private void Start()
    {
        goToLineInputField = GameObject.FindWithTag("Go To Line InputField").GetComponent<TMP_InputField>();
        GoToLineErrorLineManager = GameObject.FindWithTag("Error Line InputField").GetComponent<GoToLineErrorLineManager>();
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        HighlightScrollSyncFixer = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<HighlightScrollSyncFixer>();
    }

    
}
