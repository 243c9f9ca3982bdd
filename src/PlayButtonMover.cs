/*
 * Each frame, places this RectTransform at playButtonPosition2 while Methods.isPlayButtonActive is
 * true, and at playButtonPosition1 otherwise, using local position. Methods comes from the
 * GUI-tagged object at Start.
 */
using UnityEngine;
using Utilities;

public class PlayButtonMover : MonoBehaviour
{
    private Methods Methods;
    public Vector3 playButtonPosition1;
    public Vector3 playButtonPosition2;

    RectTransform rectTransform;

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (Methods.isPlayButtonActive == false)
        {
            rectTransform.localPosition = playButtonPosition1;
        }
        else
        {
            rectTransform.localPosition = playButtonPosition2;
        }
    }
}
