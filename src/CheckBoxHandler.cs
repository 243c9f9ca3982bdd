using UnityEngine;

public class CheckBoxHandler : MonoBehaviour, IButtonHandler
{
    private GameObject checkImageObject;

    private CheckBoxStateInitializer CheckBoxStateInitializer;
    private bool currentBooleanValue;

    private Utilities.Methods Methods;

    /// <summary>
    /// Executes the button press based on the current transform name.
    /// This method switches between different checkboxes and updates their corresponding values using the UserPreferences class.
    /// After processing the checkbox, it fixes the node positions after the update.
    /// </summary>
    public void Execute()
    {
        string name = this.transform.name;

        switch (name)
        {
            //Always Center LaTeX Output
            case "LVP Center Check Box":
                // The cast assumes the key already holds a bool, which InitializeUserPreferences
                // is expected to set up.
                currentBooleanValue = (bool)UserPreferences.GetValue("isLVPCentralized");
                UserPreferences.SetValue("isLVPCentralized", !currentBooleanValue);
                checkImageObject.SetActive(!currentBooleanValue);
                break;

            //Always Center PDP
            case "PDP Center Check Box (Vertical)":
                currentBooleanValue = (bool)UserPreferences.GetValue("isPDPCentralizedVertical");
                UserPreferences.SetValue("isPDPCentralizedVertical", !currentBooleanValue);
                checkImageObject.SetActive(!currentBooleanValue);
                break;

            //Always Center Middle of Line (Horizontal)
            case "PDP Center Check Box (Horizontal)":
                currentBooleanValue = (bool)UserPreferences.GetValue("isPDPCentralizedHorizontal");
                UserPreferences.SetValue("isPDPCentralizedHorizontal", !currentBooleanValue);
                checkImageObject.SetActive(!currentBooleanValue);
                break;

            // An unknown name changes no preference, but node positions are still recomputed
            // below.
            default:
                Debug.Log($"Checkbox for '{this.transform.name}' not found!"); 
                break;
        }

        FixNodePositionsAfterUpdate();
    }

    /// <summary>
    /// Fixes the positions of the nodes after an update.
    /// This is done by recalculating the positions of the centered nodes and then updating the node positions.
    /// To be used after each change in centering preference.
    /// </summary>
    private void FixNodePositionsAfterUpdate()
    {
        // Centered positions must be recomputed before nodes are moved, or they move to the old
        // centering.
        Methods.RecalculateCenteredNodePositions();
        Methods.UpdateNodePositions();
    }

    void Awake()
    {
        this.CheckBoxStateInitializer = this.gameObject.GetComponent<CheckBoxStateInitializer>();
        // Assumes a child "Check Box Button" with a child "Image"; if either is missing Find
        // returns null and this throws.
        checkImageObject = this.transform.Find("Check Box Button").transform.Find("Image").gameObject;
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
    }
}
