// Stand-in for the OneSignal push SDK: registers this machine and hands back ids made here, printing each call.
using System;
using UnityEngine;

public static class OneSignal
{
	public delegate void IdsAvailableCallback(string playerID, string pushToken);

	static readonly string userId = Guid.NewGuid().ToString();
	static readonly string pushToken = Guid.NewGuid().ToString("N");

	public static void RegisterForPushNotifications()
	{
		EngineHost.Print("OneSignal: registered for push notifications");
	}

	public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
	{
		EngineHost.Print("OneSignal: ids available, user " + userId);
		inIdsAvailableDelegate(userId, pushToken);
	}
}
