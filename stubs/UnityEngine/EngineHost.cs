// Stand-in for the Unity player's host side: the console host and tests drive the frame loop, scenes and app focus through this class.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FixedStep = 1f / 30f;

		// Device stand-ins print here.
		public static Action<string> Print = Console.WriteLine;

		// Runs every frame after LateUpdate (plug-in stand-ins advance their tweens and animations here).
		public static event Action FrameTick;
		internal static void RaiseFrameTick() { FrameTick?.Invoke(); }

		// build() creates the scene's root objects; their Awake/OnEnable run once all are built.
		public static void RegisterScene(string name, Action build)
		{
			SceneManager.table.RemoveAll(e => e.Key == name);
			SceneManager.table.Add(new KeyValuePair<string, Action>(name, build));
		}

		// build(template) fills the prefab template that Resources.Load(path) gives (before any clone is made).
		public static void RegisterPrefab(string path, Action<GameObject> build) { Resources.prefabs[path] = build; }

		// A placeholder object: answers a missing component or child by adding it.
		public static GameObject NewPlaceholder(string name, Transform parent = null) { return Placeholders.New(name, parent, 0); }

		// For an object whose builder gave it every component the code asks for: it, its children and its
		// clones answer a missing component or child with null, as in Unity, instead of adding it.
		public static void Strict(GameObject go)
		{
			go.placeholder = false;
			foreach (Transform child in go.transform) Strict(child.gameObject);
		}

		// Loads the scene now, then runs one frame (its Starts run in it).
		public static void LoadFirstScene(string name) { SceneManager.Load(name); Frame(); }

		// While the app is paused no frame runs (no Update, Invoke, coroutine or tween), as in Unity.
		public static void Frame() { if (!paused) Engine.Frame(); }

		static bool paused;

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FixedStep - 1e-3);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Pause() { Engine.Broadcast("OnApplicationFocus", false); Engine.Broadcast("OnApplicationPause", true); paused = true; }
		public static void Resume() { paused = false; Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); }

		// Every live root: the scene's and those kept by DontDestroyOnLoad.
		public static IEnumerable<GameObject> Roots { get { return Engine.roots.FindAll(r => !r.destroyed); } }

		// For tests: forgets every object (no messages sent), pending loads, coroutines, timers, time and input; re-reads PlayerPrefs.
		public static void Reset()
		{
			Engine.Clear();
			paused = false;
			Resources.Clear();
			SceneManager.Reset();
			Time.Reset();
			Input.EndFrame();
			PlayerPrefs.Reload();
		}
	}
}
