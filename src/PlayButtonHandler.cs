/*
 * Animates a program step by step, one highlighted line at a time. Execute and StartPlaying run
 * the source through Methods.ExecuteString and start the Player coroutine. Player walks the
 * interpreter's state list by the highlighted line. For each line it brings the variable nodes in
 * line with that state and runs three timed coroutines: Part0 announces the line, Part1 finds the
 * left and right sides, and Part2 shows the level check. Every wait goes through WaitSecond, which
 * SetNextAnimation, SetPreviousAnimation, pause and stop can cut short through shared flags. The
 * line number is kept only as Methods' linear highlight, and i is re-read from it after each step.
 * Update polls the stop flag and tears down all coroutines.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using System.Linq;

using Utilities;

/// <summary>
/// Playback state lives in the fields below and is shared by Player, DoAgainOnceNoAnimation, the
/// Part coroutines and the Next/Previous entry points, so changing one flag's meaning affects all
/// of them.
/// </summary>
public class PlayButtonHandler : MonoBehaviour, IButtonHandler
{
    /// <summary>
    /// Found in Start through the object tagged "GUI". It holds the button flags (play, pause,
    /// stop), the highlighted line and the node graph, so every method here must run after Start
    /// has set it.
    /// </summary>
    private Utilities.Methods Methods;
    /// <summary>
    /// WaitSecond keeps waiting only while this is true. SetNextAnimation and SetPreviousAnimation
    /// set it false to cut the current wait short, and Player and DoAgainOnceNoAnimation set it
    /// back to true at the start of each step.
    /// </summary>
    private bool isAnimatingCurrentPart = true;
    /// <summary>
    /// Zero-based index into stateList for the line being shown, taken as the highlighted line
    /// number minus one. The Part coroutines read it through this field rather than as a parameter,
    /// so it must be current before each of them starts.
    /// </summary>
    private int i;
    /// <summary>
    /// Number of states the interpreter recorded. When execution stops at an error this is smaller
    /// than maxLineCount, and several branches test i + 1 == maxStateCount &amp;&amp; i + 1 !=
    /// maxLineCount to detect that erroneous final line.
    /// </summary>
    private int maxStateCount;
    private int maxLineCount;
    /// <summary>
    /// Value of i at the end of the last step or button press. SetNextAnimation and
    /// SetPreviousAnimation compare it with i to spot a second press made while still on the
    /// erroneous final state.
    /// </summary>
    private int next_previousI;
    /// <summary>
    /// Line number returned by HighlightLine on the last forward step. When no further line can be
    /// highlighted it keeps its old value, so it equals y only if the step that reached y returned
    /// y.
    /// </summary>
    private int previousInstantiatedI;
    /// <summary>
    /// Gates most Debug.Log calls; a few logs in Player and GoToLineDuringPlayHelper are written
    /// whatever its value.
    /// </summary>
    private bool showDebugLogs = true;
    /// <summary>
    /// True from launching Player until Player ends or is halted. StartPlaying uses it to decide
    /// between starting a fresh run and halting the current one.
    /// </summary>
    public bool isMainCoroutingRunning = false;

    /// <summary>
    /// Set when node syncing creates a node for the current line, and cleared by Part0 before its
    /// wait. Because Part0 runs before the sync in Player, Part1 and Part2 see it set only when
    /// this line added a node, and use it to pick "initialized" messages over the find-LHS/RHS
    /// sequence.
    /// </summary>
    private bool hasAddedNewNodeVariable = false;
    /// <summary>
    /// Handles to the coroutines in flight. Stopping goes through StopAllCoroutines rather than
    /// through these handles.
    /// </summary>
    private Coroutine mainCoroutine;
    private Coroutine perLineVisualizationCoroutine;
    private Coroutine perSolutionCoroutine;
    private Coroutine waitHelperCoroutine;
    /// <summary>
    /// Names of the variables that had nodes at the last sync. Each state's variable list is
    /// compared against it to decide which nodes to add or remove.
    /// </summary>
    List<string> previousVariablesList = new List<string>();

    /// <summary>
    /// Armed when the step lands on the erroneous final state. At the end of the next pass through
    /// that state it is turned into finishedOnce.
    /// </summary>
    private bool shouldStop = false;

    /// <summary>
    /// Colors handed to HighlightLHS, HighlightRHS and HighlightHS. Value highlights reuse the LHS
    /// color constant.
    /// </summary>
    string HSLHSColor = Constants.HSLHSHighlightColor;
    string HSRHSColor = Constants.HSRHSHighlightColor;
    string HSValueColor = Constants.HSLHSHighlightColor;
    string HSErrorColor = Constants.HSRHSHighlightColor;

    /// <summary>
    /// Set by SetPreviousAnimation and SetNextAnimation. Every wait and Part checks them to bail
    /// out early, and Player reads them after the Parts to pick the next line to highlight. Both
    /// are cleared at the end of each step.
    /// </summary>
    private bool hasBeenSetPrevious = false;
    private bool hasBeenSetNext = false;
    /// <summary>
    /// While true, Player holds in its inner loop at the final state, re-showing the end or error
    /// message. SetNextAnimation ignores presses while it is set, and GetHasFinishedOnce exposes it
    /// to other objects.
    /// </summary>
    private bool finishedOnce = false;
    /// <summary>
    /// Set when a step reaches the erroneous final state. The next backward step first reverts
    /// using the LHS/RHS names of state i + 1, which is the failing transition, before the ordinary
    /// revert, and then clears this flag.
    /// </summary>
    private bool hasComeFromErroneousLine = false;

    private float k = 0;

    // Main
    private (bool, Tuple<bool, bool, List<string>, List<string>, string, int, string>, bool, CodeInterpreter) analysis;
   
    // Append values
    private int previousVariablesCount = 0;

    // Current state
    private State currentState;
    private GameObject currentNode;
    /// <summary>
    /// Properties of the node most recently added in this step, or null. Player uses it after Part1
    /// to point a newly created node at its target, and the final-line hold colors its line red.
    /// </summary>
    private Properties currentNodeProperties = null;
    /// <summary>
    /// Nodes whose names are the state's transmutatedValues Item1 and Item2. Lookups are by name,
    /// so either is null when that text names no node, for example a number literal or an empty
    /// string.
    /// </summary>
    private GameObject LHSNode;
    private GameObject RHSNode;

    /// <summary>
    /// Entry point for the play button. After an earlier syntax or lexical error dialog it puts a
    /// stop between two StartPlaying calls. StartPlaying toggles on isMainCoroutingRunning, so
    /// whether each call starts or halts a run depends on that flag at the time of the call.
    /// </summary>
    public void Execute()
    {
        Methods.SetExecutedButton("Play Button");
        if (Methods.previouslySyntaxLexicalErrorDialoged)
        {
            Methods.previouslySyntaxLexicalErrorDialoged = false;
            StartPlaying();
            Methods.EffectivelyExecuteStopButton(true);
            StartPlaying();
        } else
            StartPlaying();
    }

    /// <summary>
    /// These helpers wrap text in a rich-text color tag for the notification field, one Constants
    /// color each: active steps, expressions, values, successes and errors. For example,
    /// ValueString("5") returns 5 wrapped in the blue color tag.
    /// </summary>
    private string ActiveString(string str)
    {
        return "<color=" + Constants.YellowFontColor + ">" + str + "</color>";
    }

    private string ExpressionString(string str)
    {
        return "<color=" + Constants.PurpleFontColor + ">" + str + "</color>";
    }

    private string ValueString(string str)
    {
        return "<color=" + Constants.BlueFontColor + ">" + str + "</color>";
    }

    private string CorrectString(string str)
    {
        return "<color=" + Constants.CorrectColor + ">" + str + "</color>";
    }
    private string WrongString(string str)
    {
        return "<color=" + Constants.ErrorColor + ">" + str + "</color>";
    }

    private void StartPlaying()
    {
        Methods.SetIsFromNotificationHighlight(false);
        Methods.SetActivePPSButton(gameObject.name);
        Methods.ResetHSHighlights();

        if (!isMainCoroutingRunning)
        {
            Methods.AddOneNewlineCharacterToCodesArea();

            analysis = Methods.ExecuteString();

            // With no interpreter it returns before the final notification call and leaves
            // isMainCoroutingRunning false, so the next press tries again.
            if (analysis.Item4 == null)
            {
                return;
            }

            // Both counts are cached before Item1 is checked, so they are refreshed even when
            // playback does not start. Player, the Parts and the Next/Previous handlers all
            // compare i + 1 against them.
            maxStateCount = analysis.Item4.CodeExecutor.stateList.Count;
            maxLineCount = analysis.Item4.lineCount;

            if (analysis.Item1)
            {
                Methods.SetCodeInterpreter(analysis.Item4);
                Methods.isPauseButtonActive = false;
                Methods.isStopButtonActive = false;



                // Set before the coroutine starts so that a press arriving during playback takes
                // the halt branch below.
                isMainCoroutingRunning = true;

                Methods.ResetNodes();
                Methods.EffectivelyExecuteGoToLineButton(1);
                i = Methods.GetCurrentLinearlyHighlightedLineNumber() - 1;

                mainCoroutine = StartCoroutine(Player());
            } 
        } else
        {
            if (showDebugLogs) Debug.Log("Currently inside if when isMainCoroutingRunning = true");

            // Run PPS button
            if (Methods.activePPSButton != gameObject.name)
                Methods.SetActivePPSButton(gameObject.name);

            
            // Stop Player() coroutine
     
            StopAllCoroutines();
            // StopAllCoroutines also kills Player before it can reach its own cleanup, so the
            // running flag has to be cleared here by hand.
            isMainCoroutingRunning = false;


            Methods.isPauseButtonActive = false;
            // Player set isPlayFinished to false when it began, and stopping the coroutines leaves
            // it false. With the stop flag now true, Update runs its full teardown on the next
            // frame.
            Methods.isStopButtonActive = true;

            Methods.HidePlayErrorDialog();
            Methods.ResetWarningLineHighlight();

            // If an erroneous line is currently drawn, it is redrawn in the lighter normal color,
            // and the flag is cleared so the redraw is not repeated.
            if (Methods.isHighlightedErroneousLineRendered)
            {
                Methods.CharacterlyHighlightLine(Methods.previouslyHighlightedErroneousLine, Methods.CodeAreaInputField.text, Constants.CodeTextNormalHighlightColorLighter);
                Methods.isHighlightedErroneousLineRendered = false;
            }


        }
        Methods.PerformNotificationHighlightFix();
    }

    /// <summary>
    /// Replays one step's node changes with no waits or messages. Player yields it after a backward
    /// step to rebuild the graph for the line now highlighted. It re-reads i, syncs nodes with
    /// stateList[i], applies the value edit or revert, clears the LHS/RHS markers, moves the
    /// highlight by the direction flags, and finally re-reads i.
    /// </summary>
    private IEnumerator DoAgainOnceNoAnimation()
    {
        i = Methods.GetCurrentLinearlyHighlightedLineNumber() - 1;

        isAnimatingCurrentPart = true;


        // PART 3, initialization

        if (Methods.loadedNewFile)
        {
            Methods.ResetNodes();
            yield break;
        }
        // Clamps the index: a negative i becomes 0, and an i inside the list is used unchanged.
        // For example, i = -1 reads stateList[0]. The later lookups in this method index
        // stateList[i] directly.
        currentState = analysis.Item4.CodeExecutor.stateList[i < 0 ? 0: i > maxStateCount ? i - 1 < 0 ? 0 : i - 1 : i];
        Methods.currentLineErroneous = false;

        // To avoid multiple instantiation of a singular variable in the case of `previousVariablesCount++`
        if (previousVariablesCount < analysis.Item4.CodeExecutor.stateList[i].GetVariableCount())
        {
            foreach (string variableName in analysis.Item4.CodeExecutor.stateList[i].GetVariablesList())
            {
                if (!previousVariablesList.Contains(variableName))
                {
                    int level = analysis.Item4.CodeExecutor.GetVariableLevel(variableName);
                    
                    string _value = analysis.Item4.CodeExecutor.stateList[i].GetVariableValue(variableName);
                    currentNode = Methods.AddNode(level, variableName, _value);
                    hasAddedNewNodeVariable = true;
                    currentNodeProperties = currentNode.GetComponent<Properties>();
                }
            }
            previousVariablesList = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList();
            previousVariablesCount = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Count;
        }
        else if (previousVariablesCount > analysis.Item4.CodeExecutor.stateList[i].GetVariableCount())
        {
            foreach (string variableName in previousVariablesList)
            {
                if (!analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Contains(variableName))
                {
                    Methods.RemoveNodeWithName(variableName);
                    previousVariablesList = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList();
                    previousVariablesCount = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Count;
                }
            }
            
        } else if (i - 1 > 0 && analysis.Item4.CodeExecutor.stateList[i - 1].GetVariableCount() < analysis.Item4.CodeExecutor.stateList[i].GetVariableCount())
        {
            foreach (string variableName in previousVariablesList)
            {
                if (!analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Contains(variableName))
                {
                    Methods.RemoveNodeWithName(variableName);
                    previousVariablesList = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList();
                    previousVariablesCount = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Count;
                    break;
                }
            }
        }

        // Refreshed again after the edit below, so the counter reflects both the node sync and the
        // value change.
        Methods.SetDisplayedVariableCounter(currentState.GetVariableOverflowArray());


        // (B) ::> Changing values (final *`pointedObject`* setter)

        // If i is at the final state (Next button press that's left at the final state can lead here)
        if (i + 1 == maxStateCount && !analysis.Item4.CodeExecutor.changeList[i])
        {
            Methods.EditNode(analysis.Item4.CodeExecutor.stateList[i - 1 < 0 ? 0 : i-1].transmutatedValues);
        }
        else if (i != maxStateCount)
        {
            if (analysis.Item4.CodeExecutor.changeList[i] || (i + 1 != maxStateCount))
            {
                if (i > 0 && hasBeenSetPrevious)
                {
                    
                    // After leaving the erroneous final line, the revert first uses the LHS/RHS
                    // names of state i + 1, which is the failing transition, and then runs the
                    // ordinary revert with empty names.
                    if (hasComeFromErroneousLine)
                    {
                        Methods.RevertNodeToPreviousUninstantiatedState(analysis.Item4.CodeExecutor, i, analysis.Item4.CodeExecutor.stateList[i + 1].transmutatedValues.Item1, analysis.Item4.CodeExecutor.stateList[i + 1].transmutatedValues.Item2);
                        hasComeFromErroneousLine = false;
                    }
                    Methods.RevertNodeToPreviousUninstantiatedState(analysis.Item4.CodeExecutor, i, "", "");

                }
                else
                {
                    Methods.EditNode(analysis.Item4.CodeExecutor.changedList_details[i]);
                }
            }
        }

        Methods.SetDisplayedVariableCounter(currentState.GetVariableOverflowArray());

        // Markers for both sides are hidden once the replayed step is applied, since this replay
        // shows no find-LHS/RHS animation.
        LHSNode = Methods.FindNodeWithName(analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item1);
        RHSNode = Methods.FindNodeWithName(analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2);
        if (LHSNode != null)
            LHSNode.GetComponent<Properties>().circularState = Constants.StateInvisible;
        if (RHSNode != null)
            RHSNode.GetComponent<Properties>().circularState = Constants.StateInvisible;

        // On a forward move onto the erroneous final state, LHS is pointed at RHS and drawn red to
        // show the failing assignment. Otherwise LHS gets a black line and the level-layer
        // highlights are cleared.
        if (i + 1 == maxStateCount && i + 1 != maxLineCount && !hasBeenSetPrevious)
        {
            LHSNode.GetComponent<Properties>().SetNewPointedObject(RHSNode);
            LHSNode.GetComponent<Properties>().lineColorString = Constants.RedLineColor;
        }
        else if (LHSNode != null)
        {
            LHSNode.GetComponent<Properties>().lineColorString = Constants.BlackLineColor;
            Methods.ResetHighlightLevelLayers();
        }
        if (Methods.isStopButtonActive)
        {
            yield break;
        }

        // A shouldStop armed by an earlier pass becomes finishedOnce here, which makes Player hold
        // at the end.
        if (shouldStop) finishedOnce = true;

        // The next highlight depends on direction. Previous goes to x - 1, floored at 1. Next or
        // no flag goes to x + 1 only while that does not pass maxStateCount. For example, with
        // maxStateCount 5, x = 3 highlights 4, while x = 5 leaves the highlight alone.
        int x = Methods.GetCurrentLinearlyHighlightedLineNumber();
        if (hasBeenSetPrevious)
        {
            Methods.HighlightLine(x - 1 < 1 ? 1: x - 1);
        } else if (hasBeenSetNext)
        {
            if (x + 1 <= maxStateCount)
                Methods.HighlightLine(x + 1 > maxStateCount ? x : x + 1);
        } else
        {
            if (x + 1 <= maxStateCount)
                Methods.HighlightLine(x + 1 > maxStateCount ? x : x + 1);
        }

        // Clearing both flags keeps the press from being acted on again by the caller or the next
        // pass.
        hasBeenSetNext = false;
        hasBeenSetPrevious = false;

        if (Methods.isStopButtonActive)
        {
            yield break;
        }

        // i is re-read from the highlight just moved. Landing on the erroneous final state arms
        // shouldStop, and next_previousI records where this replay ended.
        i = Methods.GetCurrentLinearlyHighlightedLineNumber() - 1;
  
        if (i + 1 == maxStateCount && i + 1 != maxLineCount)
        {
            shouldStop = true;
        }

        next_previousI = i;
    }

    /// <summary>
    /// Main playback loop. Each iteration checks stop, re-reads i from the highlight, holds at the
    /// end while finishedOnce is set, and then runs, in order: Part0, node sync, Part1, pointing of
    /// a new node, the value edit or revert, Part2, the final pointer colors, and the highlight
    /// move. The loop ends on stop or when i passes maxStateCount. A newly loaded file exits
    /// through yield break, which skips the cleanup at the bottom.
    /// </summary>
    private IEnumerator Player()
    {
        Methods.isPlayFinished = false;
        Methods.SetCurrentLinearlyHighlightedNumber(1);
        previousVariablesCount = 0;
        previousVariablesList = new List<string>();

        currentNodeProperties = null;

        hasBeenSetPrevious = false;
        hasBeenSetNext = false;

        shouldStop = false;

        hasAddedNewNodeVariable = false;
        int x = 0;

        Methods.HighlightLine(1);

        
        if (showDebugLogs) Debug.Log(string.Format("Before while loop: maxStateCount: {0}, maxLineCount: {1}", maxStateCount, maxLineCount));

        while ((i < (maxStateCount + 1)))
        {
            if (Methods.isStopButtonActive)
            {
                break;
            }

            //      CASE 1 (Immediate termination from initializing the code execution, not during the animation)
            if (!analysis.Item4.CodeExecutor.success)
            {
                if (showDebugLogs) Debug.Log(string.Format("Initially discovered state 'DISCONTINUED_DUE_TO_ERROR' at line {0}", maxStateCount));

                //Show Notification field with highlighting
                if (showDebugLogs) Debug.Log(string.Format("WARNING [line {0}]:\n{1}", maxStateCount, analysis.Item4.CodeExecutor.notification));

                Methods.SetPlayErrorDialog(maxStateCount);
            }

            if (Methods.loadedNewFile)
            {
                Methods.ResetNodes();
                yield break;
            }
            
            // Re-reading i from the highlight each iteration is how Next, Previous and go-to-line
            // moves take effect.
            i = Methods.GetCurrentLinearlyHighlightedLineNumber() - 1;

            if (showDebugLogs) Debug.Log(string.Format("+++++++++++++++++++ Current iteration: i:{0} +++++++++++++++", i));

            if (i == 0)
            {
                // Run it at least once at start of Player() execution at line 1 to always account for when the previous button is pressed on line 1.
                previousVariablesCount = 0;
                previousVariablesList = new List<string>();
                Methods.ResetNodes();
                
            }

            isAnimatingCurrentPart = true;


            while (finishedOnce)
            {
                if (Methods.isStopButtonActive)
                {
                    break;
                }

                if (hasBeenSetPrevious)
                {
                    finishedOnce = false;
                    shouldStop = false;
                    break;
                }

                x = Methods.GetCurrentLinearlyHighlightedLineNumber();
                if (x != maxStateCount)
                {
                    finishedOnce = false;
                    shouldStop = false;
                    break;
                }

                if (x == maxLineCount && x == maxStateCount && analysis.Item4.CodeExecutor.success)
                {
                    Methods.ChangeNotificationFieldText("<color=" + Constants.CorrectColor + ">SYS: EOL reached with no issues.</color>");
                    shouldStop = false;
                    yield return null;
                }
                else if (i + 1 == maxStateCount && i + 1 != maxLineCount)
                {
                    Methods.currentLineErroneous = true;
                    List<State> states = analysis.Item4.CodeExecutor.stateList;
                    string message = states[states.Count - 1].priorityErrorMessage != "" ? states[states.Count - 1].priorityErrorMessage : analysis.Item4.CodeExecutor.notification;
                    if (analysis.Item4.CodeExecutor.errorCode == Constants.MaxVariableCountReachedError)
                    {
                        Methods.ChangeNotificationFieldText(string.Format("<color={0}>WARNING [line {1}]:\n{2}</color>", Constants.WarningColor, maxStateCount, message));
                    }
                    else
                    {
                        Methods.ChangeNotificationFieldText(string.Format("<color={0}>ERROR [line {1}]:\n{2}</color>", Constants.ErrorColor, maxStateCount, message));
                    }
                    if (currentNodeProperties != null)
                        currentNodeProperties.lineColorString = Constants.RedLineColor;
                    yield return null;
                }
                else if (i + 1 == maxStateCount && i + 1 == maxLineCount)
                {
                    Methods.currentLineErroneous = true;
                    List<State> states = analysis.Item4.CodeExecutor.stateList;
                    string message = states[states.Count - 1].priorityErrorMessage != "" ? states[states.Count - 1].priorityErrorMessage : analysis.Item4.CodeExecutor.notification;
                    Methods.ChangeNotificationFieldText(string.Format("<color={0}>ERROR [line {1}]:\n{2}</color>", Constants.ErrorColor, maxStateCount, message));
                    if (currentNodeProperties != null)
                        currentNodeProperties.lineColorString = Constants.RedLineColor;
                    yield return null;
                }
            }

            if (Methods.loadedNewFile)
            {
                Methods.ResetNodes();
                yield break;
            }


            // Same clamp as in the replay: a negative i reads state 0.
            currentState = analysis.Item4.CodeExecutor.stateList[i < 0 ? 0 : i > maxStateCount ? i - 1 : i];
            Methods.currentLineErroneous = false;

            // Part0 runs before the node sync, which is what makes hasAddedNewNodeVariable
            // describe only this line by the time Part1 runs.
            currentNodeProperties = null;
            perLineVisualizationCoroutine = StartCoroutine(ShowSolutionGivenLinePart0());
            yield return perLineVisualizationCoroutine;

            if (Methods.loadedNewFile)
            {
                Methods.ResetNodes();
                yield break;
            }

            if (showDebugLogs) Debug.Log(string.Format("====================== `iteration i:{0}` ======================", i));

            // To avoid multiple instantiation of a singular variable in the case of `previousVariablesCount++`
            if (previousVariablesCount < analysis.Item4.CodeExecutor.stateList[i].GetVariableCount())
            {
                
                if (analysis.Item4.CodeExecutor.stateList[i].variableLevels.Item2 != -1)
                {
                    foreach (string variableName in analysis.Item4.CodeExecutor.stateList[i].GetVariablesList())
                    {
                        if (!previousVariablesList.Contains(variableName))
                        {
                            int level = analysis.Item4.CodeExecutor.GetVariableLevel(variableName);
                            string _value = analysis.Item4.CodeExecutor.stateList[i].GetVariableValue(variableName);
                            currentNode = Methods.AddNode(level, variableName, "null");
                            hasAddedNewNodeVariable = true;
                            currentNodeProperties = currentNode.GetComponent<Properties>();
                        }
                    }
                }
                
            }
            else if (previousVariablesCount > analysis.Item4.CodeExecutor.stateList[i].GetVariableCount())
            {
                foreach (string variableName in previousVariablesList)
                {
                    if (!analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Contains(variableName))
                    {
                        Methods.RemoveNodeWithName(variableName);

                        previousVariablesList = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList();
                        previousVariablesCount = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Count;
                    }
                }
            }
            else if (i - 1 > 0 && analysis.Item4.CodeExecutor.stateList[i - 1].GetVariableCount() < analysis.Item4.CodeExecutor.stateList[i].GetVariableCount())
            {
                string x1 = "";
                foreach (string variableName in previousVariablesList)
                {
                    if (!analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Contains(variableName))
                    {
                        Methods.RemoveNodeWithName(variableName);
                        x1 = variableName;
                        previousVariablesList = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList();
                        previousVariablesCount = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Count;
                        if (showDebugLogs) Debug.Log("Removing previously added variable '" + x1 + "'... " + "done.");
                        break;
                    }
                }

            }
            Methods.SetDisplayedVariableCounter(currentState.GetVariableOverflowArray());


            if (showDebugLogs) Debug.Log(string.Format("Player(): [i:{0}] Transmutated values: ({1}, {2})", i, analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item1, analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2));
            // Lookups happen after the sync so that nodes created for this line can be found by
            // name.
            LHSNode = Methods.FindNodeWithName(analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item1);
            RHSNode = Methods.FindNodeWithName(analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2);
            if (showDebugLogs) Debug.Log(string.Format("Found in node lookout? {0} {1}", LHSNode != null, RHSNode != null));


            perLineVisualizationCoroutine = StartCoroutine(ShowSolutionGivenLinePart1(LHSNode, RHSNode));
            yield return perLineVisualizationCoroutine;

            if (Methods.loadedNewFile)
            {
                Methods.ResetNodes();
                yield break;
            }

            // The snapshot still lags the state only when this iteration added nodes. The last
            // node added is pointed at the node named by its variable's value in this state. For
            // example, a new node p whose state value is "a" is pointed at node a.
            if (previousVariablesCount < analysis.Item4.CodeExecutor.stateList[i].GetVariableCount() && analysis.Item4.CodeExecutor.stateList[i].variableLevels.Item2 != -1)
            {
                Debug.Log(string.Format("Currently at i={0}. stateList.Count = {1}. Overflow error?", i, analysis.Item4.CodeExecutor.stateList.Count));

                Debug.Log(string.Format("currentNodeProperties not existing? {0}", currentNodeProperties == null));

                string modVariableName = analysis.Item4.CodeExecutor.stateList[i].GetVariableValue(currentNodeProperties.labelValue);
                currentNodeProperties.SetNewPointedObject(Methods.FindNodeWithName(modVariableName));

                // Wait not quite in this way, this below <code> actually fixes some wrongly discovered Overflow errors
                previousVariablesList = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList();
                previousVariablesCount = analysis.Item4.CodeExecutor.stateList[i].GetVariablesList().Count;
            }





            // Same edit-or-revert choice as in the replay, except that an unchanged final state
            // applies nothing here.
            if (i + 1 == maxStateCount && !analysis.Item4.CodeExecutor.changeList[i])
            {
            }
            else if (i != maxStateCount)
            {
                if (analysis.Item4.CodeExecutor.changeList[i] || (i + 1 != maxStateCount))
                {
                    if (i > 0 && hasBeenSetPrevious)
                    {

                        if (hasComeFromErroneousLine)
                        {
                            Methods.RevertNodeToPreviousUninstantiatedState(analysis.Item4.CodeExecutor, i, analysis.Item4.CodeExecutor.stateList[i + 1].transmutatedValues.Item1, analysis.Item4.CodeExecutor.stateList[i + 1].transmutatedValues.Item2);
                            hasComeFromErroneousLine = false;
                        }
                        Methods.RevertNodeToPreviousUninstantiatedState(analysis.Item4.CodeExecutor, i, "", "");

                    }
                    else
                    {
                        Methods.EditNode(analysis.Item4.CodeExecutor.changedList_details[i]);
                    }
                }
            }




            // Reaching the erroneous final state arms hasComeFromErroneousLine, so the next
            // backward step also reverts that failing transition.
            if (i + 1 == maxStateCount && i + 1 != maxLineCount)
            {
                Debug.Log("PDSFSDFJSADKLJFSADKLJFLSKAJKLSDJFKLASDKLFSDJDFLKJ");
                hasComeFromErroneousLine = true;  
            }



            Methods.SetDisplayedVariableCounter(currentState.GetVariableOverflowArray());


            // Looked up again after the edit or revert, before Part2 reads them.
            LHSNode = Methods.FindNodeWithName(analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item1);
            RHSNode = Methods.FindNodeWithName(analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2);

            perLineVisualizationCoroutine = StartCoroutine(ShowSolutionGivenLinePart2(LHSNode, RHSNode));
            yield return perLineVisualizationCoroutine;
            if (Methods.loadedNewFile)
            {
                Methods.ResetNodes();
                yield break;
            }


            //                                                              PART 3 OF 3, getting the changes of the side effects visible
            if (LHSNode != null)
                LHSNode.GetComponent<Properties>().circularState = Constants.StateInvisible;
            if (RHSNode != null)
                RHSNode.GetComponent<Properties>().circularState = Constants.StateInvisible;

            if (i + 1 == maxStateCount && i + 1 != maxLineCount && !hasBeenSetPrevious && LHSNode != null)
            {
                LHSNode.GetComponent<Properties>().SetNewPointedObject(RHSNode);
                LHSNode.GetComponent<Properties>().lineColorString = Constants.RedLineColor;
            }
            else if (LHSNode != null)
            {
                LHSNode.GetComponent<Properties>().lineColorString = Constants.BlackLineColor;
                Methods.ResetHighlightLevelLayers();
            }

            if (Methods.isStopButtonActive)
            {
                break;
            }

            if (shouldStop) finishedOnce = true;

            // The highlight is moved only when not paused. While paused, i stays the same, so the
            // next iteration animates the same line again.
            int y = Methods.GetCurrentLinearlyHighlightedLineNumber();

            if (!Methods.isPauseButtonActive)
            {
                if (hasBeenSetPrevious)
                {
                    Methods.HighlightLine(y - 1 < 1 ? 1: y - 1);
                    Methods.isPausedHighlighting = true;
                    if (y - 1 >= 2)
                    {
                        if (Methods.loadedNewFile)
                        {
                            Methods.ResetNodes();
                            yield break;
                        }
                        yield return DoAgainOnceNoAnimation();
                        if (Methods.loadedNewFile)
                        {
                            Methods.ResetNodes();
                            yield break;
                        }
                        hasBeenSetPrevious = false;
                        hasBeenSetNext = true;

                        yield return DoAgainOnceNoAnimation();
                    }
                    Methods.isPausedHighlighting = false;
                }
                else if (hasBeenSetNext)
                {
                    // A forward step, or a plain pass with no press, advances to y + 1 while that
                    // does not pass maxStateCount. If the run succeeded and sits on its last line
                    // with the highlight unchanged, the run is marked finished. For example, with
                    // 5 lines and 5 states, the step that returned 5 when leaving 4 leaves
                    // previousInstantiatedI at 5, so at y = 5 the end is reached.
                    if (y + 1 <= maxStateCount)
                    {
                        if (y + 1 == maxStateCount && maxStateCount != maxLineCount)
                        {
                            previousInstantiatedI = Methods.HighlightLine(y + 1 > maxStateCount ? y : y + 1);
                        }
                        else
                        {
                            previousInstantiatedI = Methods.HighlightLine(y + 1 > maxStateCount ? y : y + 1);
                        }

                    }
                    if (previousInstantiatedI == y && y == maxLineCount && analysis.Item4.CodeExecutor.success)
                    {
                        shouldStop = true;
                        finishedOnce = true;
                    }

                } else
                {
                    if (y + 1 <= maxStateCount)
                    {
                        if (y + 1 == maxStateCount && maxStateCount != maxLineCount)
                        {
                            previousInstantiatedI = Methods.HighlightLine(y + 1 > maxStateCount ? y : y + 1);
                        }
                        else
                        {
                            previousInstantiatedI = Methods.HighlightLine(y + 1 > maxStateCount ? y : y + 1);
                        }

                    }
                    if (previousInstantiatedI == y && y == maxLineCount && analysis.Item4.CodeExecutor.success)
                    {
                        shouldStop = true;
                        finishedOnce = true;
                    }
                }
            } else
            {
                if (showDebugLogs) Debug.Log("Currently on pause button active");
            }
            


            // Both direction flags are cleared after the move so that the press is consumed
            // exactly here.
            hasBeenSetNext = false;
            hasBeenSetPrevious = false;


            if (Methods.isStopButtonActive)
            {
                break;
            }

            // i is re-read after the move. Reaching the erroneous final state arms shouldStop. A
            // highlight one past the last line (i == maxLineCount) sets both end flags at once.
            i = Methods.GetCurrentLinearlyHighlightedLineNumber() - 1;

            // hasBeenSetNext shouldn't be here since currently, clicking next at last transition line only indents to run the last part within this if statement
            if (i + 1 == maxStateCount && i + 1 != maxLineCount)
            {
                shouldStop = true;
            }

            next_previousI = i;

            if (showDebugLogs) Debug.Log(string.Format("**************** i={0}, maxStateCount={1}, maxStateCount={2} ****************", i, maxStateCount, maxStateCount));
            if (i == maxLineCount)
            {
                shouldStop = true;
                finishedOnce = true;
            }
            if (Methods.loadedNewFile)
            {
                Methods.ResetNodes();
                yield break;
            }

        }


        // Same cleanup as in Update's stop branch. It runs when the loop ends by condition or by
        // break, not after yield break.
        isMainCoroutingRunning = false;
        Methods.currentLineErroneous = false;
        Methods.ResetLinearlyHighlightLine();

        Methods.isPlayFinished = true;

        Methods.HidePlayErrorDialog();
        Methods.ResetWarningLineHighlight();
        Methods.ResetHSHighlights();
        Methods.PerformNotificationHighlightFix();
    }

    /// <summary>
    /// Waits up to the given number of real seconds, unaffected by time scale. It ends early when
    /// isAnimatingCurrentPart is false, on a direction press, or on stop. The inner loop polls in
    /// slices of MaximumClicksPerSecond seconds. While paused, the inner loop keeps yielding, so
    /// only stop ends a paused wait, and Next or Previous take effect after resume. Elapsed time
    /// still counts during a pause: a 2 s wait paused for 3 s ends as soon as pause is released.
    /// </summary>
    private IEnumerator WaitSecond(float seconds)
    {
        float startTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup - startTime < seconds && isAnimatingCurrentPart && !hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive)
        {
            float startTime1 = Time.realtimeSinceStartup;
            while (!Methods.isStopButtonActive && ((Time.realtimeSinceStartup - startTime1 < Utilities.Constants.MaximumClicksPerSecond && isAnimatingCurrentPart && !hasBeenSetPrevious && !hasBeenSetNext) || Methods.isPauseButtonActive))
            {
                yield return null;
            }
        }
        // Side highlights are reset however the wait ended. A delay of zero or less skips both
        // loops, and only this reset happens.
        Methods.ResetHSHighlights();

        if (showDebugLogs) Debug.Log(string.Format("Exited due to previous/next buttons? {0}", hasBeenSetPrevious || hasBeenSetNext));
    }
    /// <summary>
    /// Announces "Line n..." and waits. Comment and empty lines get lineShowDelay, and other lines
    /// add lineShowDelayExtension. It is skipped entirely while a direction press or stop is
    /// pending, in which case hasAddedNewNodeVariable is not cleared.
    /// </summary>
    private IEnumerator ShowSolutionGivenLinePart0()
    {
        if (!hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive)
        {
            Methods.ResetHighlightLevelLayers();
            Methods.ChangeNotificationFieldText(string.Format("Line {0}...", i + 1));
            if (analysis.Item4.CodeExecutor.operationList[i] == Constants.CommentLineCase || analysis.Item4.CodeExecutor.operationList[i] == Constants.EmptyLineCase)
            {
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineShowDelay));
            }
            else
            {
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineShowDelay + Constants.lineShowDelayExtension));
            }
            hasAddedNewNodeVariable = false;
            yield return perSolutionCoroutine;
        }
    }
        /// <summary>
        /// Animates finding the two sides, choosing by which nodes exist. With no LHS node, it
        /// describes the line as a comment, empty, or not executable. With LHS only, it shows an
        /// initialization message and/or find LHS then the RHS value. With both, it finds LHS, then
        /// RHS, then checks levels. Before each wait it checks for a pending press or stop, so a
        /// press ends the sequence before the next message.
        /// </summary>
        private IEnumerator ShowSolutionGivenLinePart1(GameObject variable1, GameObject variable2)
    {
        // --------------------- Line and expression ---------------------
        if (showDebugLogs) Debug.Log(string.Format(">>>> Variable 1 null? {0}", variable1 == null));
        if (showDebugLogs) Debug.Log(string.Format(">>>> Variable 2 null? {0}", variable2 == null));

        Properties variable1Properties = variable1?.GetComponent<Properties>();
        Properties variable2Properties = variable2?.GetComponent<Properties>();

        if (variable1 == null)
        {
            // The failing final state of an unsuccessful run produces no message here; the hold
            // loop in Player reports it instead.
            if (i + 1 == maxStateCount && !analysis.Item4.CodeExecutor.success)
            {
                // Close out of the coroutine
                yield break;
            }


            if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
            {
                yield break;
            }
            Methods.ChangeNotificationFieldText(string.Format("Line {0}...", i + 1));
            perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.noDelay));
            yield return perSolutionCoroutine;

            if (i + 1 == maxStateCount && !analysis.Item4.CodeExecutor.success)
            {
                yield break;
            }


            if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
            {
                yield break;
            }
            
            if (analysis.Item4.CodeExecutor.operationList[i] == Constants.CommentLineCase)
            {
                Methods.ChangeNotificationFieldText(string.Format("Line {0}... is a comment line.", i + 1));
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.noExecutableLineDelayLonger));
            }
            else if (analysis.Item4.CodeExecutor.operationList[i] == Constants.EmptyLineCase)
            {
                Methods.ChangeNotificationFieldText(string.Format("Line {0}... is empty.", i + 1));
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.noExecutableLineDelay));


            }
            else
            {
                Methods.ChangeNotificationFieldText(string.Format("Line {0}... is not an executable line.", i + 1));
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.noExecutableLineDelayLonger));
            }


            yield return perSolutionCoroutine;
        }
        else if (variable2 == null)
        {
            int variable1level = variable1.GetComponent<Properties>().level;
            // Uses the RHS text of the transition, falling back to instantiatedValue when that
            // text is empty. The digits-only pattern matches unsigned decimal strings: "42"
            // matches, while "-3", "null" and "" do not.
            string RHSValue = analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2 != "" ? analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2 : analysis.Item4.CodeExecutor.stateList[i].instantiatedValue;
            if (variable1level == 0 && Regex.IsMatch(RHSValue, @"^\d+$"))
            {
                // A level-0 variable given a number shows find-LHS and RHS-value only when no node
                // was added on this line. A freshly declared one is reported by Part2 instead.
                if (!hasAddedNewNodeVariable)
                {
                    // Close out of the coroutine
                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }

                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}", i + 1, ActiveString("finding LHS...")));
                    variable1Properties.circularState = Constants.StateLHS;
                    Methods.HighlightLHS(HSLHSColor);
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingLHSDelay));
                    yield return perSolutionCoroutine;


                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }
                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... {1}{2}{3}", i + 1, ActiveString("value of RHS is "), ValueString(RHSValue ?? ""), ActiveString(".")));
                    Methods.HighlightRHS(HSValueColor);
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingRHSDelay));
                    yield return perSolutionCoroutine;
                }
            }
            else if (variable1level > 0 && Regex.IsMatch(RHSValue, @"^\d+$"))
            {
                // A pointer-level variable given a number first shows its initialization message
                // if the node is new, and then always runs the find-LHS and RHS-value sequence.
                if (hasAddedNewNodeVariable)
                {
                    // Close out of the coroutine
                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }
                    if (variable1level == 0)
                    {
                        Methods.ChangeNotificationFieldText(string.Format("Line {0}... initialized a new variable with uninitialized garbage value.", i + 1));
                        perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelayUninitializedValue));
                    }
                    else
                    {
                        Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}.", i + 1, ActiveString(string.Format("initialized lv.{0} ptr variable", variable1level))));
                        perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));
                    }
                    yield return perSolutionCoroutine;
                }

                // Close out of the coroutine
                if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                {
                    yield break;
                }

                Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}", i + 1, ActiveString("finding LHS...")));
                variable1Properties.circularState = Constants.StateLHS;
                Methods.HighlightLHS(HSLHSColor);
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingLHSDelay));
                yield return perSolutionCoroutine;

                // Close out of the coroutine
                if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                {
                    yield break;
                }


                Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... {1}{2}{3}", i + 1, ActiveString("value of RHS is "), ValueString(RHSValue ?? ""), ActiveString(".")));
                Methods.HighlightRHS(HSValueColor);
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingRHSDelay));
                yield return perSolutionCoroutine;
            }

            // accomodate case: int ***ptrr = NULL
            else if (!(variable1level == 0 && RHSValue == "null"))
            {
                if (variable1level > 0 && RHSValue == "null")
                {
                    if (hasAddedNewNodeVariable)
                    {
                        if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                        {
                            yield break;
                        }
                        if (variable1level == 0)
                        {
                            Methods.ChangeNotificationFieldText(string.Format("Line {0}... initialized a new variable with uninitialized garbage value.", i + 1));
                            perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelayUninitializedValue));
                        }
                        else
                        {
                            Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}.", i + 1, ActiveString(string.Format("initialized new lv.{0} ptr variable", variable1level))));
                            perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));

                        }
                        perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));
                        yield return perSolutionCoroutine;
                    }

                    // If the currently analyzed statement is a declaration statement and .. just continue on without showing the delay thing.

                    // Close out of the coroutine
                    if (analysis.Item4.CodeExecutor.operationList[i] == Constants.DeclarationCase)
                    {
                        yield break;
                    }

                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }

                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}", i + 1, ActiveString("finding LHS...")));
                    variable1Properties.circularState = Constants.StateLHS;
                    Methods.HighlightLHS(HSLHSColor);
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingLHSDelay));
                    yield return perSolutionCoroutine;

                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }


                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... {1}{2}{3}", i + 1, ActiveString("value of RHS is "), ValueString(RHSValue ?? ""), ActiveString(".")));
                    Methods.HighlightRHS(HSValueColor);
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingRHSDelay));
                    yield return perSolutionCoroutine;
                } else if (RHSValue == "" && analysis.Item4.CodeExecutor.operationList[i] == Constants.DeclarationCase && hasAddedNewNodeVariable)
                {
                    // If the currently analyzed statement is a declaration statement and .. just continue on without showing the delay thing.

                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }
                    if (variable1level == 0)
                    {
                        Methods.ChangeNotificationFieldText(string.Format("Line {0}... initialized a new variable with uninitialized garbage value.", i + 1));
                        perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelayUninitializedValue));
                    }
                    else
                    {
                        Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}", i + 1, ActiveString(string.Format("initialized lv.{0} ptr variable.", variable1level))));
                        perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));

                    }
                    yield return perSolutionCoroutine;
                }
            }
        }
        else
        {
            int variable1level = variable1.GetComponent<Properties>().level;
            int variable2level = variable2.GetComponent<Properties>().level;


            // With both sides being nodes, a node added on this line is announced before the find
            // sequence.
            if (hasAddedNewNodeVariable)
            {
                // Close out of the coroutine
                if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                {
                    yield break;
                }
                if (variable1level == 0)
                {
                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... initialized a new variable with uninitialized garbage value.", i + 1));
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelayUninitializedValue));
                }
                else
                {
                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... initialized new lv.{1} variable...", i + 1, variable1level));
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));
                }
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));
                yield return perSolutionCoroutine;
            }

            // Close out of the coroutine
            if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
            {
                yield break;
            }

            Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}", i + 1, ActiveString("finding LHS...")));
            variable1Properties.circularState = Constants.StateLHS;
            Methods.HighlightLHS(HSLHSColor);
            perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingLHSDelay));
            yield return perSolutionCoroutine;

            // Close out of the coroutine
            if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
            {
                yield break;
            }

            Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... {1}", i + 1, ActiveString("finding RHS...")));
            variable2Properties.circularState = Constants.StateRHS;
            Methods.HighlightRHS(HSRHSColor);
            perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.findingRHSDelay));
            yield return perSolutionCoroutine;

            // Close out of the coroutine
            if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
            {
                yield break;
            }

            // Check-levels step: each side's level layer is highlighted, then both sides are
            // colored, before the checkingLevelsDelay wait.
            Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... finding RHS... {1}", i + 1, ActiveString("checking levels...")));
            if (!hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive)
            {
                Methods.HighlightLevelLayer(variable1level, "LHS");
                Methods.HighlightLevelLayer(variable2level, "RHS");
            }
            Methods.HighlightHS(HSLHSColor, HSRHSColor);
            perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.checkingLevelsDelay));
            yield return perSolutionCoroutine;
        }
    }

    /// <summary>
    /// Shows the outcome of the line. With LHS only, a number or "null" is reported as set, or as a
    /// new variable's initial value. With both nodes, the level rule is checked and LHS is pointed
    /// at RHS in green on success and red on failure.
    /// </summary>
    private IEnumerator ShowSolutionGivenLinePart2(GameObject variable1, GameObject variable2)
    {
        //                                                              PART 2, completion of evaluating LHS, RHS, and levels
        Properties variable1Properties = variable1?.GetComponent<Properties>();
        Properties variable2Properties = variable2?.GetComponent<Properties>();
        if (variable1 != null && variable2 == null)
        {
            int variable1level = variable1.GetComponent<Properties>().level;
            string RHSValue = analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2 != "" ? analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2 : analysis.Item4.CodeExecutor.stateList[i].instantiatedValue;

            if (variable1level == 0 && Regex.IsMatch(RHSValue, @"^\d+$"))
            {

                if (hasAddedNewNodeVariable)
                {
                    // Close out of the coroutine
                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }

                    // A new level-0 variable reports its initial value. An existing one reports
                    // "Value set to" and marks its level layer correct.
                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}{2}{3}", i + 1, ActiveString("initialized new variable with value "), ValueString(RHSValue ?? ""), ActiveString(".")));

                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.lineSuccessDelay));
                    yield return perSolutionCoroutine;
                }
                else
                {
                    // Close out of the coroutine
                    if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                    {
                        yield break;
                    }


                    Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... value of RHS is {1}. {2}{3}{4}", i + 1, ValueString(RHSValue), ActiveString("Value set to "), ValueString(RHSValue), ActiveString("!")));
                    if (!hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive)
                    {
                        Methods.HighlightLevelLayer(variable1level, Constants.StateCorrect);
                    }
                    Methods.HighlightHS(HSValueColor, HSValueColor);
                    perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.checkingLevelsDelay));
                    yield return perSolutionCoroutine;
                }
            }
            else if (!(variable1level == 0 && RHSValue == "null") && variable1level > 0 && RHSValue == "null")
            {
                // Close out of the coroutine
                if (hasBeenSetPrevious || hasBeenSetNext || Methods.isStopButtonActive)
                {
                    yield break;
                }


                Methods.ChangeNotificationFieldText(string.Format("Line {0}... finding LHS... value of RHS is {1}. {2}{3}{4}", i + 1, ValueString(RHSValue), ActiveString("Value set to "), ValueString(RHSValue), ActiveString("!")));
                if (!hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive)
                {
                    Methods.HighlightLevelLayer(variable1level, Constants.StateCorrect);
                }
                Methods.HighlightHS(HSValueColor, HSValueColor);
                perSolutionCoroutine = StartCoroutine(WaitSecond(Constants.checkingLevelsDelay));
                yield return perSolutionCoroutine;
            }
        }
        else if (variable1 != null && variable2 != null)
        {
            int variable1level = variable1.GetComponent<Properties>().level;
            int variable2level = variable2.GetComponent<Properties>().level;

            // The rule requires the LHS level to be one more than the RHS level, with the RHS
            // counted one higher when its text contains '&'. For example, LHS level 2 and RHS "&a"
            // with a at level 0 gives 0 + 1 = 1 and 2 == 1 + 1, so it succeeds. LHS level 1 and
            // RHS node level 1 fails.
            int mod_variable2level = analysis.Item4.CodeExecutor.stateList[i].transmutatedValues.Item2.Contains('&') ? variable2level + 1 : variable2level;
            bool success = variable1level == mod_variable2level + 1;
            
            variable1Properties.circularState = Constants.StateInvisible;
            variable2Properties.circularState = Constants.StateInvisible;

            // A failure is drawn only when no press is pending, or when Next was pressed. Both
            // level layers are marked erroneous and LHS points at RHS in red, with no wait.
            if (!hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive && !success)
            {
                Methods.HighlightLevelLayer(variable1level, !success ? Constants.StateErroneous : Constants.StateCorrect);
                Methods.HighlightLevelLayer(variable2level, !success ? Constants.StateErroneous : Constants.StateCorrect);
                LHSNode.GetComponent<Properties>().SetNewPointedObject(RHSNode);
                LHSNode.GetComponent<Properties>().lineColorString = Constants.RedLineColor;
            }
            if (hasBeenSetNext && !success)
            {
                Methods.HighlightLevelLayer(variable1level, Constants.StateErroneous);
                Methods.HighlightLevelLayer(variable2level, Constants.StateErroneous);
                LHSNode.GetComponent<Properties>().SetNewPointedObject(RHSNode);
                LHSNode.GetComponent<Properties>().lineColorString = Constants.RedLineColor;
            }

            // Close out of the coroutine
            if (success && !hasBeenSetPrevious && !hasBeenSetNext && !Methods.isStopButtonActive)
            {
                Methods.HighlightLevelLayer(variable1level, Constants.StateCorrect);
                Methods.HighlightLevelLayer(variable2level, Constants.StateCorrect);
                LHSNode.GetComponent<Properties>().SetNewPointedObject(RHSNode);
                LHSNode.GetComponent<Properties>().lineColorString = Constants.DarkerGreenLineColor;
                Methods.ChangeNotificationFieldText(string.Format("Line {0}... {1}{2}{3} {4}{5}{6} {7} {8}{9} {10}{11}", i + 1, CorrectString("success!"), ActiveString(" '" + variable1.name + "' "), ActiveString("which can only access lv."), CorrectString($"{variable1level}"), ActiveString("-"), CorrectString("1"), ActiveString("="), CorrectString($"{variable1level - 1}"), ActiveString(", accessed lv."), CorrectString($"{variable1level - 1}"), ActiveString(".")));


                perSolutionCoroutine = StartCoroutine(WaitSecond(success ? Constants.lineSuccessDelayLonger : Constants.errorDelay));

                yield return perSolutionCoroutine;
            }
        }
    }

    /// <summary>
    /// Unity calls Start before this object's first Update, which is what makes Methods available
    /// to Update and to the button handlers.
    /// </summary>
    private void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
        isAnimatingCurrentPart = true;
        hasBeenSetPrevious = false;
        hasBeenSetNext = false;
        finishedOnce = false;   
    }

    /// <summary>
    /// Ignored while finishedOnce is set, and only acts while play is active and stop is not. The
    /// paused and unpaused branches do the same thing. A second Next on the erroneous final state
    /// with i unchanged re-sets finishedOnce. For example, with 10 lines, 6 states and i = 5 on
    /// both presses, finishedOnce becomes true.
    /// </summary>
    public void SetNextAnimation()
    {
        if (finishedOnce)
        {
            return;
        }

        // Not using isPauseButtonActive and isStopButtonActive, then change hasBeenSetNext to true and force make isAnimatingCurrentPart false.
        if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            hasBeenSetPrevious = false;
            hasBeenSetNext = true;
            isAnimatingCurrentPart = false;
            shouldStop = false;
            finishedOnce = false;

            if (next_previousI == i && (i + 1 == maxStateCount && i + 1 != maxLineCount))
            {
                finishedOnce = true;
            }
            next_previousI = i;
        } else if (Methods.isPlayButtonActive && Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            if (showDebugLogs) Debug.Log("Currently play and pause button active");

            hasBeenSetPrevious = false;
            hasBeenSetNext = true;
            isAnimatingCurrentPart = false;
            shouldStop = false;
            finishedOnce = false;

            if (next_previousI == i && (i + 1 == maxStateCount && i + 1 != maxLineCount))
            {
                finishedOnce = true;
            }
            next_previousI = i;
        }
    }

    /// <summary>
    /// Unlike Next, this has no finishedOnce guard on entry, so Previous still works at the end.
    /// Player's hold loop sees hasBeenSetPrevious and clears finishedOnce even if this method
    /// re-set it.
    /// </summary>
    public void SetPreviousAnimation()
    {
        // Not using isPauseButtonActive and isStopButtonActive, then change hasBeenSetPrevious to true and force make isAnimatingCurrentPart false.
        if (Methods.isPlayButtonActive && !Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            hasBeenSetPrevious = true;
            hasBeenSetNext = false;
            isAnimatingCurrentPart = false;
            shouldStop = false;
            finishedOnce = false;

            if (next_previousI == i && (i + 1 == maxStateCount && i + 1 != maxLineCount))
            {
                finishedOnce = true;
            }
            next_previousI = i;
        }
        else if (Methods.isPlayButtonActive && Methods.isPauseButtonActive && !Methods.isStopButtonActive)
        {
            if (showDebugLogs) Debug.Log("Currently play and pause button active");

            hasBeenSetPrevious = true;
            hasBeenSetNext = false;
            isAnimatingCurrentPart = false;
            shouldStop = false;
            finishedOnce = false;

            if (next_previousI == i && (i + 1 == maxStateCount && i + 1 != maxLineCount))
            {
                finishedOnce = true;
            }
            next_previousI = i;
        }
        
    }

    public bool GetHasFinishedOnce()
    {
        return finishedOnce;
    }

    /// <summary>
    /// Replays button presses one per frame until the highlight reaches the target. Moving forward,
    /// the target is the requested line. Moving back, it is one line earlier: going from 7 to 3
    /// targets 2. When the requested line is already highlighted, the loop does not run. On
    /// backward moves, the helper gives up on the eighth frame in which the highlight sits one past
    /// the target.
    /// </summary>
    private IEnumerator GoToLineDuringPlayHelper(int line)
    {
        Debug.Log(string.Format("Inside the GoToLineDuringPlayHelper nonetheless. Line = {0}.", line));

        // Original fault of this method: missconfigured concurrent updates causing out-of-sync behavior in terms of the line sets. (fixed with adding a checker for checking previous stored neighboring line in SetPreviousAnimation())
        // Addition: before previousDone showed up (meaning it resolved the random line display issue) the method theoretically approached infinite loop. Hence, made a failsafe at previousPossibleDone

        int counter = 0;
        int possiblePreviousDoneCounter = 0;
        // The comparison uses the highlight at the time of the call, so the target is fixed once
        // and does not follow later moves.
        int targetLine = (line < Methods.GetCurrentLinearlyHighlightedLineNumber()) ? line - 1 : line;
        while (Methods.GetCurrentLinearlyHighlightedLineNumber() != targetLine)
        {
            Debug.Log(string.Format("Still performing... since {0} != {1}", Methods.GetCurrentLinearlyHighlightedLineNumber(), targetLine));
            if (line > Methods.GetCurrentLinearlyHighlightedLineNumber())
            {
                SetNextAnimation();
            }
            else
            {
                SetPreviousAnimation();

                // ::>>> PreviousDone
                if (Methods.GetCurrentLinearlyHighlightedLineNumber() - 1 == targetLine)
                {
                    Debug.Log(string.Format("Incrementing PreviousDoneCounter because {0} == {1}", Methods.GetCurrentLinearlyHighlightedLineNumber() - 1, targetLine));
                    possiblePreviousDoneCounter++;
                    if (possiblePreviousDoneCounter > 7)
                    {
                        Debug.Log(string.Format("Stopping because {0} > 7", possiblePreviousDoneCounter));
                        break;
                    }
                }
            }
            counter += 1;
            yield return null;
                
        }
       

        Debug.Log(string.Format("Finished GoToLine Coroutine with {0} iterations.", counter));
    }
    
    /// <summary>
    /// Returns at once; the move plays out over the following frames as Player picks up each
    /// simulated press.
    /// </summary>
    public void GoToLineDuringPlay(int line)
    {
        StartCoroutine(GoToLineDuringPlayHelper(line));
    }

    /// <summary>
    /// Stop is polled every frame. Once per stop (isPlayFinished marks it done) it kills every
    /// coroutine on this object, including go-to-line, and resets the shared playback state.
    /// </summary>
    void Update()
    {
        if (Methods.isStopButtonActive && !Methods.isPlayFinished)
        {
            StopAllCoroutines();
            isMainCoroutingRunning = false;
            // Same cleanup as the end of Player, needed here because StopAllCoroutines keeps
            // Player from reaching it.
            Methods.currentLineErroneous = false;
            Methods.ResetLinearlyHighlightLine();

            Methods.isPlayFinished = true;

            Methods.HidePlayErrorDialog();
            Methods.ResetWarningLineHighlight();
            Methods.ResetHSHighlights();
            Methods.PerformNotificationHighlightFix();

        }
    }
}
