/*
 * Drives the mouse cursor and click handling for one UI button, identified by its GameObject name.
 * Awake looks up the shared Methods state and picks the IButtonHandler that matches the name. A
 * click runs that handler, and holding Previous or Next for half a second repeats it every frame
 * until release. Pointer enter and exit set isInArea, and while it is true Update re-applies the
 * cursor every frame from the button's name and the Methods flags, with a blocked cursor where the
 * button cannot act. Three clicks within one second also show a fast-click notice unless paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Utilities;

public class CommandsClickAndCursorHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler,
  IPointerDownHandler, IPointerUpHandler {
  
  //even though some have separate objects, just extends the check to that all under
  private string[] isInAreaResetArray = {"Load Preset File Button",
    "Credits Button", "Sample Codes Page Close Button",
    "File 1", "File 2", "File 3", "File 4", "File 5", "File 6",
    "Load Page OK Close Button", "Load Page Close Button",
    "Generic Page Close Button", "Show User Manual Guide Button",
    "Terms of Service Page Open Button", "Credits Page Close Button",
    "Load Custom File Button", "Save to File Button" };
  
  /// <summary>
  /// Optional; when unassigned, rapid clicks show nothing. When set, it needs a DialogFader
  /// component, whose OnEnable is called directly.
  /// </summary>
  public GameObject FastClickNotificationObject;
  /// <summary>
  /// Times of recent clicks, pruned on every click to those within clickDetectionTimeframe of the
  /// newest one.
  /// </summary>
  private List<float> clickTimes = new List<float>();

  /// <summary>
  /// Never assigned here, so it keeps the enum default, CursorMode.Auto, the same mode passed
  /// explicitly for the blocked cursor.
  /// </summary>
  private CursorMode cursorMode;
  /// <summary>
  /// Seconds a press must last before HoldActionCoroutine starts repeating the action.
  /// </summary>
  private float holdDelay = 0.5f;
  /// <summary>
  /// Set by pointer down and cleared by pointer up; both Update and the hold loop read it.
  /// </summary>
  private bool isHoldingDown = false;
  /// <summary>
  /// True between pointer enter and exit, and also cleared after a click on a button listed in
  /// isInAreaResetArray. Update only changes the cursor while it is true.
  /// </summary>
  private bool isInArea = false;

  private IButtonHandler ButtonActionHandler;
  private Methods Methods;
  /// <summary>
  /// Three clicks whose times all fall within clickDetectionTimeframe, one second, trigger the
  /// fast-click notice.
  /// </summary>
  private const int rapidClickThreshold = 3;
  private const float clickDetectionTimeframe = 1f;
  /// <summary>
  /// Handle of the running hold loop so OnPointerUp can stop it; each press replaces it with a new
  /// one.
  /// </summary>
  private Coroutine holdCoroutine;

  /// <summary>
  /// Awake runs before any pointer event, so Methods and ButtonActionHandler are resolved by the
  /// time OnPointerEnter and Update read them.
  /// </summary>
  void Awake() {
    Cursor.SetCursor(Constants.NormalCursorTexture, Constants.NormalCursorHotSpot, cursorMode);
    InstantiateButtonActionHandler();
  }

  public void OnPointerEnter(PointerEventData eventData) {
    isInArea = true;

    // Pause and Stop can only act during playback, so outside it they get the blocked cursor.
    if (gameObject.name == "Pause Button" || gameObject.name == "Stop Button") {
      if (!Methods.isPlayButtonActive) {
        //It's not interactable anyway so block clicks
        Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
        return;
      }
      Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
      return;
    }
    
    if (gameObject.name == "Previous Slide Button") {
      // Slide 1 has no previous slide and MaxSlidesCount has no next one, so those ends show the
      // blocked cursor.
      if (Methods.currentSlideCounter == 1) {
        //It's not interactable anyway so block clicks
        Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
        return;
      }
      Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
      return;
    }
    if (gameObject.name == "Next Slide Button") {
      
      if (Methods.currentSlideCounter == Constants.MaxSlidesCount) {
        //It's not interactable anyway so block clicks
        Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
        return;
      }
      Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
      return;
    }

    if (gameObject.name == "Previous Button" || gameObject.name == "Next Button" || gameObject.name == "Go To Line Button") {
      if (Methods.isPauseButtonActive) {
        //interactable[1] means it's paused, so block clicks to allow only on letting through the clicks sample code button
        Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
        return;
      }
      Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
      return;
    }

    // Any name not matched above gets the plain click cursor.
    Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
  }

  public void OnPointerExit(PointerEventData eventData) {
    isInArea = false;
    // Restores the normal cursor whatever the button state was on entry.
    Cursor.SetCursor(Constants.NormalCursorTexture, Constants.NormalCursorHotSpot, cursorMode);
  }
  
  private void EnableFastClickNotification()
  {
    if (FastClickNotificationObject != null)
    {
      FastClickNotificationObject.SetActive(true);
      // Called directly because SetActive(true) on an object that is already active does not run
      // OnEnable again, so the fader's enable logic runs on each burst even while the notice is
      // still showing.
      FastClickNotificationObject.GetComponent<DialogFader>().OnEnable();
    }
  }

  public void OnPointerClick(PointerEventData eventData) {
    Debug.Log("Clicking on '" + transform.name + "'.");

    // Example: clicks at 0.2, 0.6 and 1.1 s all pass the filter t > 0.1 and make three, so the
    // notice shows. Clicks at 0.0, 0.5 and 1.2 s keep only 0.5 and 1.2, which is two. The filter
    // is strict, so a click exactly one second old is dropped.
    float currentTime = Time.time;
    clickTimes.Add(currentTime);

    // Remove clicks that are outside the timeframe
    clickTimes = clickTimes.Where(t => t > currentTime - clickDetectionTimeframe)
                           .ToList();

    // Clearing means the next notice needs three fresh clicks; a fourth click right after a burst
    // does not trigger it again on its own.
    if (clickTimes.Count >= rapidClickThreshold)
    {
      clickTimes.Clear();
      
      //only instantiate this fast click notification whenever not paused
      if (!Methods.isPauseButtonActive)
      {
        EnableFastClickNotification();
      }
    }
    
    // Names without a matching handler leave this null, so their clicks only count toward the
    // rapid-click check.
    if (ButtonActionHandler != null) {
      ButtonActionHandler.Execute();

      // Resets to the normal cursor after the action. For names in isInAreaResetArray, isInArea is
      // also cleared so Update does not switch back to the click cursor until the pointer enters
      // again.
      Cursor.SetCursor(Constants.NormalCursorTexture, Constants.NormalCursorHotSpot, cursorMode);

      //even though some have separate objects, just extends the check to that all under
      if (Array.Exists(isInAreaResetArray, element => element == transform.name))
      {
        isInArea = false;
      }

    }
  }

  public void OnPointerDown(PointerEventData eventData) {
    // Each press starts a new hold loop; OnPointerUp stops it, and the loop also ends on its own
    // once isHoldingDown is false.
    isHoldingDown = true;
    holdCoroutine = StartCoroutine(HoldActionCoroutine());
  }

  public void OnPointerUp(PointerEventData eventData) {
    isHoldingDown = false;
    if (holdCoroutine != null) {
      StopCoroutine(holdCoroutine);
      holdCoroutine = null;
    }
  }

  private void Update() {
    
    // Runs every frame so the cursor follows state changes in Methods while the pointer rests on
    // the button, such as playback starting or the slide counter reaching an end.
    if (isHoldingDown && isInArea) {

      if (gameObject.name == "Pause Button" || gameObject.name == "Stop Button") {
        if (!Methods.isPlayButtonActive) {
          //It's not interactable anyway so block clicks
          Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
          return;
        }
        // While held, Pause, Stop and unlisted buttons show the pressed cursor, but the slide
        // buttons and Previous, Next and Go To Line keep the click cursor.
        Cursor.SetCursor(Constants.ClickedCursorTexture, Constants.ClickedCursorHotSpot, cursorMode);
        return;
      }
      
      if (gameObject.name == "Previous Slide Button") {
        if (Methods.currentSlideCounter == 1) {
          //It's not interactable anyway so block clicks
          Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
          return;
        }
        Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
        return;
      }
      if (gameObject.name == "Next Slide Button") {
      
        if (Methods.currentSlideCounter == Utilities.Constants.MaxSlidesCount) {
          //It's not interactable anyway so block clicks
          Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
          return;
        }
        Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
        return;
      }
      
      if (gameObject.name == "Previous Button" || gameObject.name == "Next Button" || gameObject.name == "Go To Line Button") {
        if (Methods.isPauseButtonActive) {
          //interactable[1] means it's paused, so block clicks to allow only on letting through the clicks sample code button
          Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
          return;
        }
        Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
        return;
      }

      Cursor.SetCursor(Constants.ClickedCursorTexture, Constants.ClickedCursorHotSpot, cursorMode);
      
    } else {
      
      // Not held but still inside: the same checks as OnPointerEnter, repeated so the cursor stays
      // correct after a release or a state change.
      if (isInArea) {
        
        if (gameObject.name == "Pause Button" || gameObject.name == "Stop Button") {
          if (!Methods.isPlayButtonActive) {
            //It's not interactable anyway so block clicks
            Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
            return;
          }
          Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
          return;
        }
        
        if (gameObject.name == "Previous Slide Button") {
          if (Methods.currentSlideCounter == 1) {
            //It's not interactable anyway so block clicks
            Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
            return;
          }
          Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
          return;
        }
        if (gameObject.name == "Next Slide Button") {
      
          if (Methods.currentSlideCounter == Utilities.Constants.MaxSlidesCount) {
            //It's not interactable anyway so block clicks
            Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
            return;
          }
          Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
          return;
        }

        if (gameObject.name == "Previous Button" || gameObject.name == "Next Button" || gameObject.name == "Go To Line Button") {
          if (Methods.isPauseButtonActive) {
            //interactable[1] means it's paused, so block clicks to allow only on letting through the clicks sample code button
            Cursor.SetCursor(Constants.NullCursorTexture, Constants.NullCursorHotSpot, CursorMode.Auto);
            return;
          }
          Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
          return;
        }

        Cursor.SetCursor(Constants.ClickCursorTexture, Constants.ClickCursorHotSpot, cursorMode);
      }
    }
  }

  /// <summary>
  /// Waits holdDelay, then runs the action once per frame while held. For example, holding for 1.5
  /// s at 60 frames per second gives about 60 repeats after the half-second delay. isInArea is not
  /// checked, so only isHoldingDown ends the repeats.
  /// </summary>
  IEnumerator HoldActionCoroutine() {
    yield return new WaitForSeconds(holdDelay);
    while (isHoldingDown) {
      ExecuteHoldAction();
      yield return null;
    }
  }

  void ExecuteHoldAction() {

    // Only Previous and Next repeat on hold; other buttons act on click alone.
    if (transform.name == "Previous Button" || transform.name == "Next Button")
    {
      ButtonActionHandler.Execute();
    }
  }

  /// <summary>
  /// Maps this object's name to its IButtonHandler. Some handlers are fetched from other objects by
  /// tag, and others from this object. The tagged objects must exist when Awake runs, and a missing
  /// component leaves the handler null.
  /// </summary>
  private void InstantiateButtonActionHandler() {
    
    // Every cursor check reads Methods, so it is resolved before the switch, including for unknown
    // names.
    if (Methods == null)
    {
      Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    switch (transform.name) {
      
      case "Play Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Play Button").GetComponent<PlayButtonHandler>();
        break;
      case "Pause Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Pause Button").GetComponent<PauseButtonHandler>();
        break;
      case "Stop Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Stop Button").GetComponent<StopButtonHandler>();
        break;
      
      case "Previous Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Previous Button").GetComponent<PreviousButtonHandler>();
        break;
      case "Next Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Next Button").GetComponent<NextButtonHandler>();
        break;
      
      case "Go To Line Button":
        // The tag here differs from the button name.
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Go To Line").GetComponent<GoToLineButtonHandler>();
        break;
      
      case "Load Custom File Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Load Custom File Button").GetComponent<LoadCustomFileButtonHandler>();
        break;

      case "Load Preset File Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Load Preset File Button").GetComponent<LoadPresetFileButtonHandler>();
        break;
      
      case "Save to File Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Save to File Button").GetComponent<SaveToFileButtonHandler>();
        break;
      
      case "Credits Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Credits Button").GetComponent<CreditsButtonHandler>();
        break;
      
      case "Notification Area Button":
        // The tag here differs from the button name.
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Notification Button Area").GetComponent<NotificationClickHandler>();
        break;
      
      case "Credits Page Close Button":
        ButtonActionHandler = GameObject.FindGameObjectWithTag("Credits Page Close Button").GetComponent<CreditPageCloseButtonHandler>();
        break;
      
      // These names share one handler type taken from this object, so each check box needs its own
      // component.
      case "LVP Center Check Box":
      case "PDP Center Check Box":
      case "PDP Center Check Box (Vertical)":
      case "PDP Center Check Box (Horizontal)":
        ButtonActionHandler = gameObject.GetComponent<CheckBoxHandler>();
        break;
      
      case "Main Minimize Button":
        ButtonActionHandler = gameObject.GetComponent<MainMinimizeButtonHandler>();
        break;

      case "Main Close Button":
        ButtonActionHandler = gameObject.GetComponent<MainCloseButtonHandler>();
        break;
      
      case "Sample Codes Page Close Button":
        ButtonActionHandler = gameObject.GetComponent<SamplesCodesPageCloseButtonHandler>();
        break;
      
      // Each file button uses the SampleFileButtonHandler on its own object.
      case "File 1":
      case "File 2": 
      case "File 3": 
      case "File 4": 
      case "File 5": 
      case "File 6":
        ButtonActionHandler = gameObject.GetComponent<SampleFileButtonHandler>();
        break;

      case "Load Page OK Close Button": 
      case "Load Page Close Button": 
        ButtonActionHandler = gameObject.GetComponent<LoadPageCloseButtonHandler>();
        break;
      
      case "Generic Page Close Button": 
        ButtonActionHandler = gameObject.GetComponent<GenericPageCloseButtonHandler>();
        break;

      case "Generic Page Open Button": 
        ButtonActionHandler = gameObject.GetComponent<GenericPageOpenButtonHandler>();
        break;
      
      case "Previous Slide Button": 
      case "Next Slide Button": 
        ButtonActionHandler = gameObject.GetComponent<SlideButtonHandler>();
        break;
      
      case "Show User Manual Guide Button": 
      case "Terms of Service Page Open Button": 
        ButtonActionHandler = gameObject.GetComponent<GenericPageOpenButtonHandler>();
        break;

      default:
        // Unknown names are only logged, and ButtonActionHandler stays null.
        print("NOT FOUND '" + transform.name + "'!");
        break;
    }
  }
}
