/*
 * Turns a click on the notification area into two flags set on the shared Methods object. Start
 * resolves that object by its GUI tag, and the other work reads the flags.
 */
using UnityEngine;

public class NotificationClickHandler : MonoBehaviour, IButtonHandler
{
	private Utilities.Methods Methods;
	private HighlightScrollSyncFixer HighlightScrollSyncFixer;
	private NotificationManager NotificationManager;

	public void Execute()
	{
		// Both flags are set on every click, in this order.
		Methods.SetIsFromNotificationHighlight(true);
		Methods.SetNotificationClickSwitch(true);
	}
	
	void Start ()
	{
		Methods = GameObject.FindGameObjectWithTag("GUI").GetComponent<Utilities.Methods>();
		HighlightScrollSyncFixer = GameObject.FindGameObjectWithTag("Code InputField").GetComponent<HighlightScrollSyncFixer>();
		NotificationManager = GameObject.FindGameObjectWithTag("Notification InputField").GetComponent<NotificationManager>();

	}
	


}
