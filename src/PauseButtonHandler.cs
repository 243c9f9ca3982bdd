/*
 * Pauses play. Execute passes this button to SetActivePPSButton only while play is active. Update
 * shows a blocking layer over the button whenever play is not active.
 */
using SFB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class PauseButtonHandler: MonoBehaviour, IButtonHandler
{
    public GameObject unselectableButtonLayer;
    private Methods Methods; 
    
    public void Execute()
    {
        if (Methods.isPlayButtonActive)
        {
            // Pauses the play process
            print("Pause button clicked!");
            Methods.SetActivePPSButton(gameObject.name);
        }
        else
        {
            print("Pause button not runnable since not on play!");
        }
    }

    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    private void Update()
    {
        // This is checked every frame, so the layer follows play-state changes made elsewhere.
        if (!Methods.isPlayButtonActive)
        {
            unselectableButtonLayer.SetActive(true);
        }
        else
        {
            unselectableButtonLayer.SetActive(false);
        }
    }
}
