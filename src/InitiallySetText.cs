/*
 * On Start, if shouldApplyText is true, replaces this object's input field text with a short
 * sample of pointer declarations and assignments, beginning with a blank line.
 */
using TMPro;
using UnityEngine;
using Utilities;

public class InitiallySetText : MonoBehaviour
{
    TMP_InputField codeInputField;
    bool shouldApplyText;

    void Start()
    {
        if (shouldApplyText)
        {
            codeInputField = gameObject.GetComponent<TMP_InputField>();
            codeInputField.text = text;
        }
    }

    string text =
        "\n" +
        "// variable\n" +
        "// declarations\n" +
        "int a = 10;\n" +
        "int *p1 = &a;\n" +
        "int **q1 = &p1;\n" +
        "a = 100;\n" +
        "*p1 = 12345;\n";
}
