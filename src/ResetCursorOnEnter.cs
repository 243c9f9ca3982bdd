/*
 * Sets the normal cursor whenever the pointer enters this element, using the serialized cursor
 * mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ResetCursorOnEnter : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField] private CursorMode cursorMode;

    
    public void OnPointerEnter(PointerEventData eventData)
    {
        Cursor.SetCursor(Utilities.Constants.NormalCursorTexture, Utilities.Constants.NormalCursorHotSpot, cursorMode);
    }

}
