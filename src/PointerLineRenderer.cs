using UnityEngine;
using UnityEngine.UI.Extensions;

public class PointerLineRenderer : MonoBehaviour
{
    public GameObject pointedObject;
    public GameObject lineObject;
    public string lineColorString;

    private float distanceAlongLine;
    private float perpendicularDistance;
    private UILineRenderer topLineRenderer;
    private UILineRenderer mainLineRenderer;
    private Vector2 startPoint;
    private Vector2 endPoint;

    //Line state properties
    private Properties properties;
    private Properties pointedObjectProperties;

    void Awake()
    {
        mainLineRenderer = this.gameObject.GetComponent<UILineRenderer>();
        topLineRenderer = lineObject.GetComponent<UILineRenderer>();
        properties = this.gameObject.GetComponent<Properties>();

        // Negative distance puts the arrowhead's base point behind the tip along the line; see
        // GetPerpendicularPoints.
        distanceAlongLine = -7.58f; // Distance along the line
        perpendicularDistance = 4.44f; // Distance perpendicular to the line
        lineColorString = Utilities.Constants.BlackLineColor;
    }

    void Update()
    {
        // With no target, both lines collapse to a single point at the origin so nothing is drawn.
        if (pointedObject == null)
        {
            mainLineRenderer.Points = new Vector2[] { Vector2.zero };
            topLineRenderer.Points = new Vector2[] { Vector2.zero };
            return;
        }
        else
        {
            startPoint = transform.position;
            endPoint = pointedObject.transform.position;
        }


        //If start points and end points are the same, don't draw the arrow.
        if (startPoint == endPoint)
        {
            return;
        }

        // pointedObjectProperties is set only by SetNewPointedObject, so pointedObject must be
        // assigned through it before this runs.
        Vector2 p2Extended = FindPointAtCertainDistance(startPoint, endPoint, pointedObjectProperties.visualType == Utilities.Constants.TypeVariable ? Utilities.Constants.nodeArrowPointDistanceVariable : Utilities.Constants.nodeArrowPointDistancePointer);
        // Extends the end past the target center by a per-type distance, then draws from the local
        // origin.
        EditDrawnPoints(Vector2.zero, new Vector2(p2Extended.x, p2Extended.y));
        
        // lineColorString caches the applied color so the parse and recolor run only when
        // Properties asks for a new one.
        if (properties.lineColorString != lineColorString)
        {
            ChangeColor(properties.lineColorString);
        }

    }

    /// <summary>
    /// Change the color of the START and END-arrow of the line
    /// </summary>
    public void ChangeColor(string hexColor)
    {
        Color color;
        if (ColorUtility.TryParseHtmlString(hexColor, out color))
        {
            topLineRenderer.color = color;
            mainLineRenderer.color = color;

            lineColorString = hexColor;
        }
    }


    /// <summary>
    /// direction points from p2 back toward p1; with distanceAlongLine -7.58 the base point sits
    /// 7.58 units from p2 toward p1, and the two returned points lie 4.44 either side of it.
    /// </summary>
    public static Vector2[] GetPerpendicularPoints(Vector2 p1, Vector2 p2, float distanceAlongLine, float perpendicularDistance)
    {
        // Calculate the direction vector from p1 to p2
        Vector2 direction = (p1 - p2).normalized;

        // Calculate the point along the line
        Vector2 pointAlongLine = p2 - direction * distanceAlongLine;

        // Calculate the perpendicular direction vector
        Vector2 perpendicularDirection = new Vector2(-direction.y, direction.x);

        // Calculate the two perpendicular points
        Vector2 pointInFront = pointAlongLine + perpendicularDirection * perpendicularDistance;
        Vector2 pointInBack = pointAlongLine - perpendicularDirection * perpendicularDistance;

        return new Vector2[] { pointInFront, pointInBack };
    }

    public void EditDrawnPoints(Vector2 p1, Vector2 p2)
    {

        // p2 is a world position; p1 is already local, being the origin of this transform.
        Vector2 localP2 = transform.InverseTransformPoint(p2);
        Vector2[] pointsWithDistance = GetPerpendicularPoints(p1, localP2, distanceAlongLine, perpendicularDistance);

        // Drawn as shaft, then tip to one barb, back to the tip, then the other barb, as one
        // polyline.
        mainLineRenderer.Points = new Vector2[] { p1, localP2, pointsWithDistance[0], localP2, pointsWithDistance[1] };
        topLineRenderer.Points = new Vector2[] { p1, localP2 };
    }

    /// <summary>
    /// Steps past pointB along A to B; a negative distance stops short of it. For A (0,0), B (10,0)
    /// and distance 5 the result is (15,0).
    /// </summary>
    public Vector2 FindPointAtCertainDistance(Vector2 pointA, Vector2 pointB, float distance)
    {
        //Get unit vector that faces from previous point to current point.
        Vector2 newDirection = (pointB - pointA).normalized;

        //Using the unit vector, multiple the distance needed to reach by the intended length, and then manually add it to the current point.
        Vector2 newPointBString = new Vector2((newDirection.x * distance) + pointB.x, (newDirection.y * distance) + pointB.y);

        return newPointBString;
    }

    public void SetNewPointedObject(GameObject pointedObject)
    {
        this.pointedObject = pointedObject;

        if (this.pointedObject != null)
        {
            pointedObjectProperties = pointedObject.GetComponent<Properties>();
        }
    }
}
