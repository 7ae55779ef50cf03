// Stand-in for UnityEngine.Analytics: a custom event is printed on the host's console and kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class AnalyticsEvent
	{
		// Every event sent, oldest first: its name and data (null when sent without).
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> events = new List<KeyValuePair<string, IDictionary<string, object>>>();

		public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
		{
			events.Add(new KeyValuePair<string, IDictionary<string, object>>(eventName, eventData));
			string fields = eventData == null ? "" : string.Concat(eventData.Select(kv => " " + kv.Key + "=" + kv.Value));
			EngineHost.Print("Analytics " + eventName + fields);
			return AnalyticsResult.Ok;
		}
	}
}
