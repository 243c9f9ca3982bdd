/*
 * Draws a fading background band behind the linearly highlighted line, in either the line-number
 * column or the code area depending on this object's name. Every frame, Update watches Methods for
 * a new highlighted line, an error-state change or a notification click, and resets the two hex
 * opacity strings on such a change. It then writes the result of GenerateFillerString to
 * InputFieldToPutTextTo: one entry per line, mostly empty, with markup from Constants on the
 * selected, previous and erroneous lines. Output is cached per field type and returned unchanged
 * while highlighting is paused.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class LinearHighlightManager : MonoBehaviour
{
    public TMP_InputField InputFieldToPutTextTo;

    int previousLineHighlighted;

    int lineCounter = 0;
    int CurrentLineCount;

    /// <summary>
    /// Last results for the number and code fields, returned while highlighting is paused; a single
    /// space before the first build.
    /// </summary>
    private string previous_ret_val_num = " ";
    private string previous_ret_val_text = " ";
    /// <summary>
    /// Two-digit hex alpha strings spliced into the markup; each build passes the selected line's
    /// value and the previous line's value through Methods' hex helpers.
    /// </summary>
    private string PreviouslySelectedLineOpacity = "ad";
    private string CurrentlySelectedLineOpacity = "ad";
    bool previousCurrentLineErroneous;
    /// <summary>
    /// Line kept from a go-to-line click and forced as the selected line on the next build.
    /// </summary>
    int reinstateLine;
    bool shouldReinstateLine;
    string MaxOpacityString = "ad";
    string MinOpacityString = "00";

    private Methods Methods;
    private string HighlightColor;

    private string FillerString;
    private string ret_val;

    private const string NumberFieldType = "Number Field Highlight";
    private int PreviouslySelectedLine;
    private bool generatingNumberLocked;
    private bool generatingTextLocked;

    void Start()
    {
        HighlightColor = gameObject.name == "Number Field Highlight" ? Constants.LineNumberNormalHighlightColor : Constants.CodeTextNormalHighlightColor;

        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    string GenerateFillerString(string type, int selectedLine, string ButtonSource)
    {
        // Cleared on each call and set again only if this call draws the erroneous line, so
        // Methods can tell whether that line is on screen.
        Methods.isHighlightedErroneousLineRendered = false;

        if (Methods.isPausedHighlighting)
        {
            return type == "Number Field Highlight" ? previous_ret_val_num : previous_ret_val_text;
        }

        if (!Methods.isPausedHighlighting)
        {
            generatingNumberLocked = false;
            generatingTextLocked = false;
        }

        if (type == "Number Field Highlight" && generatingNumberLocked)
        {
            return previous_ret_val_num;
        }
        else
        {
            if (generatingTextLocked)
            {
                return previous_ret_val_text;
            }
        }

        lineCounter = 0;
        CurrentLineCount = Methods.GetCurrentLineCount();
        // Takes the neighbour of the selected line on the side it came from. Previous 5 and
        // selected 6 gives 5; previous 8 and selected 6 gives 7; a jump from 2 to 10 gives 9.
        PreviouslySelectedLine = selectedLine + (selectedLine > PreviouslySelectedLine ? -1 : selectedLine == PreviouslySelectedLine ? 0 : 1);

        ret_val = "";

        if (Methods.GetCurrentLinearlyHighlightedLineNumber() < 1)
        {
            return " ";
        }

        // After a finished run, unless stop is active, only the erroneous line is drawn, with
        // warning markup at full opacity.
        if (Methods.GetHasPlayFinishedOnce() && !Methods.isStopButtonActive)
        {
            // The counter runs from 1 to the line count plus one, so 3 lines give 4 entries.
            while (lineCounter++ < CurrentLineCount + 1)
            {
                if (lineCounter == Methods.highlightedErroneousLine)
                {
                    Methods.previouslyHighlightedErroneousLine = Methods.highlightedErroneousLine;
                    Methods.isHighlightedErroneousLineRendered = true;

                    if (type == "Number Field Highlight")
                    {
                        ret_val += Constants.LineHighlightInvisibleMarkdownTextPart1Warning + Constants.MaxHexOpacityValue + Constants.LineHighlightInvisibleMarkdownTextPart2 + "\n";
                    }
                    else
                    {
                        ret_val += Constants.CodeHighlightInvisibleMarkdownTextPart1Warning + Constants.MaxHexOpacityValue + Constants.CodeHighlightInvisibleMarkdownTextPart2 + "\n";

                    }
                }
                else
                {
                    ret_val += "\n";
                }
            }
        }
        else
        {
            // A go-to-line click from an earlier call is applied here: its line becomes the
            // selected one at full brightness, and the previous line starts fully faded.
            if (shouldReinstateLine)
            {
                shouldReinstateLine = false;
                selectedLine = reinstateLine;
                CurrentlySelectedLineOpacity = MaxOpacityString;
                PreviouslySelectedLineOpacity = MinOpacityString;
            }

            // The shared counter on Methods keeps the click flag set until a second call sees it,
            // then resets both.
            if (Methods.GoToLineClicked)
            {
                Methods.LinearHighlightManagerCounter++;

                if (Methods.LinearHighlightManagerCounter > 1)
                {
                    Methods.GoToLineClicked = false;
                    Methods.LinearHighlightManagerCounter = 0;
                }

                reinstateLine = selectedLine;
                shouldReinstateLine = true;
                CurrentlySelectedLineOpacity = MaxOpacityString;
                PreviouslySelectedLineOpacity = MinOpacityString;
            }

            while (lineCounter++ < CurrentLineCount + 1)
            {
                // Branch order sets priority: the selected line beats the erroneous line, which
                // beats the previous line.
                if (lineCounter == selectedLine)
                {
                    // A notification highlight fades the selected line slowly instead of
                    // brightening it.
                    if (Methods.GetIsFromNotificationHighlight())
                    {
                        CurrentlySelectedLineOpacity = Methods.DecrementHexadecimalValueSlowly(CurrentlySelectedLineOpacity);
                    }
                    else
                    {
                        CurrentlySelectedLineOpacity = Methods.IncrementHexadecimalValue(CurrentlySelectedLineOpacity);
                    }

                    if (type == "Number Field Highlight")
                    {
                        // Error markup replaces the normal markup while Methods reports the
                        // current line as erroneous.
                        if (Methods.currentLineErroneous)
                        {
                            ret_val += Constants.LineHighlightInvisibleMarkdownTextPart1Error + CurrentlySelectedLineOpacity + Constants.LineHighlightInvisibleMarkdownTextPart2 + "\n";
                        }
                        else
                        {
                            ret_val += Constants.LineHighlightInvisibleMarkdownTextPart1 + CurrentlySelectedLineOpacity + Constants.LineHighlightInvisibleMarkdownTextPart2 + "\n";
                        }
                    }
                    else
                    {
                        if (Methods.currentLineErroneous)
                        {
                            ret_val += Constants.CodeHighlightInvisibleMarkdownTextPart1Error + CurrentlySelectedLineOpacity + Constants.CodeHighlightInvisibleMarkdownTextPart2 + "\n";
                        }
                        else
                        {
                            ret_val += Constants.CodeHighlightInvisibleMarkdownTextPart1 + CurrentlySelectedLineOpacity + Constants.CodeHighlightInvisibleMarkdownTextPart2 + "\n";
                        }
                    }
                }
                else if (lineCounter == Methods.highlightedErroneousLine)
                {
                    Methods.previouslyHighlightedErroneousLine = Methods.highlightedErroneousLine;
                    Methods.isHighlightedErroneousLineRendered = true;

                    if (type == "Number Field Highlight")
                    {
                        ret_val += Constants.LineHighlightInvisibleMarkdownTextPart1Warning + Constants.MaxHexOpacityValue + Constants.LineHighlightInvisibleMarkdownTextPart2 + "\n";
                    }
                    else
                    {
                        ret_val += Constants.CodeHighlightInvisibleMarkdownTextPart1Warning + Constants.MaxHexOpacityValue + Constants.CodeHighlightInvisibleMarkdownTextPart2 + "\n";
                    }
                }
                else if (lineCounter == PreviouslySelectedLine)
                {
                    // For a notification highlight the previous line is left blank rather than
                    // faded.
                    if (Methods.GetIsFromNotificationHighlight())
                    {
                        ret_val += "\n";
                    }
                    else
                    {
                        PreviouslySelectedLineOpacity = Methods.DecrementHexadecimalValue(PreviouslySelectedLineOpacity);

                        if (type == "Number Field Highlight")
                        {
                            ret_val += Constants.LineHighlightInvisibleMarkdownTextPart1 + PreviouslySelectedLineOpacity + Constants.LineHighlightInvisibleMarkdownTextPart2 + "\n";
                        }
                        else
                        {
                            ret_val += Constants.CodeHighlightInvisibleMarkdownTextPart1 + PreviouslySelectedLineOpacity + Constants.CodeHighlightInvisibleMarkdownTextPart2 + "\n";
                        }
                    }
                }
                else
                {
                    ret_val += "\n";
                }
            }
        }

        // Cached by field type so a paused frame can return it.
        if (type == "Number Field Highlight")
        {
            previous_ret_val_num = ret_val;
            generatingNumberLocked = Methods.isPausedHighlighting;
        }
        else
        {
            previous_ret_val_text = ret_val;
            generatingTextLocked = Methods.isPausedHighlighting;
        }

        return ret_val;
    }

    void Update()
    {
        // In notification mode, a new line or a click resets both opacities to full and clears the
        // click switch.
        if (Methods.GetIsFromNotificationHighlight())
        {
            if (previousLineHighlighted != Methods.GetLinearlyHighlightedLineNumber() || Methods.GetNotificationClickSwitch())
            {
                previousLineHighlighted = Methods.GetLinearlyHighlightedLineNumber();
                Methods.SetNotificationClickSwitch(false);

                PreviouslySelectedLineOpacity = MaxOpacityString;
                CurrentlySelectedLineOpacity = MaxOpacityString;
            }
        }
        else
        {
            // Otherwise the old line inherits the current opacity, so its fade starts from the
            // bright line's level, and the new line starts at full.
            if (previousLineHighlighted != Methods.GetLinearlyHighlightedLineNumber() || previousCurrentLineErroneous != Methods.currentLineErroneous)
            {
                previousCurrentLineErroneous = Methods.currentLineErroneous;
                previousLineHighlighted = Methods.GetLinearlyHighlightedLineNumber();
                PreviouslySelectedLineOpacity = CurrentlySelectedLineOpacity;
                CurrentlySelectedLineOpacity = MaxOpacityString;
            }
        }

        // Passes the object name as the field type, so the number column's object must be named
        // exactly "Number Field Highlight".
        InputFieldToPutTextTo.text = GenerateFillerString(gameObject.name, Methods.GetCurrentLinearlyHighlightedLineNumber(), Methods.GetExecutedButton());
    }
}
