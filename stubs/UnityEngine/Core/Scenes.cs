// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene) and AsyncOperation: scenes are built by the host's registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A scene load started by LoadSceneAsync: progress holds at 0.9 while allowSceneActivation is false.
	public class AsyncOperation : YieldInstruction
	{
		internal readonly string scene;
		internal AsyncOperation(string scene) { this.scene = scene; }
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name) { this.name = name; }
		public string name { get; }
	}

	public static class SceneManager
	{
		internal static readonly List<KeyValuePair<string, Action>> table = new List<KeyValuePair<string, Action>>();
		static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
		static string pending;
		static Scene active = new Scene(null);

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { if (Known(sceneName)) pending = sceneName; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Known(sceneName)) return null;
			AsyncOperation op = new AsyncOperation(sceneName);
			loading.Add(op);
			return op;
		}

		static int Index(string name) { return table.FindIndex(e => e.Key == name); }

		static bool Known(string name)
		{
			if (Index(name) >= 0) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return false;
		}

		// Replaces every root not kept by DontDestroyOnLoad with the scene's objects; they wake once all are built.
		internal static void Load(string name)
		{
			int index = Index(name);
			if (index < 0) { Known(name); return; }
			foreach (GameObject root in Engine.roots.ToArray()) if (!root.dontDestroy) Engine.DestroyNow(root);
			active = new Scene(name);
			Engine.building = true;
			try { table[index].Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Engine.building = false; }
			foreach (GameObject root in Engine.roots.ToArray()) Engine.Activate(root);
		}

		// At the frame's end: a pending LoadScene, then async loads (one frame to reach 0.9, then activation when allowed).
		internal static void FrameEnd()
		{
			if (pending != null) { string name = pending; pending = null; Load(name); }
			foreach (AsyncOperation op in loading.ToArray())
			{
				if (op.progress < 0.9f) { op.progress = 0.9f; continue; }
				if (!op.allowSceneActivation) continue;
				loading.Remove(op);
				Load(op.scene);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		internal static void Reset() { pending = null; loading.Clear(); active = new Scene(null); }
	}
}
