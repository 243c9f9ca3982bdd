using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Shows or hides every child of clickableTextObjectsParent together, depending on whether the
/// notification text matches the pattern.
/// </summary>
public class ClickableNotificationAreaTextHandler : MonoBehaviour
{
	public GameObject clickableTextObjectsParent;
	
	//A cached version of the actual GameObjects inside clickableTextObjectsParent for better efficiency whenever toggling showing/hiding
	private GameObject[] clickableTextObjects;

	private static string ErrorNotificationColor = Utilities.Constants.ErrorNotificationColor + ">";
	private static string SystemBracketColor = Utilities.Constants.SystemBracketColor + ">";
	private static string HTMLHREFColor = Utilities.Constants.HTMLHREFColor + ">";
	/// <summary>
	/// Matches when any part of the text contains "Check this git", with whitespace between the
	/// words; with RegexOptions.Singleline the dot also crosses line breaks, and without
	/// RegexOptions.Multiline, ^ and $ anchor to the whole string.
	/// </summary>
	private static readonly string pattern = @"^.*Check\sthis\sgit.*$";
	private TMPro.TMP_InputField notificationInputField;

	void Start ()
	{
		notificationInputField = GameObject.FindGameObjectWithTag("Notification InputField").GetComponent<TMPro.TMP_InputField>();
		
		//Get clickableTextObjects ready first
		clickableTextObjects = new GameObject[clickableTextObjectsParent.transform.childCount];
		for (int i = 0; i < clickableTextObjectsParent.transform.childCount; i++)
		{
			GameObject clickableTextObject = clickableTextObjectsParent.transform.GetChild(i).gameObject;
			clickableTextObjects[i] = clickableTextObject;
		}
		
		// Listening on the notification field means the links follow every text change, including
		// ones NotificationManager writes.
		notificationInputField.onValueChanged.AddListener(OnInputValueChanged);
	}

	void OnInputValueChanged(string str)
	{
		bool isTextInPattern = IsNotificationAreaTextInPattern(str);
		
		//Set the active based on the current text in notification area.
		//Normally this end up hidden unless necessary. Ex: "Check this git <...> true")
		foreach (GameObject clickableTextObject in clickableTextObjects)
		{
			clickableTextObject.SetActive(isTextInPattern);
		}
	}
	/// <summary>
	/// Throws if input is null, since Regex.IsMatch does not accept a null string.
	/// </summary>
	public bool IsNotificationAreaTextInPattern(string input)
	{
		return Regex.IsMatch(input, pattern, RegexOptions.Singleline);
	}
}
