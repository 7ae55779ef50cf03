using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs: the first start (intro, nick, login, main scene with the tutorial's first words) and the offline
// first start, through the host's own scene table and the server stand-in.
public class HostFirstStartTests : IDisposable
{
	readonly GameSession session = new GameSession();

	public void Dispose()
	{
		session.Dispose();
	}

	static void RunUntil(Func<bool> condition, float seconds)
	{
		GameSession.RunUntil(condition, seconds);
	}

	static LoadingSceneController StartToAdoptPopup()
	{
		return GameSession.StartToAdoptPopup();
	}

	static void SetNick(LoadingSceneController loading, string nick)
	{
		GameSession.SetNick(loading, nick);
	}

	[Fact]
	public void FirstStartOpensTheMainSceneWithTheTutorialGreetingThePetByItsNick()
	{
		SetNick(StartToAdoptPopup(), "Blobby");

		RunUntil(() => UnityEngine.Object.FindObjectOfType<SpeechBubbleController>() != null, 30);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		Assert.Contains("Blobby", UnityEngine.Object.FindObjectOfType<SpeechBubbleController>().text.text);
		Assert.NotEqual(0, Singleton<PlayerController>.I.id);
	}

	[Theory]
	[InlineData("ab")]
	[InlineData("a@b")]
	public void ABadNickIsRefusedWithTheErrorLabel(string nick)
	{
		LoadingSceneController loading = StartToAdoptPopup();
		SetNick(loading, nick);

		RunUntil(() => loading.errorLabel.color.a == 1, 1);
		Assert.True(loading.introCanvas.activeInHierarchy);
		Assert.True(loading.setNickButton.interactable);
	}

	[Fact]
	public void OfflineFirstStartOffersRetryWhichReloadsTheLoadingScene()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		LoadingSceneController loading = StartToAdoptPopup();
		SetNick(loading, "Blobby");

		RunUntil(() => UnityEngine.Object.FindObjectOfType<ModalPanel>() != null, 10);
		ModalPanel dialog = UnityEngine.Object.FindObjectOfType<ModalPanel>();
		Assert.Equal(GameObjectTranslator.i18n("Word.Retry"), dialog.button1Text.text);
		dialog.button1.onClick.Invoke();

		RunUntil(() => UnityEngine.Object.FindObjectOfType<LoadingSceneController>() != loading, 5);
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ModalPanel>());
	}
}
