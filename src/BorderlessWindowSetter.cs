using UnityEngine;

/// <summary>
/// Handles setting up the application window to be dynamically developed, instead of staying static.
/// </summary>
public class BorderlessWindowSetter : MonoBehaviour
{
    void Start()
    {
        SetWindowSize();
    }

    void SetWindowSize()
    {
        // Get primary monitor resolution
        int screenWidth = Screen.currentResolution.width;
        int screenHeight = Screen.currentResolution.height;

        // Window height is three quarters of the screen height
        int windowHeight = (screenHeight * 3) / 4;

        // Compute new aspect ratio based on screen resolution
        float originalAspectRatio = (float)Screen.width / (float)Screen.height;
        // The new width keeps the current window's aspect ratio. For example, a 1080-pixel screen
        // gives a height of 810, and a 16:9 window then gets a width of 1440.
        int newWidth = Mathf.RoundToInt(windowHeight * originalAspectRatio); // Adjust width dynamically

        // Resize window
        try
        {
            // Always windowed, at three quarters of the monitor height.
            Screen.SetResolution(newWidth, windowHeight, FullScreenMode.Windowed);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Failed to set window size: " + ex.Message);
        }
    }
}
