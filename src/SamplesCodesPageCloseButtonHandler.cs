using UnityEngine;
using Utilities;

/// <summary>
/// Securely closes the windows containing the preset sample codes and hides them from the user's view.
/// </summary>
public class SamplesCodesPageCloseButtonHandler : MonoBehaviour, IButtonHandler
{
    public void Execute()
    {
        // FindGameObjectWithTag only finds active objects, so the window must still be shown when
        // this runs.
        GameObject.FindGameObjectWithTag("Sample Codes Window").SetActive(false);
    }
}
