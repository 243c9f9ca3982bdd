/*
 * When this object is disabled, asks Methods, looked up in Awake, to hide the non-terminal
 * windows.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class OtherWindowHider : MonoBehaviour
{
    private Methods Methods;

    private void Awake()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }
    
    private void OnDisable()
    {
        Methods.HideNonTerminalWindows();
    }
}
