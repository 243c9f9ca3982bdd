/*
 * Calls Methods.ResetNodesUntilPlayStopped on both enable and disable, and Methods.ResetNodes
 * every frame while enabled.
 */
using UnityEngine;
using Utilities;

public class ResetNodesOnDisable : MonoBehaviour
{
    public Methods Methods;

    void OnDisable()
    {
        Methods.ResetNodesUntilPlayStopped();
    }

    void OnEnable()
    {
        Methods.ResetNodesUntilPlayStopped();
    }

    void Update()
    {
        Methods.ResetNodes();
    }
}
