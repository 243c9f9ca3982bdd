using UnityEngine;
using Utilities;

/// <summary>
/// Securely opens the currently specified window based on the target window presets of the button configured by the developer.
/// The window is handed over to the user's view.
/// </summary>
public class GenericPageOpenButtonHandler : MonoBehaviour, IButtonHandler
{
    public GameObject targetWindowObject;

    public string urlString;

    public bool shouldGoToDirectionsPage;
    public int directionsPageNumber;
    private Methods Methods;

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
    public void Execute()
    {
        // The URL and the window are independent, so one button can do both.
        if (urlString != null && urlString != "")
        {
            Debug.Log("Executing URL: " + urlString); // Debug to confirm method is being called
            Application.OpenURL(urlString);
        }

        if (shouldGoToDirectionsPage)
        {
            // Must be set before the window is activated, because SlideButtonHandler.OnEnable
            // reads it. It must lie within 1..MaxSlidesCount.
            Methods.currentSlideCounter = directionsPageNumber;
        }

        if (targetWindowObject != null)
        {
            targetWindowObject.SetActive(true);
        }
    }
}
