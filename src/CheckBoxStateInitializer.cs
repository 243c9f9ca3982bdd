using UnityEngine;

public class CheckBoxStateInitializer : MonoBehaviour
{
    private GameObject checkImageObject;

    private Utilities.Methods Methods;

    /// <summary>
    /// Initially sets the check box image based on the name of the object.
    /// It retrieves the user preferences for different check box types and sets the active state of the check box image accordingly.
    /// 
    /// This is to get the right state of the checkboxes when the game begins.
    /// </summary>
    private void InitiallySetCheckBoxImage()
    {
        switch (this.transform.name)
        {
            //Always Center LaTeX Output
            case "LVP Center Check Box":
                checkImageObject.SetActive((bool)UserPreferences.GetValue("isLVPCentralized"));
                break;

            //Always Center PDP
            case "PDP Center Check Box (Vertical)":
                checkImageObject.SetActive((bool)UserPreferences.GetValue("isPDPCentralizedVertical"));
                break;

            //Always Center Middle of Line (Horizontal)
            case "PDP Center Check Box (Horizontal)":
                checkImageObject.SetActive((bool)UserPreferences.GetValue("isPDPCentralizedHorizontal"));
                break;
        }
    }

    /// <summary>
    /// This is called twice at first: when the objects spawn, and when the Parser is executed.
    /// </summary>
    private void FixNodePositionsAfterUpdate()
    {
        Methods.RecalculateCenteredNodePositions();
        Methods.UpdateNodePositions();
    }

    /// <summary>
    /// Preferences are initialised here in Awake, before the check images read them, so the casts
    /// have values.
    /// </summary>
    void Awake()
    {
        //Take the amount of centered nodes and pre-calculate their locations
        checkImageObject = this.transform.Find("Check Box Button").transform.Find("Image").gameObject;

        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();

        // Every check box runs this, so preferences are initialised and positions recomputed once
        // per box.
        Methods.InitializeUserPreferences();
        InitiallySetCheckBoxImage();
        FixNodePositionsAfterUpdate();
    }
}
