/*
 * Each frame, shows the white cover over the code area and locks the code input field while
 * Methods reports playback as active, and undoes both otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhiteCodespaceAreaHandler : MonoBehaviour
{
    private Utilities.Methods Methods;
    private GameObject whiteCodespaceArea;

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        whiteCodespaceArea = Methods.CodesAreaWhitenerObject;
        whiteCodespaceArea.SetActive(false);
    }

    void Update()
    {
        // Applied every frame, so it follows isPlayButtonActive without needing any event.
        whiteCodespaceArea.SetActive(Methods.isPlayButtonActive);

        //Lock the codes area input field as well
        Methods.codesAreaTMPInputField.interactable = !Methods.isPlayButtonActive;
    }
}
