/*
 * Each frame, copies the source field text's vertical anchored position onto the synced field's
 * text while keeping its own x, so both scroll together.
 */
using TMPro;
using UnityEngine;
using Utilities;

public class TextAreaScrollSyncer : MonoBehaviour
{
    public TMP_InputField InputFieldToSync;
    public TMP_InputField InputFieldSource;

    void Update()
    {
        SyncWithLineNumber();
    }

    private void SyncWithLineNumber()
    {
        InputFieldToSync.textComponent.rectTransform.anchoredPosition =
            new Vector2(InputFieldToSync.textComponent.rectTransform.anchoredPosition.x,
                               InputFieldSource.textComponent.rectTransform.anchoredPosition.y);
    }
}
