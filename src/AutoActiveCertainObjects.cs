/*
 * On Awake, activates each non-null object listed in objectsToActivate and skips null entries.
 */
using UnityEngine;

public class AutoActiveCertainObjects : MonoBehaviour
{
    public GameObject[] objectsToActivate;

    void Awake()
    {
        foreach (GameObject obj in objectsToActivate)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
        }
    }
}
