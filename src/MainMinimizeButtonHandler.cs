using Utilities;
using UnityEngine;

/// <summary>
/// Properly hides the current application window from the user's view.
/// </summary>
public class MainMinimizeButtonHandler : MonoBehaviour, IButtonHandler
{
    private Methods Methods;
    /// <summary>
    /// Relies on Methods having been found in Start through the "GUI" tag.
    /// </summary>
    public void Execute()
    {
        Debug.Log("Inside the minimize button handler.");
        Methods.MinimizeWindow();
    }
    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
}
