/*
 * Draws background marks under the left and right sides of an assignment on one line of code, with
 * the glyphs made invisible so only the mark colours show. Each frame, Update compares
 * Methods.HSHighlights and the current linearly highlighted line number with cached copies. Only
 * when something changed does it rebuild this object's input field, with one entry per code line
 * that is empty except on the cached line. Methods, the code field and this object's field are
 * looked up in Start, which runs before any Update.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Utilities;

public class HSHighlightManager : MonoBehaviour
{
    private TMP_InputField blueHighlightInputField;
    TMP_InputField codesAreaInputField;
    private Methods Methods;


    /// <summary>
    /// Cached copies of Methods.HSHighlights: index 0 switches the left-hand mark and index 1 the
    /// right-hand mark, matching the colour indices used in GenerateFillerString.
    /// </summary>
    private bool[] previousHSHighlights = new bool[2] {false, false};

    private bool hasChanged;
    private int lineNumberCounter;
    private int CharacterHighlightedLineNumber;

    /// <summary>
    /// RGBA hex with zero alpha, so the wrapped text keeps its width for layout but draws nothing.
    /// </summary>
    string invisibleFontColor = "#00000000";

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
        codesAreaInputField = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<TMP_InputField>();
        blueHighlightInputField = GetComponent<TMP_InputField>();
    }

    (int, int) ReturnNonSpaceStringIndices(string str)
    {
        // A side with no non-space character gives an empty span at its end.
        int lhsIndex = str.Length, rhsIndex = str.Length - 1, counter = 0;

        // Finds the first and last non-space indices; for "  ab " the result is (2, 3).
        foreach (char c in str)
        {
            if (c != ' ')
            {
                lhsIndex = counter;
                break;
            }

            counter++;
        }

        counter = 0;

        foreach (char c in str.Reverse())
        {
            if (c != ' ')
            {
                rhsIndex = str.Length - counter - 1;
                break;
            }

            counter++;
        }

        return (lhsIndex, rhsIndex);
    }

    /// <summary>
    /// A line containing '/' comes back unchanged; otherwise it is split on '=', and more than two
    /// parts fall through to an empty string. Example with both sides on, "int a = 10;": left part
    /// "int a " gives (0, 4), no padding, the mark "int a", then 6 - 4 = 2 spaces. Right part "
    /// 10;" gives (1, 3), one space, the mark "10;", then one space.
    /// </summary>
    string GenerateFillerString(string str, bool includesLHS, bool includesRHS)
    {
        if (str.Contains("/"))
        {
            return str;
        }


        string ret_val = "";
        string[] args = str.Split('=');

        if (args.Length == 0)
        {
            return str;
        }
        else if (args.Length == 1)
        {
            // A line with no '=' gets only the left mark; "  x" gives one space and then the mark
            // around "x".
            if (includesLHS)
            {
                var strIndexes = ReturnNonSpaceStringIndices(args[0]);

                int length = strIndexes.Item2 - strIndexes.Item1 + 1;

                ret_val += new string(' ', strIndexes.Item1 - 1 < 0 ? 0 : strIndexes.Item1 - 1);
                ret_val += "<mark=" + Methods.HSHighlightColor[0] + ">" + "<color=" + invisibleFontColor + ">" + args[0].Substring(strIndexes.Item1, length)  + "</color>" + "</mark>";

                return ret_val;
            }
            else
            {
                return "";
            }
        }
        else if (args.Length == 2)
        {
            if (includesLHS)
            {
                var strIndexes = ReturnNonSpaceStringIndices(args[0]);

                int length = strIndexes.Item2 - strIndexes.Item1 + 1;

                ret_val += new string(' ', strIndexes.Item1 - 1 < 0 ? 0 : strIndexes.Item1 - 1);
                ret_val += "<mark=" + Methods.HSHighlightColor[0] + ">" + "<color=" + invisibleFontColor + ">" + args[0].Substring(strIndexes.Item1, length) + "</color>" + "</mark>";
                ret_val += new string(' ', args[0].Length - strIndexes.Item2);
            }
            else
            {
                // With the left side off, spaces cover the whole left part plus the '=' sign.
                ret_val += new string(' ', args[0].Length + 1);
            }

            if (includesRHS)
            {
                var strIndexes = ReturnNonSpaceStringIndices(args[1]);

                int length = strIndexes.Item2 - strIndexes.Item1 + 1;

                ret_val += new string(' ', strIndexes.Item1 - 1 < 0 ? 0 : strIndexes.Item1 - 1 + 1);
                ret_val += "<mark=" + Methods.HSHighlightColor[1] + ">" + "<color=" + invisibleFontColor + ">" + args[1].Substring(strIndexes.Item1, length) + "</color>" + "</mark>";
                ret_val += new string(' ', args[1].Length - strIndexes.Item2);
            }
            else
            {
                // With the right side off, spaces fill the right part's length less one, never
                // below zero.
                ret_val += new string(' ', args[1].Length - 1 < 0 ? 0 : args[1].Length - 1);
            }
        }


        return ret_val;
    }

    /// <summary>
    /// Writes one newline-terminated entry per code line so the field lines up with the code field.
    /// Three code lines give three newlines, with filler only on the line whose 1-based number
    /// matches.
    /// </summary>
    private void ImplementHSHighlights()
    {
        string newTextForHighlightedField = "";

        int currentLine = 1;
        string[] codeLines = codesAreaInputField.text.Split('\n');
        foreach (var codeLine in codeLines)
        {
            if (currentLine == CharacterHighlightedLineNumber)
            {
                newTextForHighlightedField += GenerateFillerString(codeLine, previousHSHighlights[0], previousHSHighlights[1]) + "\n";
            }
            else
            {
                newTextForHighlightedField += "\n";
            }

            currentLine++;
        }

        blueHighlightInputField.text = newTextForHighlightedField;
    }

    /// <summary>
    /// Copies each changed flag or line number into the cache and reports whether anything changed,
    /// so Update rebuilds only then.
    /// </summary>
    private bool CheckForMethodRefChange()
    {
        bool ret_val = false;

        if (previousHSHighlights[0] != Methods.HSHighlights[0])
        {
            previousHSHighlights[0] = Methods.HSHighlights[0];
            ret_val = true;
        }

        if (previousHSHighlights[1] != Methods.HSHighlights[1])
        {
            previousHSHighlights[1] = Methods.HSHighlights[1];
            ret_val = true;
        }

        if (CharacterHighlightedLineNumber != Methods.GetCurrentLinearlyHighlightedLineNumber())
        {
            CharacterHighlightedLineNumber = Methods.GetCurrentLinearlyHighlightedLineNumber();
            ret_val = true;
        }

        return ret_val;
    }

    void Update()
    {
        hasChanged = CheckForMethodRefChange();
        if (hasChanged) 
        {
            ImplementHSHighlights();
        }
    }
}
