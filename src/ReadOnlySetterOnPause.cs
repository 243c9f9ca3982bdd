/*
 * Each frame, locks this object's input field while the pause button is active, making it
 * read-only and non-interactable, and unlocks it otherwise.
 */
using TMPro;
using UnityEngine;
using Utilities;

public class ReadOnlySetterOnPause : MonoBehaviour
{
    private Methods Methods;
    private TMP_InputField goToLineInputField;

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        goToLineInputField = gameObject.GetComponent<TMP_InputField>();
    }

    void Update()
    {
        goToLineInputField.readOnly = Methods.isPauseButtonActive;
        goToLineInputField.interactable = !Methods.isPauseButtonActive;
    }
}
