/*
 * Mirrors the source field into the synced field through
 * Methods.GenerateHighlightedBasedOnSetLineNumber. The copy is rebuilt on each source edit, and
 * whenever Methods' character-highlighted line number changes, which Update polls each frame. Such
 * a change also runs the go-to-line action for that line.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class CharacterHighlightSyncManager : MonoBehaviour
{
    public TMP_InputField InputFieldToSync;
    public TMP_InputField InputFieldSource;

    /// <summary>
    /// Starts at 0, so any nonzero line set before the first frame triggers a rebuild.
    /// </summary>
    int previousLineHighlighted;
    private Methods Methods;
    private string HighlightColor;

    void Start()
    {
        // An object named "Number Field Highlight" gets the line-number colour; every other object
        // gets the lighter code colour.
        HighlightColor = gameObject.name == "Number Field Highlight" ? Constants.LineNumberNormalHighlightColor : Constants.CodeTextNormalHighlightColorLighter;

        InputFieldSource.onValueChanged.AddListener(OnInputValueChanged);
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    void OnInputValueChanged(string str)
    {
        InputFieldToSync.text = Methods.GenerateHighlightedBasedOnSetLineNumber(str, HighlightColor);
    }

    public void HighlightErrorLine(int LineNumber)
    {
        Methods.SetCharHighlightedLineNumber(LineNumber);
        Methods.EffectivelyExecuteGoToLineButton(LineNumber);
    }

    void Update()
    {
        if (previousLineHighlighted != Methods.GetCharacterHighlightedLineNumber())
        {
            previousLineHighlighted = Methods.GetCharacterHighlightedLineNumber();
            InputFieldToSync.text = Methods.GenerateHighlightedBasedOnSetLineNumber(InputFieldSource.text, HighlightColor);
            Methods.EffectivelyExecuteGoToLineButton(previousLineHighlighted);
        }
    }
}
