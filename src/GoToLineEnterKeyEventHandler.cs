/*
 * Lets Enter or keypad Enter submit the Go To Line field. The onSelect and onDeselect listeners
 * track whether the field has focus. Update calls GoToLineButtonHandler.Execute on a key press
 * only while the field is focused and play is not paused.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class GoToLineEnterKeyEventHandler: MonoBehaviour
{
    public GoToLineErrorLineManager GoToLineErrorLineManager;
    public GoToLineButtonHandler GoToLineButtonHandler;
    public TMP_InputField GoToLineInputField;

    private bool currentlySelected;
    private Methods Methods;
    private HighlightScrollSyncFixer HighlightScrollSyncFixer;

    void OnSelectGoToLineTextField(string str) {
        Debug.LogWarning("Selected");
        currentlySelected = true;
    }

    void OnDeselectGoToLineTextField(string str) {
        Debug.LogWarning("Deselected");
        currentlySelected = false;
    }

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        GoToLineInputField.onSelect.AddListener(OnSelectGoToLineTextField);
        GoToLineInputField.onDeselect.AddListener(OnDeselectGoToLineTextField);
        HighlightScrollSyncFixer = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<HighlightScrollSyncFixer>();
        // Any inspector-assigned handler is replaced with the one on the object tagged "Go To
        // Line". GoToLineInputField must still be set in the inspector, because Start subscribes
        // to it.
        GoToLineButtonHandler = GameObject.FindWithTag("Go To Line").GetComponent<GoToLineButtonHandler>();
    }

    private void Update() {
        if (Methods.isPauseButtonActive) {
            return;
        }

        if (currentlySelected) {
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) {
                GoToLineButtonHandler.Execute();
            }
        }
    }
}
