using UnityEngine;
using Utilities;

/// <summary>
/// Closes the "Text loaded successfully" screen upon f the "Okay" button in a securely manner and hides the window from the user's view.
/// </summary>
public class LoadPageCloseButtonHandler : MonoBehaviour, IButtonHandler
{
    public GameObject loadSuccessPage;

    private Methods Methods;

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
    /// <summary>
    /// Releases the pause that the close handler holds while chained windows are showing.
    /// </summary>
    public void Execute()
    {
        loadSuccessPage.SetActive(false);
        Methods.shouldStillPause = false;
    }
}
