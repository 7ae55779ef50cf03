// Jobs: the album, its pack shop and opening a pack from the stack, sticker-pack rewards, the daily mission and its rules, yesterday's
// ranking results with the global-trophies prize, and the subscriber's free pack; a returning player in the house.
public class AlbumMissionTests : GameSession
{
	/// <summary>
	/// xUnit makes a new instance for each [Fact], so this setup runs again before every test
	/// below.
	/// </summary>
	public AlbumMissionTests()
	{
		StartInHouse("Blobby");
	}

	/// <summary>
	/// Reads the text of the Text component at a slash-separated path under parent, so each label
	/// check is one call.
	/// </summary>
	static string Text(Transform parent, string path)
	{
		return parent.Find(path).GetComponent<Text>().text;
	}

	static T Open<T>(string button) where T : MonoBehaviour
	{
		Click(button);
		RunUntil(() => Find<T>() != null, 5);
		// Once T is found, one more frame passes before it is returned, so the test reads the
		// controller after that frame rather than the one it appeared in.
		EngineHost.Frame();
		return Find<T>();
	}

	static int Packs(int id)
	{
		// A pack id never bought gives 0 rather than failing, so tests can assert a count straight
		// after a claim.
		BoughtStickersPackObject pack = PlayerController.I.boughtStickersPacks.Find(x => x.id == id);
		return pack == null ? 0 : pack.currentQuantity;
	}

	/// <summary>
	/// Writes straight into DailyMissionController.I.currentMission and sets the day, so a scene
	/// opened afterwards can show it. The target is always 5 and the start is hoursAgo before now.
	/// For example, Mission(4, EAT_FOOD, 4, RUNNING, 25) is day 4 with 4 of 5 done, started 25
	/// hours ago.
	/// </summary>
	static DailyMissionObject Mission(int day, DAILY_MISSION_TYPE type, int currentValue, DAILY_MISSION_STATUS status, double hoursAgo)
	{
		DailyMissionController.I.day = day;
		DailyMissionObject mission = DailyMissionController.I.currentMission;
		mission.type = type;
		mission.idFood = 1;
		mission.idMinigame = 2;
		mission.valueToReach = 5;
		mission.currentValue = currentValue;
		mission.status = status;
		mission.startDate = DateTime.Now.AddHours(-hoursAgo);
		return mission;
	}

	static string CardSprite(DailyMissionSceneController scene, int day)
	{
		// day counts from 1 while dailyMissionDayControllers counts from 0, so CardSprite(scene,
		// 3) reads element 2. The tests tell a card's state apart by its sprite name.
		return scene.dailyMissionDayControllers[day - 1].GetComponent<Image>().sprite.name;
	}

	// A score sent on a day that has ended, as a minigame's end sends it.
	static void ScoreYesterday(int idMinigame, int score)
	{
		// Files the score under yesterday: yesterday's date is formatted as yyyyMMdd and parsed to
		// an int, the form idDailyEvent holds here.
		GC.I().idDailyEvent = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		MinigameStatus status = new MinigameStatus { id = idMinigame };
		status.AddToCurrentScore(score);
		bool sent = false;
		// The callback only sets sent, and RunUntil waits on it with a limit of 5, so the server
		// call has answered before the house is reloaded.
		ServerController.I.UpdateMinigameStatus(status, result => sent = true);
		RunUntil(() => sent, 5);
	}

	/// <summary>
	/// The tests reload the house to make it read yesterday's results again. Callers use the
	/// controller returned here, found after one engine run in the newly loaded scene.
	/// </summary>
	static MainSceneController ReloadHouse()
	{
		SceneManager.LoadScene("MainScene");
		EngineHost.Run(1);
		return Find<MainSceneController>();
	}

	[Fact]
	public void AlbumShowsTheSheetsAndAPackBoughtInItsShopLandsOnTheStack()
	{
		// Holding one sticker of id 1 should make sheet 1 read "1/4". The reward of Price(0, 5)
		// covers the pack's price of 5, so buying it must bring Diamonds to 0.
		PlayerController.I.stickersStatus.Add(new PlayerController.StickerStatus { idSticker = 1, quantity = 1 });
		CashTransactionsController.I.MakePossitiveTransaction(TRANSACTION_TYPE.GENERIC_REWARD, new Price(0, 5));
		AlbumSceneController album = Open<AlbumSceneController>("ButtonAlbum");
		Assert.Equal("1/4", Text(album.stickersSheetsSelector.sheetsContainer.transform, "StickersSheet1/LabelStickers"));

		Click("ButtonStickersPacksShop");
		Transform rows = album.StickersPacksShop.packsContainer.transform;
		Assert.Equal("5", Text(rows, "StickersPack1/LabelPrice"));
		// Tapping the shop row buys pack 1. Once the shop has closed, the stack should list that
		// pack as x1.
		Click(rows.Find("StickersPack1"));
		Assert.Equal(0, PlayerController.I.Diamonds);
		Click("StickersPacksShop/ButtonClose");
		RunUntil(() => !album.StickersPacksShop.gameObject.activeSelf, 1);
		Assert.Equal("x1", Text(album.stickersPacksStackController.packsContainer.transform, "StickersPack1/LabelAmount"));

		// Back must return to MainScene, waited on with a limit of 5.
		Click("AlbumSceneController/ButtonBack");
		RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 5);
	}

	[Fact]
	public void EachPackTappedInTheStackGivesItsStickersByQualityAndItsCoins()
	{
		// Coins are read before buying so the gain from opening two packs can be checked: two
		// packs of 20 to 100 coins each give 40 to 200.
		int coins = PlayerController.I.Coins;
		StickersPackObject pack = ProductController.I.productsStickersPacks.Find(x => x.id == 2);
		CashTransactionsController.I.BuyStickersPack(pack, false, true);
		CashTransactionsController.I.BuyStickersPack(pack, false, true);
		AlbumSceneController album = Open<AlbumSceneController>("ButtonAlbum");
		Transform stack = album.stickersPacksStackController.packsContainer.transform;
		// The first tap opens one of the two packs and leaves x1. The second opens the last one,
		// and its row must leave the stack.
		Click(stack.Find("StickersPack2"));
		Assert.Equal("x1", Text(stack, "StickersPack2/LabelAmount"));
		Click(stack.Find("StickersPack2"));
		Assert.DoesNotContain(stack.Cast<Transform>(), x => x.name == "StickersPack2");

		// A pack holds 3 common, 2 special and 1 unique stickers and 20 to 100 coins; the sheets count the kinds held.
		Sticker[] stickers = AlbumController.I.stickersSheets.SelectMany(x => x.stickers).ToArray();
		// Two packs give 2 x (3, 2, 1) = 6 common, 4 special and 2 unique. Each held sticker's
		// quality is looked up by id in the sheets' sticker list.
		Assert.Equal(new[] { 6, 4, 2 }, new[] { STICKER_QUALITY.COMMON, STICKER_QUALITY.SPECIAL, STICKER_QUALITY.UNIQUE }
			.Select(q => PlayerController.I.stickersStatus.Where(s => stickers.First(x => x.id == s.idSticker).quality == q).Sum(s => s.quantity)));
		// 12 = 6 + 4 + 2, so newStickers has one entry per sticker given, repeats included.
		Assert.Equal(12, GC.I().newStickers.Count);
		Assert.InRange(PlayerController.I.Coins - coins, 40, 200);
		Transform sheets = album.stickersSheetsSelector.sheetsContainer.transform;
		string[] labels = { Text(sheets, "StickersSheet1/LabelStickers"), Text(sheets, "StickersSheet2/LabelStickers") };
		// The number before the slash in each sheet label counts the kinds held on that sheet,
		// e.g. "3/4" adds 3. Over both sheets the total must equal the number of stickersStatus
		// entries.
		Assert.Equal(PlayerController.I.stickersStatus.Count, labels.Sum(x => int.Parse(x.Split('/')[0])));
	}

	[Fact]
	public void DayThreeRewardPopupCreditsTwoPacksOnClaim()
	{
		// Day 3 with its target of 5 already met and waiting to be claimed; its card is element 2.
		Mission(3, DAILY_MISSION_TYPE.EAT_FOOD, 5, DAILY_MISSION_STATUS.PENDING_TO_CLAIM, 1);
		DailyMissionSceneController scene = Open<DailyMissionSceneController>("ButtonDailyMission");
		Click(scene.dailyMissionDayControllers[2].claimButton);

		// Day 3's reward comes as a sticker-pack popup showing 2. Only that popup's claim credits
		// the two packs of id 1 and marks the mission CLAIMED.
		PopupStickersPackRewardController popup = Find<PopupStickersPackRewardController>();
		Assert.Equal("2", popup.stickersPacksAmount.text);
		Click(popup.claimButton);
		RunUntil(() => Find<PopupStickersPackRewardController>() == null, 1);
		Assert.Equal(2, Packs(1));
		Assert.Equal(DAILY_MISSION_STATUS.CLAIMED, DailyMissionController.I.currentMission.status);
	}

	[Fact]
	public void EatingTheMissionsFoodReachesTheTargetAndTheDayOneClaimCreditsDiamonds()
	{
		// Day 1 running from 0: the food title must hold the target 5, and the running day's card
		// must be blue.
		Mission(1, DAILY_MISSION_TYPE.EAT_FOOD, 0, DAILY_MISSION_STATUS.RUNNING, 1);
		DailyMissionSceneController scene = Open<DailyMissionSceneController>("ButtonDailyMission");
		Assert.Contains("5", scene.foodTitle.text);
		Assert.Equal("buttonBlue", CardSprite(scene, 1));

		// Each bite of the mission's food, as the eat action reports it.
		for (int i = 0; i < 5; i++)
		{
			DailyMissionController.I.RefreshMissionEatFood(1);
		}
		// One engine run lets the scene redraw, so the reached day's card turns gold and the title
		// changes to the accomplished text.
		EngineHost.Run(1);
		Assert.Equal("buttonGold", CardSprite(scene, 1));
		Assert.Equal(GameObjectTranslator.i18n("DailyMission.MissionAccomplished"), scene.foodTitle.text);
		Click(scene.dailyMissionDayControllers[0].claimButton);
		Click(Find<PopupRewardController>().claimButton);
		// Day 1 pays in diamonds through a plain reward popup; the wait ends once Diamonds reaches
		// 5.
		RunUntil(() => PlayerController.I.Diamonds == 5, 1);
	}

	[Fact]
	public void AMinigameMissionsShortcutOpensTheMinigamesWhoseGamesReachTheTarget()
	{
		// With 2 of 5 games played, the title must show the 3 still to play. Tapping the mission's
		// container opens MinigamesScene.
		Mission(1, DAILY_MISSION_TYPE.MINIGAME_GAMES_PLAYED, 2, DAILY_MISSION_STATUS.RUNNING, 1);
		DailyMissionSceneController scene = Open<DailyMissionSceneController>("ButtonDailyMission");
		Assert.Contains("3", scene.minigameTitle.text);

		Click(scene.minigameMissionTypeContainer);
		RunUntil(() => SceneManager.GetActiveScene().name == "MinigamesScene", 5);
		// Each game of the mission's minigame, as a minigame's end reports it.
		for (int i = 0; i < 3; i++)
		{
			DailyMissionController.I.RefreshMissionMinigameGamesPlayedStatus(1);
		}
		// Three more games make 2 + 3 = 5, the target, and that must set PENDING_TO_CLAIM even
		// though the mission scene is no longer open.
		Assert.Equal(DAILY_MISSION_STATUS.PENDING_TO_CLAIM, DailyMissionController.I.currentMission.status);
	}

	[Fact]
	public void AfterTwentyFourHoursAReachedTargetMovesTheStreakToTheNextDay()
	{
		// Day 2 was claimed 23 hours ago, which is under 24 hours, so opening the scene must keep
		// day 2.
		Mission(2, DAILY_MISSION_TYPE.EAT_FOOD, 5, DAILY_MISSION_STATUS.CLAIMED, 23);
		DailyMissionSceneController scene = Open<DailyMissionSceneController>("ButtonDailyMission");
		Assert.Equal(2, DailyMissionController.I.day);

		// Moving the start to 25 hours ago and running once must advance to day 3 with a fresh
		// RUNNING mission, turning day 2's card green and day 3's blue.
		DailyMissionController.I.currentMission.startDate = DateTime.Now.AddHours(-25);
		EngineHost.Run(1);
		Assert.Equal(3, DailyMissionController.I.day);
		Assert.Equal(DAILY_MISSION_STATUS.RUNNING, DailyMissionController.I.currentMission.status);
		Assert.Equal("buttonGreen", CardSprite(scene, 2));
		Assert.Equal("buttonBlue", CardSprite(scene, 3));
	}

	[Fact]
	public void AfterTwentyFourHoursAMissedTargetResetsTheStreakToDayOne()
	{
		// Day 4 at 4 of 5 with 25 hours gone is a missed target, so the streak must fall back to
		// day 1 with 0 progress and day 2's card must go gray.
		Mission(4, DAILY_MISSION_TYPE.EAT_FOOD, 4, DAILY_MISSION_STATUS.RUNNING, 25);
		DailyMissionSceneController scene = Open<DailyMissionSceneController>("ButtonDailyMission");

		Assert.Equal(1, DailyMissionController.I.day);
		Assert.Equal(0, DailyMissionController.I.currentMission.currentValue);
		Assert.Equal("buttonGray", CardSprite(scene, 2));
	}

	[Fact]
	public void YesterdaysResultsShowPerMinigameAndClosingMarksThemSeen()
	{
		// A score of 40 in minigame 6, filed under yesterday; reloading the house must then bring
		// up the results button.
		ScoreYesterday(6, 40);
		MainSceneController main = ReloadHouse();
		Click(main.dailyRankingResultButton);

		// GetChild(1) is the second child of the results container. The assertions expect it to
		// show place 1º, score 40 and +10 trophies.
		Transform row = Find<PopupDailyRankingResultsController>().resultContainer.transform.GetChild(1);
		Assert.Equal("1º", Text(row, "LabelPosition"));
		Assert.Equal("40", Text(row, "LabelScoreValue"));
		Assert.Equal("+10", Text(row, "LabelTrophiesValue"));
		// Closing the popup marks the results seen, so after the next reload the results button
		// must stay hidden.
		Click("PopupDailyRankingResultsController/ButtonClose");
		EngineHost.Run(1);
		Assert.False(ReloadHouse().dailyRankingResultButton.activeSelf);
	}

	[Fact]
	public void AReachedGlobalTrophiesPrizeIsClaimedThroughTheServerForItsPacks()
	{
		// A score of 30 in minigame 10, filed under yesterday; on reload the global-trophies popup
		// must show 10 trophies.
		ScoreYesterday(10, 30);
		ReloadHouse();
		PopupGlobalTrophiesRewardController popup = Find<PopupGlobalTrophiesRewardController>();
		Assert.Equal("10", popup.trophiesLabel.text);

		Click(popup.claimButton);
		// The claim goes through the server, so the test waits for pack 1 to arrive. A later
		// reload must not show the popup again.
		RunUntil(() => Packs(1) == 1, 2);
		ReloadHouse();
		Assert.Null(Find<PopupGlobalTrophiesRewardController>());
	}

	[Fact]
	public void OnlyASubscriberGetsTheFreePackButtonWhichClaimsTheServersPrizeAfterThePurchase()
	{
		MainSceneController main = Find<MainSceneController>();
		// Before any subscription is bought, the free-pack container must be hidden.
		Assert.False(main.stickersPackFreeContainer.activeSelf);

		// Starts buying IAP product 4 with empty callbacks. The simulated completion for
		// subscription_m2 then finishes that purchase.
		Singleton<CashTransactionsController>.I.BuyIAP((IAPObject)Singleton<ProductController>.I.GetProductObjectById(typeof(IAPObject), 4), () => { }, () => { });
		EasyMobile.InAppPurchasing.SimulatePurchaseCompletedForTest(new EasyMobile.IAPProduct("subscription_m2"));
		// Waits until the first bought IAP is marked exported to the server, then loads
		// LoadingScene, which must bring a SUBSCRIBERS_PRIZE into pendingPrizes within a limit of
		// 30.
		RunUntil(() => PlayerController.I.boughtIAP[0].exportedToServer, 5);
		SceneManager.LoadScene("LoadingScene");
		RunUntil(() => PlayerController.I.pendingPrizes.Exists(x => x.type == "SUBSCRIBERS_PRIZE"), 30);
		Click("stickersPackFreeContainer");
		RunUntil(() => Find<PopupStickersPackRewardController>() != null, 5);
		Click(Find<PopupStickersPackRewardController>().claimButton);
		// Packs(1) is checked straight after the claim tap with no wait, so the claim must credit
		// the pack within that tap.
		Assert.Equal(1, Packs(1));
	}
}
