using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// A run of the game as the host starts it (its scene table, the server stand-in, a fresh data folder),
// shared by the tests of every job. Use: a test class creates one in its constructor and disposes it.
public class GameSession : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "slimepet-test-" + Guid.NewGuid().ToString("N"));
	readonly string oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

	public GameSession()
	{
		TestGameServer.Start();
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		EngineHost.Reset();
		DOTween.KillAll();
		SceneTable.RegisterAll();
	}

	public void Dispose()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		EngineHost.Reset();
		DOTween.KillAll();
		Directory.Delete(dataDir, true);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDataDir);
	}

	// The game started afresh on another device: a new data folder, the same server.
	public void NewDevice()
	{
		string dir = Path.Combine(dataDir, "other-device");
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		EngineHost.Reset();
		DOTween.KillAll();
	}

	// Quits the program and starts it again on the same data folder: a fresh engine, the loading scene.
	public static void Relaunch()
	{
		EngineHost.Reset();
		DOTween.KillAll();
		EngineHost.LoadFirstScene("LoadingScene");
	}

	// Runs frames until the condition holds, at most for that much game time.
	public static void RunUntil(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += EngineHost.FixedStep)
		{
			EngineHost.Frame();
		}
		Assert.True(condition());
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// Starts the program and plays the intro to the adopt popup; returns the scene's controller.
	public static LoadingSceneController StartToAdoptPopup()
	{
		EngineHost.LoadFirstScene("LoadingScene");
		LoadingSceneController loading = Find<LoadingSceneController>();
		RunUntil(() => loading.popupAdopt.activeInHierarchy && loading.setNickButton.interactable, 30);
		return loading;
	}

	public static void SetNick(LoadingSceneController loading, string nick)
	{
		loading.textInput.text = nick;
		loading.setNickButton.onClick.Invoke();
	}

	// A first start: the intro, the nick, the login, and the main scene with the tutorial's first words.
	public static void FirstStart(string nick)
	{
		SetNick(StartToAdoptPopup(), nick);
		RunUntil(() => Find<SpeechBubbleController>() != null, 30);
	}

	// A returning player in the house with the tutorial over: a first start whose tutorial is ended and
	// saved as the game does at the tutorial's end, then the loading scene again.
	public static void StartInHouse(string nick)
	{
		FirstStart(nick);
		GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.NONE;
		GC.I().Save();
		SceneManager.LoadScene("LoadingScene");
		RunUntil(() => SceneManager.GetActiveScene().name == "MainScene" && Find<MainSceneController>() != null, 30);
		EngineHost.Run(2);
	}
}
