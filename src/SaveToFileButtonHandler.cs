/*
 * Saves the code area through Methods.SaveFile and shows one dialog for the returned code. A
 * success code shows the success dialog, a cancel code shows the cancel dialog, and any other
 * value shows the error dialog. The button is marked active by name both before and after saving.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class SaveToFileButtonHandler: MonoBehaviour, IButtonHandler
{

    private Methods Methods; 
    public GameObject successDialog;
    public GameObject errorDialog;
    public GameObject cancelDialog;

    public void Execute()
    {
        Methods.SetNonPPSButtonActive(gameObject.name);

        // Saves the text inside the code area to a file
        int returnedCode = Methods.SaveFile();
        if (returnedCode == Constants.SaveSuccess) {
            successDialog?.SetActive(true);
        }
        else if (returnedCode == Constants.SaveCancel) {
            cancelDialog?.SetActive(true);
        }
        else {
            errorDialog?.SetActive(true);
        }


        Methods.SetNonPPSButtonActive(gameObject.name);
    }

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    private void Update()
    {
    }
}
