// Stand-in for UnityEngine.Advertisements: a plain ad service; a shown ad is printed on the host's console and reports Finished at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool isInitialized;

		public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }

		// Every placement has an ad ready once the service is initialized.
		public static bool IsReady(string placementId = null) { return isInitialized; }

		public static void Show(ShowOptions showOptions) { Show(null, showOptions); }

		public static void Show(string placementId = null, ShowOptions showOptions = null)
		{
			EngineHost.Print("Ad shown " + (placementId ?? "video"));
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
		}
	}
}
