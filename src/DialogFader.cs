/*
 * Fades out a notification dialog, meaning its child images plus a hex alpha pair inside each
 * child input field's text, and hides the dialog once both reach zero. Start caches the children,
 * picks this dialog's wait by object name and deactivates it. Later activations restore full alpha
 * and start a one-second coroutine that sets shouldFadeNow. Update then drives the image and text
 * decrements, which share frameCounter and stopFrame, until both finish flags are set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class DialogFader : MonoBehaviour
{
    bool hasDoneOnce = false;
    int frameCounter = 0; // in frames
    private int stopFrame = 180;// in frames   // how many frames should the fading effect go for once triggered
    /// <summary>
    /// Maps dialog object names to their wait in counter steps. For example, "Successful Import
    /// Dialog Image" waits 135, and a name missing from the list keeps 180.
    /// </summary>
    private readonly List<(int, string[])> listOfWaitTimeAndStrings = new List<(int, string[])> {
        (90, new string[] { "Cancelled Import Dialog Image" }),
        (135, new string[] { "Successful Import Dialog Image" }),
        (180, new string[] { "Error Import Dialog Image" })
    };
    Methods Methods;
    /// <summary>
    /// Rescales the fade rate to a step on the 0–255 hex alpha scale. A rate of 0.05 would give
    /// (int)12.8, which is 12.
    /// </summary>
    private int intDialogFadingRate = (int)(Constants.FasterDialogFadingRate * 256);
    private bool shouldFadeNow = false;
    private bool hasFinishedImage = false;
    private bool hasFinishedText = false;
    Coroutine delayedFadeCoroutine;

    private IEnumerator DelayedFadingCoroutine() {
        yield return new WaitForSeconds(1);
        shouldFadeNow = true;
    }


    // Cache images ahead of time to prevent slow calls to .GetComponent<Image>() for every image
    Image[] Images;
    TMP_InputField[] TMP_InputFields;

    void Start()
    {
        Images = transform.GetComponentsInChildren<Image>();
        TMP_InputFields = transform.GetComponentsInChildren<TMP_InputField>();
        foreach ((int, string[]) tuple in listOfWaitTimeAndStrings) {
            int timeFrame = tuple.Item1;
            if (tuple.Item2.Contains(name)) {
                stopFrame = timeFrame;
                break;
            }
        }
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        gameObject.SetActive(false);
    }

    void DecrementTextAlphaValue(TMP_InputField TMP_InputField) {
        // Text does not fade until the image pass has advanced frameCounter to stopFrame. Only
        // image decrements move the counter.
        if (frameCounter != stopFrame) {
            return;
        }
        char[] charArrayOfText = TMP_InputField.text.ToCharArray();
        // The two characters before the first '>' are read as a hex alpha pair, as in a colour tag
        // ending "cc>". The text must therefore hold a '>' with at least two characters before it.
        int idx = System.Array.IndexOf(charArrayOfText, '>');
        string currentHexValue = TMP_InputField.text.Substring(idx - 2, 2);
        currentHexValue = Methods.DecrementHexadecimalValueUsingCustomValue(currentHexValue, intDialogFadingRate);
        charArrayOfText[idx - 1] = currentHexValue[1];
        charArrayOfText[idx - 2] = currentHexValue[0];
        TMP_InputField.text = new string(charArrayOfText);
        hasFinishedText = currentHexValue == "00";
    }

    void ResetTextAlphaValue(TMP_InputField TMP_InputField) {
        char[] charArrayOfText = TMP_InputField.text.ToCharArray();
        int idx = System.Array.IndexOf(charArrayOfText, '>');
        charArrayOfText[idx - 1] = 'f';
        charArrayOfText[idx - 2] = 'f';
        TMP_InputField.text = new string(charArrayOfText);
    }

    void DecrementImageAlphaValue(Image image) {
        // Won't decrease until the stop frame has been reached
        if (frameCounter != stopFrame) {
            // The counter moves once per child image on each Update. With three images, a
            // stopFrame of 90 is reached after 30 frames.
            frameCounter++;
            return;
        }

        if (image.color.a > 0) {
            var currentImageColor = image.color;
            currentImageColor.a = Mathf.Clamp01(currentImageColor.a - Constants.FasterDialogFadingRate);
            image.color = currentImageColor;
        }
        // Every image overwrites this flag in turn, so Update sees the result for the last image
        // in the array.
        hasFinishedImage = image.color.a == 0;
    }

    void ResetImageAlphaValue(Image image) {
        var currentImageColor = image.color;
        currentImageColor.a = 1;
        image.color = currentImageColor;
    }

    void ResetAlphaValues() {
        if (Images != null) {
            foreach (var image in Images) {
                ResetImageAlphaValue(image);
            }
        }

        if (TMP_InputFields != null) {
            foreach (var TMP_InputField in TMP_InputFields) {
                ResetTextAlphaValue(TMP_InputField);
            }
        }
    }

    /// <summary>
    /// Unity calls OnEnable before Start at load. That first call is skipped because Start hides
    /// the dialog, so only later activations reset alpha and begin the delayed fade.
    /// </summary>
    public void OnEnable() {

        // Prevent it from triggering twice
        if (!hasDoneOnce) {
            hasDoneOnce = true;
            return;
        }

        ResetAlphaValues();
        
        frameCounter = 0;

        shouldFadeNow = false;

        // Stopping the old coroutine keeps a quick re-show from ending the one-second delay early.
        if (delayedFadeCoroutine != null) {
            StopCoroutine(delayedFadeCoroutine);
        }
        delayedFadeCoroutine = StartCoroutine(DelayedFadingCoroutine());
    }

    public void ActivateDialogFader() {
        ResetAlphaValues();
        
        frameCounter = 0;

        shouldFadeNow = false;

        if (delayedFadeCoroutine != null) {
            StopCoroutine(delayedFadeCoroutine);
        }
        delayedFadeCoroutine = StartCoroutine(DelayedFadingCoroutine());
    }

    void Update()
    {
        if (shouldFadeNow) {
            if (Images != null) {
                foreach (var image in Images) {
                    DecrementImageAlphaValue(image);
                }
            }

            if (TMP_InputFields != null) {
                foreach (var TMP_InputField in TMP_InputFields) {
                    DecrementTextAlphaValue(TMP_InputField);
                }
            }
        }

        // Clearing the flags before deactivating lets the next showing run its full fade.
        // Deactivation also stops any running coroutine.
        if (hasFinishedImage && hasFinishedText) { // Ensure that every iteration has finished its job properly
            hasFinishedText = hasFinishedImage = false;
            gameObject.SetActive(false);
        }
    }
}
