using UnityEngine;

/// <summary>
/// Handles setting the initial state of the Terms of Service window.
/// This ensures that the window is visible when the application starts.
/// </summary>
public class InitialTermsOfServiceActiveSetter : MonoBehaviour
{
    public GameObject initialTermsOfServiceWindow;
    /// <summary>
    /// Awake runs before any Start, so the window is already shown when other scripts start. An
    /// unassigned field is skipped.
    /// </summary>
    private void Awake()
    {
        // Ensure the Terms of Service window is active at the start
        if (initialTermsOfServiceWindow != null)
        {
            initialTermsOfServiceWindow.SetActive(true);
        }
    }
}
