/*
 * Drives a button's highlight overlay from the shared Methods state. Start finds the GUI-tagged
 * Methods component and the child "Button Darkener" image. On each frame Update asks
 * IsButtonActive. When the button is flagged, Update clears the flag through
 * SetNonPPSButtonInactive and calls ResetImageAlphaValue on the overlay. Otherwise it calls
 * DecrementImageAlphaValue with Constants.ButtonFadingRate, so a press shows as one reset followed
 * by a gradual fade.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class ButtonHighlightFader : MonoBehaviour
{   
    Methods Methods;
    Image HighlightLayer;

    // Start is called before the first frame update
    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        HighlightLayer = transform.Find("Button Darkener").GetComponent<Image>();
    }

    // Boolean function that returns whether the button is activated or not
    private bool IsButtonActive() {
        
        // Arrow buttons share a single name slot in Methods, so only the arrow whose name equals
        // activeArrowButton counts as active.
        if (Constants.ArrowButtonNames.Contains(gameObject.name)) {
            
            return Methods.activeArrowButton == gameObject.name;
        }

        else {
            switch (transform.name) {
                case "Load Custom File Button":
                    return Methods.isLCFAButtonctive;
                case "Load Preset File Button":
                    return Methods.isLPFButtonActive;
                case "Save to File Button":
                    return Methods.isSTFButtonActive;
                case "Credits Button":
                    return Methods.isCButtonActive;
                case "Stop Button":
                    return Methods.isStopButtonHighlighted;
                // Close buttons always report inactive, so their overlay only ever takes the
                // decrement branch.
                case "Credits Page Close Button":
                case "Sample Codes Page Close Button":
                case "Generic Page Close Button":
                    return false;
                case "Previous Slide Button":
                    return Methods.isPreviousSlideButtonActive;
                case "Next Slide Button":
                    return Methods.isNextSlideButtonActive;
                // An unrecognised name is logged and then treated as inactive by the return below.
                default: 
                    print("NOT FOUND! gameObject.name: " + gameObject.name);
                    break;
            }
            return false;
        }
    }

    // Sets the button as inactive
    void SetInactive() {
        Methods.SetNonPPSButtonInactive(gameObject.name);
    }


    void Update()
    {
        // The flag is cleared in the same frame it is seen, so the reset happens once and the
        // following frames fade.
        if (IsButtonActive()) {
            SetInactive();
            Methods.ResetImageAlphaValue(HighlightLayer);
        }
        else {
            Methods.DecrementImageAlphaValue(HighlightLayer, Constants.ButtonFadingRate);
        }
    }
}
