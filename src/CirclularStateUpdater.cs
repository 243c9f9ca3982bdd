/*
 * Colors this node's encircler image from the circularState held in its Properties, polling once
 * per frame. A new state is shown only while play is active and stop is not; otherwise the circle
 * is made invisible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CirclularStateUpdater : MonoBehaviour
{
    private Properties properties;
    private string previousCircularState;
    private Image encirclerImage;
    private Utilities.Methods Methods;
    private bool hasResetOnce;

    void Awake()
    {
        properties = this.gameObject.GetComponent<Properties>();

        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();

        //The default state is going to be invisible.
        previousCircularState = Utilities.Constants.StateInvisible;

        //Get the encircler image component
        encirclerImage = this.gameObject.transform.Find("Encircler Image").GetComponent<Image>();

        hasResetOnce = false;
    }

    private void SetCircleState(string stateColor)
    {
        Color newColor;
        // A string that fails to parse leaves the current color unchanged.
        if (ColorUtility.TryParseHtmlString(stateColor, out newColor))
        {
            encirclerImage.color = newColor;
        }
    }

    /// <summary>
    /// After a state change, hasResetOnce lets the circle be hidden a single time once playback
    /// stops; it then stays hidden until circularState changes again, even if playback resumes.
    /// </summary>
    void Update()
    {
        if (previousCircularState != properties.circularState)
        {
            hasResetOnce = false; //Allow the state to reset once
            SetCircleState(Methods.isPlayButtonActive && !Methods.isStopButtonActive ? properties.circularState : Utilities.Constants.StateInvisible);
            previousCircularState = properties.circularState;
        }
        else if (!(Methods.isPlayButtonActive && !Methods.isStopButtonActive) && !hasResetOnce)
        {
            hasResetOnce = true;
            SetCircleState(Utilities.Constants.StateInvisible);
        }
    }
}
