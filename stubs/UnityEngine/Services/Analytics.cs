// Stand-in for UnityEngine.Analytics: a custom event is printed on the host's console.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class AnalyticsEvent
	{
		public static AnalyticsResult Custom(string eventName, IDictionary<string, object> eventData = null)
		{
			string fields = eventData == null ? "" : string.Concat(eventData.Select(kv => " " + kv.Key + "=" + kv.Value));
			EngineHost.Print("Analytics " + eventName + fields);
			// Always answers Ok here, unlike Unity, which can report a failure such as
			// AnalyticsDisabled.
			return AnalyticsResult.Ok;
		}
	}
}
