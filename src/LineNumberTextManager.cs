/*
 * Keeps a line-number column in step with the code field. On every code change it rebuilds the
 * column from Methods.GetNewlineCount of the code text, then asks Methods to re-sync the highlight
 * scroll. Methods and the code field are set in Start.
 */
using TMPro;
using UnityEngine;
using Utilities;

public class LineNumberTextManager : MonoBehaviour
{
    public TMP_InputField lineNumberInputField;
    TMP_InputField codeInputField;

    int lastLineNumberFromText;
    int actualLineCount;
    private Methods Methods;

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();

        codeInputField = Methods.CodeAreaInputField;
        lastLineNumberFromText = Methods.GetNewlineCount(lineNumberInputField.text);

        codeInputField.onValueChanged.AddListener(OnInputValueChanged);
    }
    
    /// <summary>
    /// Rebuilds the number column from the newline count. Line numbers with three or more digits,
    /// from 100 on, show "XX".
    /// </summary>
    public void FixLineNumbers()
    {
        actualLineCount = Methods.GetNewlineCount(codeInputField.text);

        lineNumberInputField.text = "";

        // Example: a count of 3 writes "1\n2\n3\n", and the trim below leaves "1\n2\n3". A count
        // of at least one is expected, so there is a newline to drop.
        for (int i = 0; i < actualLineCount; i++)
        {
            if (string.Format("{0}", i + 1).Length < 3)
            {
                lineNumberInputField.text += $"{i + 1}\n";
            }
            else
            {
                lineNumberInputField.text += "XX\n";
            }
        }

        lineNumberInputField.text = lineNumberInputField.text.Substring(0, lineNumberInputField.text.Length - 1);
        Methods.FixHighlightScrollSync();
    }

    void Awake()
    {
    }
    
    void OnInputValueChanged(string str)
    {
        lastLineNumberFromText = Methods.GetNewlineCount(lineNumberInputField.text);

        // While Enter is held an entry is appended first, but FixLineNumbers then rewrites the
        // whole column anyway.
        if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter))
        {
            if (++lastLineNumberFromText < 100)
            {
                lineNumberInputField.text += $"\n{lastLineNumberFromText}";
            }
            else
            {
                lineNumberInputField.text += "\nXX";
            }
        }

        FixLineNumbers();
    }
}
