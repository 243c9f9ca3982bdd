/*
 * Hides the credits window when the handler runs. Awake finds the window by its "Credits Window"
 * tag, but only if no reference is set yet.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class CreditPageCloseButtonHandler: MonoBehaviour, IButtonHandler
{

    private Methods Methods;
    private GameObject CreditsWindow;
    public void Execute()
    {
        // Closes the credits window
        CreditsWindow.SetActive(false);
    }

    private void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        if (CreditsWindow == null)
        {
            CreditsWindow = GameObject.FindGameObjectWithTag("Credits Window");
        }
    }
}
