using UnityEngine;

/// <summary>
/// Overwrites the input field's text once at Start, which also fires its onValueChanged listeners.
/// </summary>
public class InitialSetInputFieldText : MonoBehaviour
{
	public string textToSet;

	// Start is called before the first frame update
	void Start()
	{
		gameObject.GetComponent<TMPro.TMP_InputField>().text = textToSet;
	}
}
