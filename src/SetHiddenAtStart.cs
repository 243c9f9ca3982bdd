/*
 * Deactivates its own GameObject once, in Start.
 */
using UnityEngine;

public class SetHiddenAtStart : MonoBehaviour
{
    void Start()
    {
        this.gameObject.SetActive(false);
    }
}
