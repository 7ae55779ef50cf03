/// <summary>
/// Starts the push notification service (OneSignal). The ids it hands out are stored at login.
/// </summary>
public class PushNotificationController
{
	public static void InitPushNotificationService()
	{
		OneSignal.RegisterForPushNotifications();
	}
}
