using UnityEngine;

public class NodeLocationMover : MonoBehaviour
{
    private Utilities.Methods Methods;
    public float duration = 1f;
    private float elapsedTime = 0f;
    private Properties properties;
    private RectTransform rectTransform;

    void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();

        properties = this.gameObject.GetComponent<Properties>();

        rectTransform = this.gameObject.GetComponent<RectTransform>();

        //Set initial and target positions
        properties.originalPosition = this.transform.localPosition;
        properties.targetPosition = this.transform.localPosition;

        //Set movement to default
        duration = 1f;
        elapsedTime = 0f;
        properties.isInPlace = false;
    }

    /// <summary>
    /// Moves the node to its designated position over a smooth interpolation,
    /// which is then interpreted via SmoothStep.
    /// </summary>
    private void MoveToTargetLocation()
    {
        if (properties.isInPlace)
        {
            return;
        }

        // isInPlace is set here and again after the step so the final frame is both moved and
        // marked done.
        if (elapsedTime >= duration)
        {
            properties.isInPlace = true; // Movement has completed
        }
        
        // Interpolate between the original and target positions
        if (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;
            // Apply easing function for smooth transition (e.g., Smoothstep)
            t = Mathf.SmoothStep(0, 1, t);
            // Lerp starts from the current position, not originalPosition, so the ease compounds
            // each frame and reaches the target by the time t is 1.
            rectTransform.localPosition = Vector3.Lerp(rectTransform.localPosition, properties.targetPosition, t);
        }

        if (elapsedTime >= duration)
        {
            properties.isInPlace = true; // Movement has completed
        }
    }

    public void SetNewMovementTarget(Vector3 target)
    {
        properties.isInPlace = false;
        properties.targetPosition = target;
        elapsedTime = 0f;

        // Pointer nodes flagged isBNP land 6 units higher than the requested target.
        if (properties.isBNP && properties.visualType == Utilities.Constants.TypePointer)
        {
            properties.targetPosition = new Vector3(properties.targetPosition.x, properties.targetPosition.y + 6, properties.targetPosition.z);
        }
    }
    



    void Update()
    {
        MoveToTargetLocation();
    }

}
