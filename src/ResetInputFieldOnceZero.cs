/*
 * Records the code field text's anchored position at Start. Each frame the scrollbar's size is
 * exactly 1, so that the handle fills the track, it snaps the text back there, undoing any
 * leftover scroll offset.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class ResetInputFieldOnceZero : MonoBehaviour
{
    public TMP_InputField lineNumberInputField;
    public TMP_InputField codeAreaInputField;
    public Scrollbar scrollbar;
    Vector2 initialAnchoredPosition;

    void Start()
    {
        initialAnchoredPosition = codeAreaInputField.textComponent.rectTransform.anchoredPosition;
    }

    void Update()
    {
        SyncWithLineNumber();
    }

    private void SyncWithLineNumber()
    {
        if (scrollbar.size == 1f)
        {
            codeAreaInputField.textComponent.rectTransform.anchoredPosition = initialAnchoredPosition;
        }
    }
}
