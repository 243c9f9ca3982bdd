/*
 * Each frame, shows unselectableColorObject exactly while Methods reports the pause button active;
 * Methods is looked up at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class PauseSpecificImageHandler : MonoBehaviour
{
    private Methods Methods;

    public GameObject unselectableColorObject;

    void Start()
    {
        Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
    }

    void Update()
    {
        unselectableColorObject.SetActive(Methods.isPauseButtonActive);
    }
}
