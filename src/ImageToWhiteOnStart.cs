using UnityEngine;
using UnityEngine.UI;

public class ImageToWhiteOnStart : MonoBehaviour
{
    void Awake()
    {
        // Get the Image component attached to the GameObject
        Image imageComponent = GetComponent<Image>();

        // Ensure the Image component exists
        if (imageComponent != null)
        {
            // Parse the hex string to a Color
            Color newColor;
            // The string is a literal, so the parse does not fail and newColor is opaque white.
            ColorUtility.TryParseHtmlString("#ffffff", out newColor);

            // Assign the new color to the Image component
            imageComponent.color = newColor;
        }
    }
}
