/*
 * Opens the credits window assigned in the inspector, then marks this button active by name in the
 * shared Methods state.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class CreditsButtonHandler: MonoBehaviour, IButtonHandler
{

    private Methods Methods;
    public GameObject CreditsWindow;

    private void OpenCreditsPage()
    {
        CreditsWindow.SetActive(true);
    }

    public void Execute()
    {
        // Opens the credits window
        OpenCreditsPage();
        Methods.SetNonPPSButtonActive(gameObject.name);
    }

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
}
