using UnityEngine;

/// <summary>
/// Used to hold all the properties for the LerpTarget scripts, since they're cached in memory.
/// </summary>
public class Properties : MonoBehaviour
{
    public Vector3 targetPosition;
    public Vector3 originalPosition;
    public int columnPosition; //Used in LerpTarget1
    public int visualType; //Used in LerpTarget2
    /// <summary>
    /// Awake sets level to 3; ValueSetter draws that many asterisks before a pointer label.
    /// </summary>
    public int level; //Used in per-level node position adjustment, default is 3
    public string labelValue; //Also used in LerpTarget2
    public string value; //Also used in LerpTarget2
    public string lineColorString;
    public string circularState;
    public GameObject pointedObject;
    public bool isInPlace;
    public bool isBNP;

    public NodeLocationMover NodeLocationMover;

    private Utilities.Methods Methods;

    private PointerLineRenderer pointerLineRenderer;

    void Awake()
    {
        this.NodeLocationMover = this.gameObject.GetComponent<NodeLocationMover>();
        // NodeLocationMover.Awake writes the same values, so Awake order between the two does not
        // change the result.
        originalPosition = this.transform.localPosition;
        targetPosition = this.transform.localPosition;
        isInPlace = false;
        level = 3;
        pointerLineRenderer = this.gameObject.GetComponent<PointerLineRenderer>();
        pointedObject = null;
        lineColorString = Utilities.Constants.BlackLineColor;
        circularState = Utilities.Constants.StateInvisible;
    }

    public void SetNewMovementTarget(Vector3 target)
    {
        this.NodeLocationMover.SetNewMovementTarget(target);
    }

    public void SetNewPointedObject(GameObject pointedObject)
    {
        this.pointedObject = pointedObject;

        // Fetched again on each call so a PointerLineRenderer added after Awake is still found;
        // without one only the field is stored.
        pointerLineRenderer = this.gameObject.GetComponent<PointerLineRenderer>();
        if (pointerLineRenderer != null)
        {
            pointerLineRenderer.SetNewPointedObject(pointedObject);
        }
    }
}
