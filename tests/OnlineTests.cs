/*
 * Runs the game's online features through the host as a player would meet them. Each test starts a
 * returning player in the house, changes what is stored on the device, in the game's save or on
 * the test server, then replays a program start with Restart or Relaunch and checks the popups,
 * rewards or data that result. Restart reloads the LoadingScene and waits for the house, so
 * NewsShown, CrossPromotionShown and CloseNews must run after it. Those helpers read popup
 * references held by the house controller.
 */
using System.Globalization;
using SimpleJSON;

// Jobs: cloud save and restore, cross-promotion, news banner, comeback reward, social button and
// country names, blog entries and likes, a tapped notification; rules: each banner once a day, the
// comeback window.
public class OnlineTests : GameSession
{
	/// <summary>
	/// Looked up on each access, so after a Restart it gives the newly loaded scene's controller
	/// and not the destroyed one.
	/// </summary>
	static MainSceneController House { get { return Find<MainSceneController>(); } }

	// The loading scene again, as a start of the program on this device does, up to the house.
	static void Restart()
	{
		SceneManager.LoadScene("LoadingScene");
		// The wait checks both the scene name and the controller, because the scene can be active
		// before its house controller can be found.
		RunUntil(() => SceneManager.GetActiveScene().name == "MainScene" && House != null, 30);
		// The extra second lets the house's entry popups open, since callers check them right
		// after Restart returns.
		EngineHost.Run(1);
	}

	static bool NewsShown()
	{
		GameObject news = House.popupNewsUpdate;
		// A news popup that is active but still fading in, with alpha below 1, does not count as
		// shown.
		return news != null && news.activeInHierarchy && news.GetComponent<CanvasGroup>().alpha == 1;
	}

	static bool CrossPromotionShown()
	{
		PopupCrossPromotionController popup = House.crossPromotionPopup;
		return popup != null && popup.gameObject.activeInHierarchy;
	}

	// The news the house shows on entering, closed with its button.
	static void CloseNews()
	{
		RunUntil(NewsShown, 2);
		Click(House.popupNewsUpdate.transform.Find("ButtonClose"));
		// The reference reads as null once the popup's object is destroyed, which is how the close
		// is confirmed.
		RunUntil(() => House.popupNewsUpdate == null, 2);
	}

	[Fact]
	public void APlayerSavedOnTheCloudComesBackOnAnotherDeviceAndIsFoundByCloudId()
	{
		StartInHouse("Alpha");
		string uid = Player.uid;
		Player.googlePlayId = "cloud-" + uid; // what a signed-in game service would give
		Player.status.Hygiene = 10000;
		bool saved = false;
		Singleton<CloudServicesController>.I.SaveGameOnCloud(() => saved = true, null);
		// Only the success callback sets the flag, so a failed save ends in the wait's time-out.
		RunUntil(() => saved, 2);

		NewDevice();
		// A fresh install with another nick, so finding "Alpha" afterwards shows that the server
		// copy replaced the device's player.
		FirstStart("Beta");
		// The server's copy replaces the device's, and the pet lives the time away since the last connection
		// once: 100 ticks of -20 hygiene (give or take a tick of play).
		TestGameServer.RequestAt(uid, DateTime.Now.AddSeconds(-7960));
		Singleton<CloudServicesController>.I.LoadGameFromCloud(uid, null, null);
		// The nick is part of the wait because the Beta house already satisfies the scene checks
		// before the cloud copy takes over.
		RunUntil(() => SceneManager.GetActiveScene().name == "MainScene" && House != null && Player.Nick == "Alpha", 30);
		Assert.Equal(uid, Player.uid);
		// The expected loss is 100 ticks times 20, which is 2000. The range allows 100 either way,
		// or five ticks.
		Assert.InRange(10000 - Player.status.Hygiene, 1900, 2100);

		string found = null;
		Singleton<ServerController>.I.SearchGameFromCloud(answer => found = answer);
		RunUntil(() => found != null, 2);
		Assert.Equal("Alpha", (string)JSONNode.Parse(found)["player"]["nick"]);
	}

	[Fact]
	public void TheNewsBannerShowsOnEnteringAndOnceClosedNotAgainThatDay()
	{
		StartInHouse("Gamma");
		CloseNews();
		PlayerPrefs.Reload(); // the stored day, read back from the device as the next start does
		Restart();

		Assert.False(House.popupNewsUpdate.activeInHierarchy);
	}

	[Fact]
	public void TheCrossPromotionBannerOpensTheStoreAndItsRewardIsCreditedOnALaterStart()
	{
		StartInHouse("Delta");
		CloseNews();
		Restart();
		Assert.True(CrossPromotionShown());
		int coins = Player.Coins, diamonds = Player.Diamonds;
		// The prize text may end in "x". TrimEnd drops it, so "5x" becomes "5" for ClaimReward.
		string prize = House.crossPromotionPopup.rewardValue.text;

		House.crossPromotionPopup.donwloadButton.GetComponent<Button>().onClick.Invoke();
		// Only the most recently opened URL is checked, so any URLs opened earlier in the session
		// don't matter.
		Assert.Equal("market://details?id=com.example.othergame", Application.openedURLs[Application.openedURLs.Count - 1]);
		RunUntil(() => Find<ModalPanel>() != null, 2);
		Find<ModalPanel>().button1.onClick.Invoke();
		Restart();

		Assert.False(CrossPromotionShown());
		ClaimReward(prize.TrimEnd('x'));
		// The prize is either coins or diamonds, so one of the two balances must have grown by its
		// amount.
		Assert.True(Player.Coins == coins + 200 || Player.Diamonds == diamonds + 5);
		string promotions = null;
		Singleton<CrossPromotionController>.I.CrossAdsGetPromotionsAndRewards(answer => promotions = answer);
		RunUntil(() => promotions != null, 2);
		// Once the reward has been claimed, the server's answer no longer offers it.
		Assert.DoesNotContain("reward", promotions);
	}

	// The days the banners were last shown, kept as the game keeps them, then a start of the program.
	static void RestartWithBannersLastShown(int newsDaysAgo, int crossDaysAgo)
	{
		// The invariant culture fixes the month/day order and separators, so the stored date is
		// read back the same way whatever the device's culture.
		GC.I().dateTimeBannerAdvertised = DateTime.Now.AddDays(-newsDaysAgo).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		// The value is saved so the restarted program reads it from storage and not from memory.
		GC.I().Save();
		PlayerPrefs.SetString("lastCrossAdAdvertisedDate", DateTime.Now.AddDays(-crossDaysAgo).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
		Restart();
	}

	[Fact]
	public void EachBannerShowsOnceADay()
	{
		StartInHouse("Epsilon");

		// Zero days ago means already shown today, so neither banner may open. Each later call
		// moves back only one of the two dates.
		RestartWithBannersLastShown(0, 0);
		Assert.False(House.popupNewsUpdate.activeInHierarchy);
		Assert.False(CrossPromotionShown());
		RestartWithBannersLastShown(1, 0);
		Assert.True(NewsShown());
		RestartWithBannersLastShown(0, 1);
		Assert.True(CrossPromotionShown());
	}

	[Fact]
	public void AComebackAfterNineDaysPays3000Coins()
	{
		StartInHouse("Zeta");
		int coins = Player.Coins;
		TestGameServer.RequestAt(Player.uid, DateTime.Now.AddDays(-9));
		Restart();

		ClaimReward("3000");
		Assert.Equal(coins + 3000, Player.Coins);
	}

	[Theory]
	[InlineData(8, false)]
	[InlineData(998, true)]
	[InlineData(999, false)]
	public void TheComebackRewardIsForAnAbsenceOf9To998Days(int days, bool paid)
	{
		StartInHouse("Eta");
		TestGameServer.RequestAt(Player.uid, DateTime.Now.AddDays(-days));
		Restart();

		Assert.Equal(paid, Find<PopupRewardController>() != null);
	}

	[Fact]
	public void TheSocialButtonFoldsOutAndVisitOffersASearchAndCountriesAreNamedByCode()
	{
		StartInHouse("Theta");
		House.PressExteriorButton();
		RunUntil(() => Find<ButtonSocialController>() != null, 10);
		ButtonSocialController social = Find<ButtonSocialController>();
		// The second of running lets the exterior scene settle before the social button is
		// clicked.
		EngineHost.Run(1);

		Click(social.transform.Find("ButtonSocial"));
		Assert.True(social.buttonsContainer.activeInHierarchy);
		social.buttonVisit.GetComponent<Button>().onClick.Invoke();
		ModalTooltip tooltip = Find<ModalTooltip>();
		Assert.Equal("BUSCAR", tooltip.button2Text.text);
		tooltip.button2.onClick.Invoke();
		Assert.Equal("BUSCAR JUGADOR", Find<PopupSimpleInput>().titleText.text);
		// Choosing the search from the visit tooltip also folds the social buttons away.
		Assert.False(social.buttonsContainer.activeInHierarchy);

		// The name is trimmed because the returned text may carry surrounding whitespace. An
		// unknown code gives an empty string rather than an error.
		Assert.Equal("Spain", Singleton<CountryController>.I.GetCountryName("ES").Trim());
		Assert.Equal("", Singleton<CountryController>.I.GetCountryName("zz"));
	}

	[Fact]
	public void TheHouseFetchesTheBlogEntriesAndItsBadgeCountsTheUnreadOnes()
	{
		StartInHouse("Iota");
		NotificationBadgeController badge = House.blogButton.GetComponent<NotificationBadgeController>();
		Assert.Equal(2, Singleton<BlogController>.I.entries.Count);
		Assert.Equal("2", badge.valueText.text);

		GC.I().lastReadedBlogEntryId = 1;
		// The badge updates on a frame, so a frame is run after each change to the last read id.
		EngineHost.Frame();
		Assert.Equal("1", badge.valueText.text);
		GC.I().lastReadedBlogEntryId = 2;
		EngineHost.Frame();
		// With the two entries, a last read id of 2 leaves nothing unread, and the badge object
		// hides rather than showing "0".
		Assert.False(badge.badgeObject.activeSelf);
	}

	[Fact]
	public void ABlogLikeAddsToTheEntrysLikesForEveryPlayerAndIsLikedOnlyForItsOwn()
	{
		StartInHouse("Kappa");
		bool sent = false;
		Singleton<ServerController>.I.SetBlogNewLike(1, 1, answer => sent = true);
		RunUntil(() => sent, 2);
		// The relaunch makes the entries come back from the server, so the like is checked as the
		// server keeps it.
		Relaunch();
		RunUntil(() => House != null && Singleton<BlogController>.I.entries != null, 30);
		Assert.Equal((4, true), (Singleton<BlogController>.I.entries[0].likes, Singleton<BlogController>.I.entries[0].liked));

		NewDevice();
		StartInHouse("Lambda");
		// A second player sees the same total, but the liked flag is set only for the player who
		// sent the like.
		Assert.Equal((4, false), (Singleton<BlogController>.I.entries[0].likes, Singleton<BlogController>.I.entries[0].liked));
	}

	[Fact]
	public void ATappedNotificationRunsItsCallbackAndCloses()
	{
		StartInHouse("Muon");
		bool tapped = false;
		NotificationLayerController toast = NotificationLayerController.CreateI("icon", "Title", "Text", () => tapped = true);
		EngineHost.Frame();

		toast.OnClick();

		Assert.True(tapped);
		// The toast reference reads as null once its object is destroyed after the tap.
		RunUntil(() => toast == null, 2);
	}
}
