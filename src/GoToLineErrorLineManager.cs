/*
 * Validates the Go To Line input and reports the result in a second input field whose text doubles
 * as the state: empty means valid. CheckForAlerts runs at Start and on every edit; it writes a
 * warning or clears the text, and swaps the dialog sprites through UpdateDialogType.
 * NotifyNewGoToLineClick reruns the alerts and upgrades any remaining warning to a red error.
 * During play it also rejects lines past Methods.currentStateCount.
 */
using System;
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class GoToLineErrorLineManager: MonoBehaviour
{
    // Public
    public Sprite RedMainGoToDialog;
    public Sprite RedFinisherGoToDialog;
    public Sprite WhiteMainGoToDialog;
    public Sprite WhiteFinisherGoToDialog;
    public Sprite NoneDialog;

    private const string NO_ERROR_TYPE = "none";
    private const string ERROR_TYPE = "error";
    private const string WARNING_TYPE = "warning";

    // Private
    private bool hasError;
    private TMP_InputField errorLineInputField;
    private TMP_InputField goToLineInputField;
    private int currentGoToLineNumber;
    private int decimalLength;
    private Methods Methods;
    private RectTransform FinisherDialogTransform;
    private Image MainDialogImage;
    private Image FinisherDialogImage;

    int maxStateCount;


    // Start is called before the first frame update
    void Start()
    {
        goToLineInputField = GameObject.FindWithTag("Go To Line InputField").GetComponent<TMP_InputField>();
        errorLineInputField = GameObject.FindWithTag("Error Line InputField").GetComponent<TMP_InputField>();

        MainDialogImage = GameObject.FindGameObjectWithTag("GoToDialog - Main").GetComponent<Image>();
        FinisherDialogImage = GameObject.FindGameObjectWithTag("GoToDialog - Finisher").GetComponent<Image>();
        FinisherDialogTransform = GameObject.FindGameObjectWithTag("GoToDialog - Finisher").GetComponent<RectTransform>();

        // Adds a listener to the main Go To Line input field so it will check that for errors upon changing its text
        goToLineInputField.onValueChanged.AddListener(OnInputValueChanged);

        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();

        CheckForAlerts();
    }

    // Each time that the Go To Line button is clicked it will check for possible errors
    public bool NotifyNewGoToLineClick() {
        // hasError is reset on each click, so the state-count check runs only when CheckForErrors
        // found nothing.
        hasError = false;
        CheckForAlerts();
        CheckForErrors();
        if (Methods.isPlayButtonActive) {
            CheckForStateCountOverflow();
        }
        
        // Means no error
        return errorLineInputField.text == "";
    }


    // Every time that the value of the Go To Input Field is changed it will call this function
    void OnInputValueChanged(string str) {
        CheckForAlerts();
    }

    private void UpdateDialogType(string type) {
        // Any type other than error or warning falls back to NoneDialog.
        MainDialogImage.sprite = type == ERROR_TYPE ? RedMainGoToDialog : type == WARNING_TYPE ? WhiteMainGoToDialog : NoneDialog;
        FinisherDialogImage.sprite = type == ERROR_TYPE ? RedFinisherGoToDialog : type == WARNING_TYPE ? WhiteFinisherGoToDialog : NoneDialog;
    }

    private void CheckForErrors() {
        if (errorLineInputField.text != "") {
            errorLineInputField.text = "<color=#ff0000>ERROR: Cannot go to line " + goToLineInputField.text + "!";
            hasError = true;
            UpdateDialogType(ERROR_TYPE);
        }
    }

    private void CheckForStateCountOverflow() {
        if (!hasError) {
            var goToLine = goToLineInputField.text == "" ? 0 : Int32.Parse(goToLineInputField.text);
            // This covers a line within the line count but past the state count. Unlike
            // CheckForAlerts, a state count of 0 is not exempt here.
            if (goToLine > Methods.currentStateCount) {
                errorLineInputField.text = "<color=#ff0000>ERROR: Cannot go to line " + goToLineInputField.text + "!</color>";
                hasError = true;
                UpdateDialogType(ERROR_TYPE);
            }
        }
    }

    private void CheckForAlerts() {
        // Both texts are caught before parsing, because "-" alone cannot be parsed by Int32.Parse
        // and "0" is not a line.
        if (goToLineInputField.text == "0" || goToLineInputField.text == "-") {
            errorLineInputField.text = $"WARNING: Line {goToLineInputField.text} does not exist!";
            UpdateDialogType(WARNING_TYPE);
        }
        else {
            // An empty field counts as 0 and reaches the cleared, valid branch.
            currentGoToLineNumber = goToLineInputField.text == "" ? 0 : Int32.Parse(goToLineInputField.text);
            
            if (currentGoToLineNumber > Methods.GetCurrentLineCount()) {
                // While playing, the message names the state count as the maximum instead of the
                // line count.
                errorLineInputField.text = $"WARNING: Exceeds line {(Methods.isPlayButtonActive ? Methods.currentStateCount : Methods.GetCurrentLineCount())}! (max)";
                UpdateDialogType(WARNING_TYPE);
            }
            else if (currentGoToLineNumber > Methods.currentStateCount && Methods.currentStateCount > 0 && Methods.isPlayButtonActive) {
                errorLineInputField.text = $"WARNING: Exceeds line {Methods.currentStateCount}! (max)";
                UpdateDialogType(WARNING_TYPE);
            }
            else if (currentGoToLineNumber < 0) {
                // Catches negative numbers such as "-3".
                errorLineInputField.text = $"WARNING: Line {goToLineInputField.text} does not exist!";
                UpdateDialogType(WARNING_TYPE);
            }
            else {
                errorLineInputField.text = "";
                UpdateDialogType(NO_ERROR_TYPE);
            }
        }
    }
}
