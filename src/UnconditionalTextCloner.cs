/*
 * Copies the source field's text into the synced field once at Start, and again on every change to
 * the source value.
 */
using TMPro;
using UnityEngine;
using Utilities;

public class UnconditionalTextCloner : MonoBehaviour
{
    public TMP_InputField InputFieldToSync;
    public TMP_InputField InputFieldSource;

    void Start()
    {
        InputFieldSource.onValueChanged.AddListener(OnInputValueChanged);
        InputFieldToSync.text = InputFieldSource.text;
    }

    void OnInputValueChanged(string str)
    {
        InputFieldToSync.text = str;
    }
}
