using UnityEngine;

/// <summary>
/// Moves the PDP parent object between four horizontal positions.
/// The position depends on the horizontal centering preference and on the current maximum level layer.
/// </summary>
public class PDPParentMover : MonoBehaviour
{
    private int previousPosition = 0;
    private Vector3[] positions;
    private Utilities.Methods Methods;

    private float duration = 1f;
    private float elapsedTime = 0f;

    private Vector3 targetPosition;
    private bool isInPlace = true;

    private RectTransform rectTransform;

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        rectTransform = this.gameObject.GetComponent<RectTransform>();

        // The four x positions are evenly spaced: interval (-255 - -410) / 3 is about 51.67,
        // giving about -410, -358.3, -306.7 and -255.
        float startPos = -410;
        float endPos = -255;
        float posInterval = (endPos - startPos) / 3; //gets 4 positions

        //Set up the four positions on the Start.
        positions = new Vector3[4];

        for(int i = 0; i < 4; i++) 
        {
            positions[i] = new Vector3(startPos + (i * posInterval), rectTransform.localPosition.y, rectTransform.localPosition.z);
        }

        // Starting in place with previousPosition 0, a first request for position 0 does not move
        // the object.
        targetPosition = rectTransform.localPosition;
    }

    private void MoveToTargetLocation()
    {
        if (isInPlace)
        {
            return;
        }

        // Unlike NodeLocationMover, this returns without a last step once time is up.
        if (elapsedTime >= duration)
        {
            isInPlace = true; // Movement has completed
            return;
        }

        // Interpolate between the original and target positions
        if (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            // Apply easing function for smooth transition (e.g., Smoothstep)
            t = Mathf.SmoothStep(0, 1, t);
            // Lerp from the current position compounds the ease, reaching the target when t hits
            // 1.
            rectTransform.localPosition = Vector3.Lerp(rectTransform.localPosition, targetPosition, t);
        }

        if (elapsedTime >= duration)
        {
            isInPlace = true; // Movement has completed
        }
    }

    /// <summary>
    /// Set the desired position for the PDP parent node, and convert it into "target locations" on MoveToPosition
    /// </summary>
    private void MoveToPosition(int position)
    {
        // Repeated requests for the same slot are ignored so the move timer is not restarted every
        // frame.
        if (previousPosition != position)
        {
            previousPosition = position;
            isInPlace = false;
            targetPosition = positions[position];
            elapsedTime = 0f;
        }
    }

    void Update()
    {
        //Move it to the target location, if it's needed.
        MoveToTargetLocation();

        //Move to the last position if the option isn't selected.
        if (!(bool)UserPreferences.GetValue("isPDPCentralizedHorizontal"))
        {
            MoveToPosition(3);
            return;
        }
        //Otherwise pick the position from the current maximum level layer.
        else
        {
            int currentMaxLevelLayer = Methods.GetCurrentMaxLevelLayer();

            // Layer 0 falls back to the rightmost slot; layers 1 to 4 map to slots 0 to 3, and a
            // layer above 4 would index past the array.
            if (currentMaxLevelLayer == 0)
            {
                MoveToPosition(3);
            }
            else
            {
                MoveToPosition(currentMaxLevelLayer - 1);
            }
        }
    }
}
