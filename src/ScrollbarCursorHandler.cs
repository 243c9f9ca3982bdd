/*
 * Gives a scrollbar hover and press cursors: while the pointer is over it, Update sets the clicked
 * cursor when a press is held and the click cursor otherwise, every frame. Leaving sets the caret
 * cursor if the codes area is interactable, else the null cursor.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ScrollbarCursorHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] private CursorMode cursorMode;
    private bool isHoldingDown;
    private bool isInArea;

    private Utilities.Methods Methods;
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        isInArea = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isInArea = false;

        bool isInCodesArea = Methods.GetCodesAreaInteractable();
    
        Cursor.SetCursor(isInCodesArea ? Utilities.Constants.CaretCursorTexture : Utilities.Constants.NullCursorTexture, isInCodesArea ? Utilities.Constants.CaretCursorHotSpot : Utilities.Constants.NullCursorHotSpot, cursorMode);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isHoldingDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isHoldingDown = false;
    }

    void Start()
    {
        Methods = GameObject.Find("GUI").GetComponent<Utilities.Methods>();
    }

    void Update()
    {
        // Re-entering with the button still held shows the clicked cursor again, since
        // isHoldingDown survives the exit.
        if (isHoldingDown && isInArea)
        {
            Cursor.SetCursor(Utilities.Constants.ClickedCursorTexture, Utilities.Constants.ClickedCursorHotSpot, cursorMode);
        }
        else if (isInArea)
        {
            Cursor.SetCursor(Utilities.Constants.ClickCursorTexture, Utilities.Constants.ClickCursorHotSpot, cursorMode);
        }
    }
}
