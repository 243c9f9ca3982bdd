using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using static Utilities.Constants;

/// <summary>
/// Handles actions that happen when the user clicks on the next or previous buttons found in the guide directions page window.
/// </summary>
public class SlideButtonHandler : MonoBehaviour, IButtonHandler
{
    public GameObject slideImageObject;
    public GameObject slideImageCounterObject;
    public GameObject slideDescriptionObject;
    public GameObject unselectableColorObject;
    public GameObject Tigershark;
    private Image slideImageComponent;
    private TMP_InputField slideImageCounterTMPInputField;
    private TMP_InputField slideDescriptionTMPInputField;
    private int maxSlides = MaxSlidesCount;
    private int target;
    private bool shouldNotShowButtonClicked;
    private Methods Methods;
    private int currentCounterValue;

    /// <summary>
    /// The direction depends on the GameObject name: exactly "Previous Slide Button" steps back,
    /// and any other name steps forward. The target is clamped to 1..MaxSlidesCount. Pressing
    /// Previous on slide 1 stays on slide 1 and does not mark the button as clicked. Sprites load
    /// from Resources "Guide Slides/slide_{n}".
    /// </summary>
    public void Execute()
    {
        // Change slide numbers and target based on button
        if (gameObject.name == "Previous Slide Button")
        {
            target = currentCounterValue - 1 == 0 ? 1 : currentCounterValue - 1;
            shouldNotShowButtonClicked = currentCounterValue - 1 == 0;
        }
        else
        {
            target = currentCounterValue + 1 > MaxSlidesCount ? MaxSlidesCount : currentCounterValue + 1;
            shouldNotShowButtonClicked = currentCounterValue + 1 > MaxSlidesCount;
        }

        // Change image
        slideImageComponent.sprite = Resources.Load<Sprite>($"Guide Slides/slide_{target}");

        // Change text
        slideImageCounterTMPInputField.text = $"{target}/{maxSlides}";

        // Change to current target
        Methods.currentSlideCounter = target;

        // Change Description
        slideDescriptionTMPInputField.text = SlideDescription[target - 1];

        // This object is shown only on the slide numbered TigersharkSlideReveal and hidden on
        // every other slide.
        if (target == TigersharkSlideReveal)
        {
            Tigershark.SetActive(true);
        }
        else
        {
            Tigershark.SetActive(false);
        }

        if (!(shouldNotShowButtonClicked))
        {
            // Mark the current page as "clicked"

            Methods.SetNonPPSButtonActive(gameObject.name);

        }
    }


    /// <summary>
    /// All three slide objects must be assigned in the scene, and the object tagged "GUI" must
    /// carry Methods.
    /// </summary>
    private void Awake()
    {
        slideImageComponent = slideImageObject.GetComponent<Image>();
        slideImageCounterTMPInputField = slideImageCounterObject.GetComponent<TMP_InputField>();
        slideDescriptionTMPInputField = slideDescriptionObject.GetComponent<TMP_InputField>();
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }


    /// <summary>
    /// Shows whatever counter is stored, so an opener can set the starting page before activating
    /// this window.
    /// </summary>
    private void OnEnable()
    {

        // Method 0: Read from the current slide counter
        slideImageCounterTMPInputField.text = $"{Methods.currentSlideCounter}/{maxSlides}";
        // SlideDescription is zero-based, so the counter must stay within 1..maxSlides.
        slideDescriptionTMPInputField.text = SlideDescription[Methods.currentSlideCounter - 1];
        //Reset if you're in the default (read the read me) window
        slideImageComponent.sprite = Resources.Load<Sprite>($"Guide Slides/slide_{Methods.currentSlideCounter}");
    }

    /// <summary>
    /// Leaving the guide resets it to slide 1. The description is left as it is, and OnEnable
    /// refreshes it.
    /// </summary>
    private void OnDisable()
    {
        Methods.currentSlideCounter = 1;
        Tigershark.SetActive(false);
        slideImageCounterTMPInputField.text = $"{Methods.currentSlideCounter}/{maxSlides}";
        slideImageComponent.sprite = Resources.Load<Sprite>($"Guide Slides/slide_{Methods.currentSlideCounter}");

    }
    /// <summary>
    /// Execute reads the counter cached here, which is the value from the last frame.
    /// </summary>
    private void Update()
    {
        currentCounterValue = Methods.currentSlideCounter;

        //Turn on if highlighted if max. otherwise turn off
        // change depending on if previous or not scriptname

        if (gameObject.name == "Previous Slide Button")
        {
            // The overlay marks the button as unusable at either end of the slide range.
            unselectableColorObject.SetActive(currentCounterValue == 1);
        }
        else
        {
            unselectableColorObject.SetActive(currentCounterValue == maxSlides);
        }
    }
}
