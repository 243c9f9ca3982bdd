/*
 * Follows the caret line number each frame and moves and resizes the notification button area when
 * that number gains or loses a digit. It uses per-digit-count constants whose x is the position
 * and y the width. It also copies the clickable flag from Methods into the area Image's
 * raycastTarget, writing it only when the flag changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public class NotificationSizeUpdater : MonoBehaviour
{
	/// <summary>
	/// previousLineNumber starts at 0 and previousDecimalCount at 0, so the first caret line of 1
	/// or more applies a layout.
	/// </summary>
	private int currentLineNumber = -1, previousLineNumber;
	private int currentDecimalCount, previousDecimalCount;
	
	private Methods Methods;
	private float defaultYPosition, defaultZPosition, defaultHeight;
	private RectTransform NotificationAreaButtonRectTransform;
	private Image Image;
	private bool previousRaycastValue, currentRaycastValue;

	void Start() {

		Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Methods>();
		NotificationAreaButtonRectTransform =
			GameObject.FindGameObjectWithTag("Notification Button Area").GetComponent<RectTransform>();

		defaultYPosition = NotificationAreaButtonRectTransform.anchoredPosition3D.y;
		defaultZPosition = NotificationAreaButtonRectTransform.anchoredPosition3D.z;
		defaultHeight = NotificationAreaButtonRectTransform.rect.height;
		
		Image = GameObject.FindGameObjectWithTag("Notification Button Area").GetComponent<Image>();
		previousRaycastValue = Image.raycastTarget;
	}

	void CheckForNecessarySizeUpdate()
	{
		// Digit count of the line, for example 9 gives 1 and 10 gives 2. A minus sign counts as a
		// digit, and four or more digits fall back to the single-digit layout.
		currentDecimalCount = currentLineNumber.ToString().Length;

		if (currentDecimalCount != previousDecimalCount)
		{
			previousDecimalCount = currentDecimalCount;

			NotificationAreaButtonRectTransform.anchoredPosition3D = currentDecimalCount switch
			{
				1 => new Vector3(Constants.PosXAndWidth_ItemLessThan10.x, defaultYPosition, defaultZPosition),
				2 => new Vector3(Constants.PosXAndWidth_ItemLessThan100.x, defaultYPosition, defaultZPosition),
				3 => new Vector3(Constants.PosXAndWidth_ItemLessThan1000.x, defaultYPosition, defaultZPosition),
				_ => new Vector3(Constants.PosXAndWidth_ItemLessThan10.x, defaultYPosition, defaultZPosition)
			};

			// The Vector3 is converted to the Vector2 sizeDelta, so z is dropped and only width
			// changes, with the default height.
			NotificationAreaButtonRectTransform.sizeDelta = currentDecimalCount switch
			{
				1 => new Vector3(Constants.PosXAndWidth_ItemLessThan10.y, defaultHeight),
				2 => new Vector3(Constants.PosXAndWidth_ItemLessThan100.y, defaultHeight),
				3 => new Vector3(Constants.PosXAndWidth_ItemLessThan1000.y, defaultHeight),
				_ => new Vector3(Constants.PosXAndWidth_ItemLessThan10.y, defaultHeight)
			};
		}
	}
	
	void Update()
	{
		
		//Update NotificationAreaButton position whenever line count decimal unit is increased (Ex: Selecting Line #9 to Line #10)
		currentLineNumber = Methods.GetCurrentCaretLinePosition();
		if (currentLineNumber != previousLineNumber)
		{
			//change NotificationButtonArea position
			CheckForNecessarySizeUpdate();
			previousLineNumber = currentLineNumber;
		}

		currentRaycastValue = Methods.GetIsNotificationTextClickable();
		
		// The Image is written only when the flag changes.
		if (previousRaycastValue != currentRaycastValue)
		{
			Image.raycastTarget = currentRaycastValue;
			previousRaycastValue = currentRaycastValue;
		}
		

	}
	
}
