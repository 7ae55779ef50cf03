// Jobs: the first start (intro, nick, login, main scene with the tutorial's first words) and the offline
// first start, through the host's own scene table and the server stand-in.
public class HostFirstStartTests : GameSession
{
	[Fact]
	public void FirstStartOpensTheMainSceneWithTheTutorialGreetingThePetByItsNick()
	{
		SetNick(StartToAdoptPopup(), "Blobby");

		RunUntil(() => Find<SpeechBubbleController>() != null, 30);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		Assert.Contains("Blobby", Find<SpeechBubbleController>().text.text);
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

		RunUntil(() => Find<ModalPanel>() != null, 10);
		ModalPanel dialog = Find<ModalPanel>();
		Assert.Equal(GameObjectTranslator.i18n("Word.Retry"), dialog.button1Text.text);
		dialog.button1.onClick.Invoke();

		RunUntil(() => Find<LoadingSceneController>() != loading, 5);
		Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
		Assert.Null(Find<ModalPanel>());
	}
}
