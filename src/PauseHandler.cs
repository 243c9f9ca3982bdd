/*
 * Pauses through Methods when enabled, unless the pause button is already active, and refreshes
 * the pause button darkener when disabled.
 */
using UnityEngine;
using Utilities;

public class PauseHandler : MonoBehaviour
{
    private Methods Methods;

    private void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    private void OnEnable()
    {
        if (!Methods.isPauseButtonActive)
        {
            Methods.EffectivelyExecutePauseButton();
        }
    }

    private void OnDisable()
    {
        Methods.RefreshPauseButtonDarkenerImage();
    }

}
