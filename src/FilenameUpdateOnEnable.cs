/*
 * Writes a save or load notification into a text field each time its object is enabled, shortening
 * long file names and error messages. Awake caches the text field and the shared Methods component
 * found under the "GUI" tag. Unity calls Awake before the first OnEnable, so both references are
 * set when the message is built. The flags choose the message: save success wins over save error,
 * and any other case gives the load message.
 */
using TMPro;
using UnityEngine;
using Utilities;

/// <summary>
/// Handles the display of relevant system information such as the filename.
/// </summary>
public class FilenameUpdateOnEnable : MonoBehaviour
{
    #region Serialized
    public GameObject notificationTextObject;
    public bool isFromLoad;
    public bool isFromSaveSuccess;
    public bool isFromSaveError;
    private TMP_InputField notificationTextComponent;
    private Methods Methods;
    #endregion Serialized

    #region Private properties

    /// <summary>
    /// Length limit for CompressLongStringInMiddle; CompressLongStringAtEnd has its own parameter
    /// of the same name that hides this field.
    /// </summary>
    private int maxLength = 24;

    #endregion Private properties

    #region Utilities

    /// <summary>
    /// Names of up to 24 characters are returned unchanged. Longer names become the first 12
    /// characters, "...", and the last 10, which is 25 characters in total.
    /// </summary>
    private string CompressLongStringInMiddle(string input)
    {
        if (input == null || input.Length == 0)
        {
            return "";
        }

        if (input.Length <= maxLength)
        {
            return input;
        }

        string firstHalf = input.Substring(0, 12);
        string secondHalf = input.Substring(input.Length - 10, 10);

        return firstHalf + "..." + secondHalf;
    }

    private string CompressLongStringInMiddleButLonger(string input)
    {
        if (input == null || input.Length == 0)
        {
            return "";
        }

        // Messages under 50 characters are kept as they are. Longer ones become the first 25
        // characters, "...", and the last 15, 43 characters in total, so a 60-character message
        // loses 17.
        if (input.Length < 50)
        {
            return input;
        }

        string firstHalf = input.Substring(0, 25);
        string secondHalf = input.Substring(input.Length - 15, 15);

        return firstHalf + "..." + secondHalf;
    }


    private string CompressLongStringAtEnd(string input, int maxLength = 20)
    {
        if (input == null)
        {
            return null;
        }

        if (input.Length <= maxLength)
        {
            return input;
        }

        // The cut leaves room for the dots, so the result is exactly maxLength long: 25 characters
        // with the default 20 give the first 17 plus "...".
        return input.Substring(0, maxLength - 3) + "...";
    }


    #endregion Utilities


    // Called when the GameObject is initialized
    private void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        notificationTextComponent = notificationTextObject.GetComponent<TMP_InputField>();
    }

    // When the window is enabled, update the text

    #region Execute

    private void OnEnable()
    {
        if (isFromSaveSuccess)
        {
            notificationTextComponent.text = $"Successfully saved the current code to a file named '{CompressLongStringInMiddle(Methods.savedFileName)}'!";
        }
        else if (isFromSaveError)
        {
            notificationTextComponent.text = $"Error saving file due to error: '{CompressLongStringInMiddleButLonger(Methods.SFBErrorMessage)}'.";
        }
        else
        {
            notificationTextComponent.text = $"Successfully loaded the file named '{CompressLongStringInMiddle(Methods.loadedFileName)}'! Previous codes and animations have been reset.";
        }
    }

    #endregion Execute
}
