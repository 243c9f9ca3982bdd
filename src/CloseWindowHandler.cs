/*
 * On application quit, stores the code field's text under "previousCode" in UserPreferences, the
 * key AutoLoadPreviousCode reads back in its Awake.
 */
using TMPro;
using UnityEngine;
using Utilities;

public class CloseWindowHandler : MonoBehaviour
{
    private void OnApplicationQuit()
    {
        DeployAutosaveFeature();
    }

    private void DeployAutosaveFeature()
    {
        // Save the current code to the user preferences
        string currentCode = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<TMP_InputField>().text;
        UserPreferences.SetValue("previousCode", currentCode);
    }
}
