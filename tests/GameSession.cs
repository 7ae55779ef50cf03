// The usings every test file shares.
global using System;
global using System.Linq;
global using UnityEngine;
global using UnityEngine.SceneManagement;
global using UnityEngine.UI;
global using Xunit;
using System.IO;
using DG.Tweening;

// A run of the game as the host starts it (its scene table, the server stand-in, a fresh data folder),
// shared by the tests of every job. Use: a test class derives from it (a fresh run for each test).
public class GameSession : IDisposable
{
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "slimepet-test-" + Guid.NewGuid().ToString("N"));
	readonly string oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

	public GameSession()
	{
		TestGameServer.Start();
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		GameController.isSaving = false;
		GameController.isLoading = false;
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

	// The game's log (Debug's file in the data folder) holds no error or exception line.
	public static void NoErrorLogged()
	{
		Assert.DoesNotContain(File.ReadLines(Path.Combine(Application.persistentDataPath, "game.log")), l => l.StartsWith("Error:") || l.StartsWith("Exception:"));
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static PlayerController Player { get { return Singleton<PlayerController>.I; } }

	// A tap on a button (of that object, or of the object so named), and the frame it runs in.
	public static void Click(Component c)
	{
		c.GetComponent<Button>().onClick.Invoke();
		EngineHost.Frame();
	}

	public static void Click(GameObject go) { Click(go.transform); }

	public static void Click(string name) { Click(GameObject.Find(name)); }

	// The reward popup on show, with that amount, claimed with its button until it closes.
	public static void ClaimReward(string amount)
	{
		RunUntil(() => Find<PopupRewardController>() != null, 3);
		PopupRewardController popup = Find<PopupRewardController>();
		Assert.Equal(amount, popup.priceLabel.text);
		Click(popup.claimButton);
		RunUntil(() => popup == null, 3);
	}

	// The rating dialog a reward's callback asks for, answered with that button.
	public static void Rating(string answer)
	{
		RunUntil(() => GameObject.Find("RatingDialog") != null, 3);
		Click(GameObject.Find("RatingDialog").transform.Find(answer));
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
