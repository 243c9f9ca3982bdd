/*
 * Swaps the mouse cursor when the pointer enters or leaves this UI element. On enter it shows the
 * caret cursor only when the codes area is interactable or the element is the go-to-line input
 * field, and the null cursor otherwise; on exit it restores the normal cursor. The shared GUI
 * Methods component is looked up by name in Start and read for interactability and button flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CaretCursorHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private CursorMode cursorMode;

    private Utilities.Methods Methods;

    public void OnPointerEnter(PointerEventData eventData)
    {
        bool isInCodesArea = Methods.GetCodesAreaInteractable();
        bool isGoToLineInputField = this.transform.name == "Go To Line Inputfield";

        Texture2D cursorTexture;
        Vector2 cursorHotSpot;

        // With both pause and play flags set, the null cursor wins even over the codes area.
        if (Methods.isPauseButtonActive && Methods.isPlayButtonActive)
        {
            cursorTexture = Utilities.Constants.NullCursorTexture;
            cursorHotSpot = Utilities.Constants.NullCursorHotSpot;
        }
        else if (isInCodesArea || isGoToLineInputField)
        {
            cursorTexture = Utilities.Constants.CaretCursorTexture;
            cursorHotSpot = Utilities.Constants.CaretCursorHotSpot;
        }
        else
        {
            cursorTexture = Utilities.Constants.NullCursorTexture;
            cursorHotSpot = Utilities.Constants.NullCursorHotSpot;
        }

        Cursor.SetCursor(cursorTexture, cursorHotSpot, cursorMode);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Cursor.SetCursor(Utilities.Constants.NormalCursorTexture, Utilities.Constants.NormalCursorHotSpot, cursorMode);
    }

    void Start()
    {
        Methods = GameObject.Find("GUI").GetComponent<Utilities.Methods>();
    }
}
