using Utilities;
using UnityEngine;

/// <summary>
/// Properly closes the current application window, ending all background processes.
/// </summary>
public class MainCloseButtonHandler : MonoBehaviour, IButtonHandler
{
    private Methods Methods;


    /// <summary>
    /// Relies on Methods having been found in Start through the "GUI" tag.
    /// </summary>
    public void Execute()
    {
        Methods.CloseWindow();
    }

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
}
