/*
 * Mirrors the source object's TextMeshPro text onto this object's own text component, copying it
 * anew every frame in Update.
 */
using UnityEngine;
using TMPro;

public class UnconditionalTextClonerNoInputField : MonoBehaviour
{
    public GameObject sourceObject;
    private TextMeshProUGUI sourceText;
    private TextMeshProUGUI ownText;

    void Start()
    { 
        sourceText = sourceObject.GetComponent<TextMeshProUGUI>();
        ownText = this.GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        ownText.text = sourceText.text;
    }
}
