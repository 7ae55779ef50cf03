using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MinigameTests : IDisposable
{
	readonly GameSession session = new GameSession();

	public void Dispose()
	{
		session.Dispose();
	}

	static T Find<T>() where T : UnityEngine.Object { return GameSession.Find<T>(); }

	static void Click(string name) { GameObject.Find(name).GetComponent<Button>().onClick.Invoke(); EngineHost.Frame(); }

	static void InScene(string scene) { GameSession.RunUntil(() => SceneManager.GetActiveScene().name == scene && Find<Camera>() != null, 10); EngineHost.Frame(); }

	// A returning player in the house opens the minigames scene from the menu, then the minigame of that icon.
	static void Open(string icon, string scene)
	{
		GameSession.StartInHouse("Blobby");
		Click("ButtonMinigames");
		InScene("MinigamesScene");
		Click(icon);
		InScene(scene);
	}

	[Fact]
	public void Debug()
	{
		Open("minigameTraffic", "TrafficMiniGameScene");
		TrafficPlayerController p = Find<TrafficPlayerController>();
		Console.WriteLine("players " + UnityEngine.Object.FindObjectsOfType<TrafficPlayerController>().Length);
		Input.HostKey(KeyCode.UpArrow); EngineHost.Frame();
		Input.HostKey(KeyCode.UpArrow); EngineHost.Frame();
		MiniGameManager m = Find<MiniGameManager>();
		Console.WriteLine("state " + m.GetCurrentMiniGameState() + " score " + m.minigameStatus.GetCurrentScore() + " pos " + p.transform.position);
		for (int i = 0; i < 30; i++)
		{
			EngineHost.Run(1);
			Console.WriteLine(i + " state " + m.GetCurrentMiniGameState() + " tiles " + GameObject.Find("tilesParent").transform.childCount + " pos " + p.transform.position + " cars " + UnityEngine.Object.FindObjectsOfType<TrafficCarBehavior>().Length);
		}
	}
}
