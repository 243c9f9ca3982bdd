using UnityEngine;

/// <summary>
/// This script is to be added to any nodes that need to be fixed in place.
/// It works in reverse to the NodeLocationMover.
/// 
/// Stores the node's position at start.
/// Returns to that position if the node has moved vertically.
/// </summary>
public class NodeLocationFixer : MonoBehaviour
{
    /// <summary>
    /// previousPosition is in world space, captured once in Start.
    /// </summary>
    RectTransform currentRectTransform;
    Vector2 previousPosition;

    // Start is called before the first frame update
    void Start()
    {
        currentRectTransform = this.gameObject.GetComponent<RectTransform>();
        previousPosition = new Vector2(currentRectTransform.position.x, currentRectTransform.position.y);
    }

    
    void Update()
    {
        //Check if the position has changed since Start()
        if (currentRectTransform.position.y != previousPosition.y)
        {
            // The Vector3 built from two values has z 0, so world z is reset too.
            currentRectTransform.position = new Vector3(previousPosition.x, previousPosition.y);
        }
    }
}
