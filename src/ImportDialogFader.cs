using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fades out an import dialog image once a wait time has passed.
/// The wait time depends on whether the dialog is the cancelled, successful or error dialog.
/// 
/// Each frame after the wait, the alpha value of the image is lowered by a fixed rate
/// until it reaches zero, after which the dialog is hidden.
/// </summary>
public class ImportDialogFader : MonoBehaviour
{
    private Image Image;
    private Color tempColor;
    private bool hasDoneOnce = false;

    //Used for wait durations
    private int frameCounter = 0;
    private int stopFrame;
    private readonly int WAIT_CANCEL_TIME  = 90;
    private readonly int WAIT_SUCCESS_TIME = 135;
    private readonly int WAIT_ERROR_TIME   = 180;

    /// <summary>
    /// Start runs before the dialog is hidden, so the wait time is chosen from the object name
    /// here; a name outside the three cases leaves stopFrame at zero and fading starts at once.
    /// </summary>
    void Start()
    {
        Image = this.gameObject.GetComponent<Image>();

        //This is to check if it's cancelled, successful, or an error.
        switch (this.gameObject.name)
        {
            case "Cancelled Import Dialog Image": stopFrame = WAIT_CANCEL_TIME; break;
            case "Successful Import Dialog Image": stopFrame = WAIT_SUCCESS_TIME; break;
            case "Error Import Dialog Image": stopFrame = WAIT_ERROR_TIME; break;
        }

        //Turn visibility off at the start.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts frames rather than seconds, so the wait length depends on the frame rate; at 60
    /// frames per second the cancelled wait of 90 frames is 1.5 seconds.
    /// </summary>
    private void DecrementAlphaValue()
    {
        //Only begin fading once the wait time has passed.
        if (frameCounter != stopFrame)
        {
            frameCounter++;
            return;
        }

        if (Image.color.a > 0f)
        {
            tempColor = Image.color;
            // Clamp01 keeps alpha from going below zero, so the exact-zero check in Update can be
            // reached.
            tempColor.a = Mathf.Clamp01(tempColor.a - Utilities.Constants.DialogFadingRate);
            Image.color = tempColor;
        }
    }

    private void ResetAlphaValue()
    {
        tempColor = Image.color;
        tempColor.a = 1f;
        Image.color = tempColor;
    }

    /// <summary>
    /// Skips the first enable; on every later enable, resets the alpha component of the Image
    /// to its starting amount and restarts the wait time.
    /// </summary>
    private void OnEnable()
    {
        // The first enable comes before Start hides the object, so there is nothing to reset yet.
        if (!hasDoneOnce)
        {
            hasDoneOnce = true;
            return;
        }

        ResetAlphaValue();
        this.frameCounter = 0;
    }


    void Update()
    {
        DecrementAlphaValue();
        // Hiding the object stops Update, so the fade halts until the next enable resets alpha and
        // the counter.
        if (Image.color.a == 0)
        {
            this.gameObject.SetActive(false);
        }
    }
}
