/*
 * Checks the code input field against a per-line character limit and writes a rich-text status
 * line into the notification field. It runs on every text change, and on caret moves only while
 * Methods reports no lexical or syntax error. On an overflow it reports the first offending line
 * and highlights it. Otherwise it shows the caret line's count and clears the highlight. Either
 * way it stores the reported line in a static field and marks the notification text clickable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Constants = Utilities.Constants;

public class NotificationManager : MonoBehaviour
{
    public TMP_InputField notificationInputField;
    public TMP_InputField codeInputField;

    /// <summary>
    /// Value stored in result index 0 to mean an overflow was found.
    /// </summary>
    private static readonly int HasError = 1;
    /// <summary>
    /// Static, so it is shared by every instance; it holds the line most recently shown in the
    /// notification.
    /// </summary>
    private static int currentNotificationLineNumber = 0;

    public int GetCurrentNotificationLineNumber =>
        currentNotificationLineNumber;

    private int tempCharCount = 0; 
    private int tempLineCount = 0; 
    private int previousCaretPosition;
    private int[] tempArr;
    private Methods Methods;

    // Start is called before the first frame update
    void Start()
    {
        //cache Methods script
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        
        codeInputField.onValueChanged.AddListener(OnInputValueChanged);
        previousCaretPosition = codeInputField.caretPosition;
    }

    int[] DetectCharLimitError(string str)
    {
        tempCharCount = 0; //reset
        tempLineCount = 0; //reset
        int[] arr = new int[3];

        //[0] = has error? 1-true, 0-false
        //[1] = re: hasError == true -> lineNumber
        //[2] = re: hasError == true -> character count of that line

        foreach (char c in str)
        {
            if (c == '\n')
            {
                //we return the 1st error, so already detected in the 1st line, just return the array
                if (arr[0] == HasError)
                {
                    break;
                }

                tempCharCount = 0;
                tempLineCount++;
            }
            else
            {
                tempCharCount++;
                if (tempCharCount > Constants.CodesAreaCharLimit)
                {
                    arr[0] = HasError;
                    // Rewritten with the same value for each extra character on the flagged line.
                    arr[1] = tempLineCount + 1;
                }
            }
        }

        if (arr[0] == HasError)
        {
            arr[2] = tempCharCount;
        }

        return arr;
    }

    void OnInputValueChanged(string str)
    {
        PerformCharacterCountCheck(str);
    }

    private void PerformCharacterCountCheck(string str)
    {
        // Hides the syntax and lexical error dialog before every check, so only the limit status
        // is shown.
        Methods.syntaxLexicalErrorDialog.SetActive(false); //forcefully turn off

        tempArr = DetectCharLimitError(str);
        if (tempArr[0] == HasError)
        {
            notificationInputField.text = string.Format(
                "<color={0}>[</color>line {1}<color={2}>]</color>: " +
                "<color={3}>Character limit reached! </color>(" +
                "<color={4}>{5}</color>/<color={6}>{7}</color>)",
                Constants.SystemBracketColor, tempArr[1], Constants.SystemBracketColor, Constants.ErrorNotificationColor,
                Constants.ErrorColor, tempArr[2],
                Constants.CorrectColor, Constants.CodesAreaCharLimit);

            Methods.SetCharHighlightedLineNumber(tempArr[1]);
            currentNotificationLineNumber = tempArr[1];
        }
        else
        {
            // Index 0 is shown as the caret line and index 1 as its count against the limit.
            tempArr = Methods.GetCaretPositionedLineNumberAsArray();
            notificationInputField.text = string.Format(
                "<color={0}>[</color>line {1}<color={2}>]</color>: " +
                "max char checker: (<color={3}>{4}</color>/<color={5}>{6}</color>)",
                Constants.SystemBracketColor, tempArr[0], Constants.SystemBracketColor, Constants.CorrectColor,
                tempArr[1], Constants.CorrectColor, Constants.CodesAreaCharLimit);

            currentNotificationLineNumber = tempArr[0];

            Methods.ResetCharHighlightedLineNumber();
        }

        // Set in both branches, so the notification stays clickable after any check.
        Methods.SetIsNotificationTextClickable(true);
    }

    // Update is called once per frame
    void Update()
    {
        // The stored caret is updated even when the check is skipped, so a move made during an
        // error is not checked later.
        if (codeInputField.caretPosition != previousCaretPosition)
        {
            previousCaretPosition = codeInputField.caretPosition;

            if (!Methods.hasLexicalOrSyntacticalError)
            {
                PerformCharacterCountCheck(codeInputField.text);
            }
        }
    }

    /// <summary>
    /// Runs the check even when Methods reports an error.
    /// </summary>
    public void ForcePerformCharacterCountCheck()
    {
        PerformCharacterCountCheck(codeInputField.text);
    }
}
