// Stand-in for Assets.SimpleAndroidNotifications' NotificationIcon: the small icons the game picks.
namespace Assets.SimpleAndroidNotifications
{
	public enum NotificationIcon { Bell, Biohazard, Clock, Cloud, Message }
}
