/*
 * Steps forward one line. It marks this button active, then does nothing more while paused.
 * Otherwise it records "Next Button" as the executed button before moving.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class NextButtonHandler: MonoBehaviour, IButtonHandler
{

    private Methods Methods;

    public void Execute()
    {
        // This is marked before the pause check, so a paused click still registers as pressed.
        Methods.SetNonPPSButtonActive(gameObject.name);

        if (Methods.isPauseButtonActive) {
            return;
        }

        Methods.PerformNotificationHighlightFix();

        // During an unpaused, unstopped play, the step goes through SetNextAnimation.
        if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            Methods.SetExecutedButton("Next Button");
            Methods.SetNextAnimation();
            Methods.SetNonPPSButtonActive(gameObject.name);
        }
        else if (Methods.isPlayButtonActive && Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            Methods.SetExecutedButton("Next Button");
            Methods.SetNextAnimation();
            Methods.SetNonPPSButtonActive(gameObject.name);
        }
        else
        {
            // Outside play, the erroneous-line flag is cleared and the next line is highlighted
            // directly.
            Methods.currentLineErroneous = false;
            Methods.SetExecutedButton("Next Button");
            Methods.HighlightNext();
            Methods.SetNonPPSButtonActive(gameObject.name);
        }
    }

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    private void Update()
    {
    }
}
