using UnityEngine;
using UnityEngine.UI;

public class ImageAlphaToZeroOnStart : MonoBehaviour
{
    void Awake()
    {
        // Get the Image component attached to the GameObject
        Image imageComponent = GetComponent<Image>();

        // Ensure the Image component exists
        if (imageComponent != null)
        {
            // Get the current color and set its alpha component to zero
            Color color = imageComponent.color;
            // Runs in Awake, so the image is transparent before the first frame is drawn.
            color.a = 0f;

            // Assign the modified color back to the Image component
            imageComponent.color = color;
        }
    }
}
