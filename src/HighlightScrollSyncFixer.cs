/*
 * Scrolls a text field so the linearly highlighted line stays in view after a go-to-line, next or
 * previous action. FixHighlightScrollSync acts only while one of Methods' three button flags is
 * set, and clears them at once so each action is handled a single time. It then measures the
 * per-line height and sets both the scrollbar value and the text's anchored y from the highlighted
 * line's place among all lines. A final step clamps y to the scrollable range. Methods is looked
 * up in Start.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class HighlightScrollSyncFixer : MonoBehaviour
{
    public TMP_InputField InputFieldSource;
    public Scrollbar Scrollbar;

    /// <summary>
    /// Per-line scroll step in pixels; replaced by measured text height divided by line count
    /// before each use.
    /// </summary>
    float scrollUpdate = 29.344f;
    /// <summary>
    /// Lines of margin kept between the highlighted line and the top or bottom edge of the view.
    /// </summary>
    int topLineVisualHotspot = 4;
    int bottomLineVisualHotspot = 4;
    float currentLinearlyHighlightedLine;
    int currentNewlineCount;
    int previousLinearlyHighlightedLine;

    readonly Vector2 defaultAnchoredPosition = new Vector2(0f, 0f);
    private Methods Methods;
    private Vector2 endAnchoredPosition;

    void RecomputeScrollUpdateAndLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(InputFieldSource.textComponent.rectTransform);
        float textHeight = InputFieldSource.textComponent.preferredHeight;
        // Example: a preferred height of 600 over 20 lines gives a 30-pixel step.
        scrollUpdate = textHeight / Methods.GetCurrentLineCount();
    }

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    private float GetMaximumAnchorPositionY()
    {
        float contentHeight = InputFieldSource.textComponent.preferredHeight;
        float visibleHeight = InputFieldSource.textViewport.rect.height;

        // How far the text can move before its end reaches the viewport bottom: 800 of content in
        // a 440 viewport gives 360, and text shorter than the viewport gives 0.
        return Mathf.Max(0, contentHeight - visibleHeight);
    }

    public void ResetHighlightScrollSync()
    {
        InputFieldSource.textComponent.rectTransform.anchoredPosition = Vector2.zero;
    }

    public void FixHighlightScrollSync()
    {
        if (Methods.isGTLAButtonActive || Methods.isNextButtonActive || Methods.isPrevButtonActive)
        {
            ResetBoolSwitchesAfterDelay();
            RecomputeScrollUpdateAndLayout();

            // While paused, the flags are already cleared and nothing moves, not even the final
            // clamp.
            if (Methods.isPausedHighlighting)
            {
                return;
            }

            currentNewlineCount = Methods.GetCurrentLineCount();
            previousLinearlyHighlightedLine = (int)currentLinearlyHighlightedLine;
            currentLinearlyHighlightedLine = Methods.GetCurrentLinearlyHighlightedLineNumber();
            int currentCharLineNumber = Methods.CharacterHighlightedLineNumber;

            Scrollbar.value = currentNewlineCount <= 15 ? 0f : (currentLinearlyHighlightedLine - (15 - (currentLinearlyHighlightedLine == currentNewlineCount ? 0 : topLineVisualHotspot))) / (currentNewlineCount - 15);

            if (currentLinearlyHighlightedLine <= 15 - topLineVisualHotspot && currentLinearlyHighlightedLine > 0)
            {
                InputFieldSource.textComponent.rectTransform.anchoredPosition = defaultAnchoredPosition;
            }
            else if (currentLinearlyHighlightedLine > 15 - topLineVisualHotspot && currentLinearlyHighlightedLine < currentNewlineCount - topLineVisualHotspot)
            {
                InputFieldSource.textComponent.rectTransform.anchoredPosition =
                    new Vector2(InputFieldSource.textComponent.rectTransform.anchoredPosition.x,
                                       InputFieldSource.textComponent.rectTransform.anchoredPosition.y + scrollUpdate > GetMaximumAnchorPositionY() ? GetMaximumAnchorPositionY() : InputFieldSource.textComponent.rectTransform.anchoredPosition.y + scrollUpdate);
            }
            else if (currentLinearlyHighlightedLine + bottomLineVisualHotspot > currentNewlineCount && currentLinearlyHighlightedLine <= currentNewlineCount)
            {
                InputFieldSource.textComponent.rectTransform.anchoredPosition = new Vector2(0, GetMaximumAnchorPositionY());
            }
            else if (currentNewlineCount - Methods.GetCaretPositionedLineNumberAsArray()[0] <= topLineVisualHotspot && currentCharLineNumber == 0)
            {
                InputFieldSource.textComponent.rectTransform.anchoredPosition = new Vector2(0, GetMaximumAnchorPositionY());
            }
        }

        // Runs on every call that gets here, including calls with no flag set, so the text never
        // rests past the maximum.
        InputFieldSource.textComponent.rectTransform.anchoredPosition =
            new Vector2(InputFieldSource.textComponent.rectTransform.anchoredPosition.x,
                               (InputFieldSource.textComponent.rectTransform.anchoredPosition.y > GetMaximumAnchorPositionY() ? GetMaximumAnchorPositionY() : InputFieldSource.textComponent.rectTransform.anchoredPosition.y));
    }

    /// <summary>
    /// Clears all three flags, so a later call with no new action only clamps.
    /// </summary>
    void ResetBoolSwitchesAfterDelay()
    {
        Methods.isGTLAButtonActive = false;
        Methods.isNextButtonActive = false;
        Methods.isPrevButtonActive = false;
    }
}
