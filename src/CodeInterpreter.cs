/*
 * Runs lexed and parsed code line by line through a fresh CodeExecutor and logs the variables in
 * the executor's latest state after each line. PerformCodeInterpretation replaces CodeExecutor on
 * every call. It runs nothing when either check flag in the tuple is false, and it stops at the
 * first line that leaves success false. The print methods and GetMaxLevelLayerInitiatedOnFinish
 * read only the last entry of stateList and its four levels, so they show the state after the last
 * executed line.
 */
using Utilities;
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System;
using static Utilities.Constants;

/// <summary>
/// Represents the compiler of the application.
/// </summary>
public class CodeInterpreter : MonoBehaviour
{
    #region Constants

    private const bool SUCCESSFUL_EXECUTION = true;
    private const bool FAILED_EXECUTION = false;

    #endregion Constants
    public CodeExecutor CodeExecutor;
    public int lineCount;
    public int maxLevelLayer;

    /// <summary>
    /// Returns one more than the highest of the four level indexes whose key list is non-empty in
    /// the final state; for example, keys in levels 0 and 2 give 3. A null executor or an empty
    /// state list gives 0. The local variable hides the field of the same name, and this method
    /// leaves that field unchanged.
    /// </summary>
    public int GetMaxLevelLayerInitiatedOnFinish()
    {
        if (CodeExecutor == null || CodeExecutor.stateList.Count == 0)
        {
            return 0;
        }

        int maxLevelLayer = 0;
        State lastState = CodeExecutor.stateList[CodeExecutor.stateList.Count - 1];
        for (int i = 0; i < 4; i++)
        {
            if (lastState.levels[i].keys.Count > 0)
            {
                maxLevelLayer = i + 1;
            }
        }

        return maxLevelLayer;
    }

    /// <summary>
    /// Performs the actual Javascript code interpretation by executing each of the Javascript code lines and displaying errors or final results depending on the end result.
    /// It is also in charge of resetting all the components and parameters in preparation for another code interpretation. 
    /// </summary>
    /// <param name="LexemeAndSyntaxTupleResult"></param>
    public void PerformCodeInterpretation(Tuple<bool, bool, List<string>, List<string>, string, int, string> LexemeAndSyntaxTupleResult)
    {
        // A new executor on every call discards the state list and log of any earlier run.
        CodeExecutor = new CodeExecutor();

        // Item1 and Item2 must both be true; otherwise only the failure notification is set and no
        // line runs.
        if (!LexemeAndSyntaxTupleResult.Item1 || !LexemeAndSyntaxTupleResult.Item2)
        {

            CodeExecutor.SetSuccessAndNotification(FAILED_EXECUTION, $"An error has occurred at the lexeme or syntax level.");
            return;
        }

        List<string> lineDividedTokensList = LexemeAndSyntaxTupleResult.Item3;
        List<string> lineDividedLabelsList = LexemeAndSyntaxTupleResult.Item4;
        // Item3 and Item4 are indexed together, one token string and one label string per line;
        // lineCount holds the full line count even when execution stops early.
        lineCount = lineDividedTokensList.Count;
        for (int i = 0; i < lineDividedTokensList.Count; i++)
        {
            CodeExecutor.ExecuteString(lineDividedTokensList[i], lineDividedLabelsList[i], i);
            Debug.Log($"[{i + 1}] ({lineDividedLabelsList[i]}) {"'" + lineDividedTokensList[i] + "'", -21}{(i < 9 ? " " : "")}{CodeExecutor.GetResultValue()}\n\nDebug log:\n{CodeExecutor.log}");
            PrintReportWithNumber(i);

            // With 5 lines and a failure at index 1, the log reports 3 left.
            if (!CodeExecutor.success)
            {
                Debug.Log($"(exited prematurely, {lineDividedTokensList.Count - (i + 1)} left)");
                break;
            }
        }
    }

    /// <summary>
    /// Prints the report containing information regarding the labeled tokens and variables and whether or not the execution was successful.
    /// </summary>
    public void PrintReport()
    {
        string result = $"Click for detailed output.\n";
        result += $"\nSuccess value:\t{CodeExecutor.success}\n";

        int firstCounter = 0;
        if (CodeExecutor.stateList.Count == 0)
        {
            result += "Cannot print. Reason: statelist.Count is 0.";
        }
        else
        {
            // The longest key across all four levels sets one shared width, so every key is
            // right-aligned; with keys "x" and "count", "x" gets 5 spaces before it and "count"
            // gets 1.
            int maximumLength = 0;
            for (int i = 0; i < 4; i++)
            {
                foreach (string key in CodeExecutor.stateList[CodeExecutor.stateList.Count - 1].levels[i].keys.ToArray())
                {
                    if (maximumLength < key.Length) maximumLength = key.Length;
                }
            }

            for (int i = 0; i < 4; i++)
            {
                int secondCounter = 0;
                foreach (string key in CodeExecutor.stateList[CodeExecutor.stateList.Count - 1].levels[i].keys.ToArray())
                {
                    // Only the first key of each level carries the "Level i:" heading and later
                    // keys get eight spaces instead; a level with no keys prints nothing.
                    result += ((firstCounter++ == 0) ? $"\nLevel {i}:" : "        ") + " ";
                    result += $"[{++secondCounter}]  ";
                    result += new string(' ', maximumLength - key.Length + 1) + key + " ";
                    result += ": " + CodeExecutor.stateList[CodeExecutor.stateList.Count - 1].levels[i].symbolicTable[key] + "\n";
                }
                firstCounter = 0;
            }
        }

        Debug.Log(result);
    }

    /// <summary>
    /// Prints the report containing information regarding the labeled tokens and variables and whether or not the execution was successful.
    /// </summary>
    public void PrintReportWithNumber(int value)
    {
        // The leading padding has one space per digit of value, so 12 gives two spaces.
        int numberToLength = $"{value}".Length;
        string result = new string(' ', numberToLength) + $">> Click for detailed output.\n";
        result += $"\nSuccess value:\t{CodeExecutor.success}\n";

        int firstCounter = 0;
        if (CodeExecutor.stateList.Count == 0)
        {
            result += "Cannot print. Reason: statelist.Count is 0.";
        }
        else
        {
            int maximumLength = 0;
            for (int i = 0; i < 4; i++)
            {
                foreach (string key in CodeExecutor.stateList[CodeExecutor.stateList.Count - 1].levels[i].keys.ToArray())
                {
                    if (maximumLength < key.Length) maximumLength = key.Length;
                }
            }

            for (int i = 0; i < 4; i++)
            {
                int secondCounter = 0;
                foreach (string key in CodeExecutor.stateList[CodeExecutor.stateList.Count - 1].levels[i].keys.ToArray())
                {
                    result += ((firstCounter++ == 0) ? $"\nLevel {i}:" : "        ") + " ";
                    result += $"[{++secondCounter}]  ";
                    result += new string(' ', maximumLength - key.Length + 1) + key + " ";
                    result += ": " + CodeExecutor.stateList[CodeExecutor.stateList.Count - 1].levels[i].symbolicTable[key] + "\n";
                }
                firstCounter = 0;
            }
        }

        Debug.Log(result);
    }

    void Start()
    {
        // Cleared at start so GetMaxLevelLayerInitiatedOnFinish returns 0 until an interpretation
        // has run.
        CodeExecutor = null;
    }
}
