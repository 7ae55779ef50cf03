// Stand-in for UnityEngine.Application: an Android player whose data folder is the setting GAME_DATA_DIR; host hooks for reachability, OpenURL and Quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The folder in GAME_DATA_DIR (default ./.data), made if missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./.data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string identifier { get { return "com.example.slimepet"; } }
		public static string productName { get { return "Slime Pet"; } }

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		// Set by the host (offline/online).
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		// Every URL the game opened, oldest first.
		public static readonly List<string> openedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			EngineHost.Print("OpenURL " + url);
		}

		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }
	}
}
