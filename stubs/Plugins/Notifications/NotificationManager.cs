// Stand-in for Assets.SimpleAndroidNotifications' NotificationManager: prints each scheduled notification and keeps it until cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		public class Notification
		{
			public int Id;
			public DateTime Time;      // when it shows
			public string Title;
			public string Message;
		}

		// The scheduled (and shown, until cancelled) notifications.
		public static readonly List<Notification> Notifications = new List<Notification>();
		static int nextId;

		public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
		{
			Notification n = new Notification { Id = ++nextId, Time = DateTime.Now + delay, Title = title, Message = message };
			Notifications.Add(n);
			EngineHost.Print("Notification in " + delay + ": " + title + " - " + message);
			return n.Id;
		}

		public static void CancelAll()
		{
			if (Notifications.Count > 0) EngineHost.Print("Notifications cancelled: " + Notifications.Count);
			Notifications.Clear();
		}

		// Removes the ones already shown (their time has come).
		public static void CancelAllDisplayed()
		{
			Notifications.RemoveAll(n => n.Time <= DateTime.Now);
		}
	}
}
