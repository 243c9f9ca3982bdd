/*
 * Opens the sample codes window assigned in the inspector, and marks this button active by name in
 * the shared Methods state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class LoadPresetFileButtonHandler: MonoBehaviour, IButtonHandler
{
    private Methods Methods;
    public GameObject sampleCodesWindow;

    public void Execute()
    {
        Methods.SetNonPPSButtonActive(gameObject.name);
        // Opens the window listing the preset files
        sampleCodesWindow.SetActive(true);
        Methods.SetNonPPSButtonActive(gameObject.name);
    }
    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
}
