/*
 * Drives the game's shop, popups and purchase controller the way a player would, then checks the
 * static Player state and the last recorded cash transaction. xUnit builds a new instance for each
 * test, so the constructor puts a returning player named Blobby in the house and resets coins to
 * 150 before every test. The helpers Cash, LastTransaction, Product and Owned read the game's
 * singletons, while OpenClothesShop and SpinTheRoulette click through the screens and hand back
 * the popup that the test then works on. Waits use RunUntil or EngineHost frames, since dialogs
 * and uploads finish after the call that starts them.
 */
using System.IO;
using EasyMobile;

// Jobs: the clothes shop, the pay-the-gap and unlock-early popups, real-money purchases and the starter pack on the
// billing stand-in, the dining room's roulette with the rating dialog, the reward popups and the house's menu; then
// the purchase rules. A returning player in the house (given 150 coins, level 1) with the served catalogue.
public class ShopTests : GameSession
{
	/// <summary>
	/// Product ids of three clothes items, used with Product and Owned; CAP is the item the clothes
	/// shop shows first.
	/// </summary>
	const int CAP = 1, GLASSES = 2, CROWN = 30;

	/// <summary>
	/// The house scene's controller, found once after the start and used for the shop button and
	/// the dining-room trip.
	/// </summary>
	readonly MainSceneController main;

	public ShopTests()
	{
		StartInHouse("Blobby");
		main = Find<MainSceneController>();
		// Sets coins after the start so that every test begins from 150, whatever the saved player
		// held.
		Player.Coins = 150;
	}

	static CashTransactionsController Cash { get { return Singleton<CashTransactionsController>.I; } }

	/// <summary>
	/// Uses LINQ Last, so it throws when no transaction has been recorded yet.
	/// </summary>
	static CashTransaction LastTransaction { get { return Player.cashTransactions.Last(); } }

	static T Product<T>(int id) where T : ProductObject { return (T)Singleton<ProductController>.I.GetProductObjectById(typeof(T), id); }

	/// <summary>
	/// Returns null while the item is not owned, which the tests use to show that nothing was
	/// bought.
	/// </summary>
	static BoughtClothesObject Owned(int id) { return Player.boughtClothes.Find(x => x.id == id); }

	// The shop menu's clothes button: the selector on the first clothes (the cap, 200 coins, level 1).
	ClothesShopSelectorController OpenClothesShop()
	{
		// The shop button has to be clicked before its clothes button is available to click.
		Click(main.buttonShopController);
		Click(main.buttonShopController.buttonClothes);
		return Find<ClothesShopSelectorController>();
	}

	[Fact]
	public void TheClothesShopShowsSellsAndDressesThePet()
	{
		ClothesShopSelectorController shop = OpenClothesShop();
		Assert.Equal("Cap", shop.labelName.text);
		Assert.Equal("200", shop.labelPrice.text);
		Assert.Equal("1", shop.labelLevelToUnlock.text);
		Assert.False(shop.buttonLock.activeSelf);
		Click(shop.expMultiplierIndicator);
		Assert.True(shop.popupExpMultiplierInfo.gameObject.activeInHierarchy);
		shop.NextElement();
		Assert.Equal("Crown", shop.labelName.text);
		shop.PreviousElement();

		// Cap costs 200, so 250 coins leave 50 after the purchase.
		Player.Coins = 250;
		Click(shop.buttonBuy);
		Assert.Equal(50, Player.Coins);
		Assert.Equal(TRANSACTION_TYPE.CLOTHES, LastTransaction.type);
		Assert.True(Owned(CAP).equipped);
		// Wearing the cap raises the experience multiplier to 1.05, compared here to three decimal
		// places.
		Assert.Equal(1.05, Player.status.ExpMultiplier, 3);
		Assert.True(shop.buttonUnequip.interactable);
		Click(shop.buttonUnequip);
		Assert.False(Owned(CAP).equipped);
		Click(shop.buttonEquip);
		Assert.True(Owned(CAP).equipped);
	}

	[Fact]
	public void MissingCoinsArePaidWithADiamondPerHundredAndTheShopFinishesThePurchase()
	{
		// With 40 coins the 200-coin cap is 160 short; the popup asks 1 diamond, so 5 diamonds
		// become 4.
		Player.Coins = 40;
		Player.Diamonds = 5;
		ClothesShopSelectorController shop = OpenClothesShop();
		Click(shop.buttonBuy);

		PopupInsuficientsCoinsController popup = Find<PopupInsuficientsCoinsController>();
		Assert.Equal("1", popup.priceLabel.text);
		// Nothing is bought until the popup's own ButtonBuy is clicked.
		Assert.Null(Owned(CAP));
		Click(popup.transform.Find("ButtonBuy"));
		Assert.Equal(4, Player.Diamonds);
		Assert.Equal(TRANSACTION_TYPE.PAY_COINS_WITH_DIAMONDS, LastTransaction.type);
		Assert.True(Owned(CAP).equipped);
		Assert.True(shop.buttonUnequip.gameObject.activeSelf);
		// The popup closes by itself once the purchase has gone through.
		RunUntil(() => Find<PopupInsuficientsCoinsController>() == null, 1);
	}

	[Fact]
	public void ShortOfCoinsAndDiamondsTheGameAsksForTheCashShopWhichIsNotInTheBuild()
	{
		Player.Coins = 40;
		ClothesShopSelectorController shop = OpenClothesShop();
		Click(shop.buttonBuy);
		EngineHost.Run(1);

		Assert.Equal("", Singleton<SceneLoader>.I.GetParam("ShowCoins"));
		// The game stays on MainScene, so the shop that would sell coins never opens and the 40
		// coins are unchanged.
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
		Assert.Null(Find<PopupInsuficientsCoinsController>());
		Assert.Null(Owned(CAP));
		Assert.Equal(40, Player.Coins);
	}

	[Fact]
	public void AProductAboveThePlayersLevelIsUnlockedEarlyForTwiceItsDiamonds()
	{
		Player.Diamonds = 25;
		ClothesShopSelectorController shop = OpenClothesShop();
		// Stepping back from the first item wraps round to the glasses, which are above level 1
		// and so show the lock.
		shop.PreviousElement();
		Assert.Equal("Glasses", shop.labelName.text);
		Assert.True(shop.buttonLock.activeSelf);
		Click(shop.buttonBuy);

		PopupProductLockedController popup = Find<PopupProductLockedController>();
		Assert.Equal("2", popup.levelLabel.text);
		// The popup names level 2 and asks 20 diamonds; 25 diamonds therefore leave 5.
		Assert.Equal("20", popup.priceLabel.text);
		Click(popup.transform.Find("ButtonBuy"));
		Assert.Equal(5, Player.Diamonds);
		Assert.Equal(TRANSACTION_TYPE.UNLOCK_PRODUCT, LastTransaction.type);
		Assert.True(Owned(GLASSES).equipped);
		Assert.False(shop.buttonLock.activeSelf);
	}

	// The billing stand-in answers unpaid: the store's failure dialog, and nothing credited.
	[Fact]
	public void ADiamondPackGoesToTheStoreWhichDeclinesItAndNothingIsCredited()
	{
		bool failed = false;
		// The first callback runs on success and the second on failure; only the failure should
		// fire here.
		Cash.BuyDiamonds(Product<DiamondsObject>(2), () => { }, () => failed = true);
		// One frame lets the store's error dialog appear.
		EngineHost.Frame();

		ModalPanel dialog = Find<ModalPanel>();
		Assert.Equal("Purchase error", dialog.title.text);
		Assert.Equal("The payment was declined.", dialog.question.text);
		Click(dialog.button1);
		Assert.True(failed);
		Assert.Equal(0, Player.Diamonds);
		Assert.Empty(Player.boughtDiamonds);
	}

	[Fact]
	public void ADiamondPackThatTheStoreCompletesIsCreditedAndUploaded()
	{
		bool ok = false;
		Cash.BuyDiamonds(Product<DiamondsObject>(2), () => ok = true, () => { });
		// Completes the purchase at once, so the success callback and the crediting happen within
		// this call.
		InAppPurchasing.SimulatePurchaseCompletedForTest(new IAPProduct("pouch_diamonds_m2"));

		Assert.True(ok);
		// Pack 2 credits 550 diamonds to a player who started with none.
		Assert.Equal(550, Player.Diamonds);
		Assert.Equal(TRANSACTION_TYPE.IAP_DIAMONDS, LastTransaction.type);
		Assert.Equal(2, Player.boughtDiamonds.Single().id);
		// The upload runs in the background; the flag is set once the server has accepted it, and
		// only then is the server's player file checked.
		RunUntil(() => Player.boughtDiamonds[0].exportedToServer, 5);
		Assert.Contains("\"idProductDiamonds\": 2", File.ReadAllText(Path.Combine(TestGameServer.DataDir, "player-" + Player.id + ".json")));
	}

	[Fact]
	public void UnlockingAllGamesThatTheStoreCompletesRemovesAdsAndUnlocksTheMinigames()
	{
		Cash.BuyIAP(Product<IAPObject>(2), () => { }, () => { });
		InAppPurchasing.SimulatePurchaseCompletedForTest(new IAPProduct("unlock_all_games_m2"));

		Assert.True(Player.noAds);
		Assert.True(Player.allMinigamesUnlocked);
		Assert.Equal(2, Player.boughtIAP.Single().id);
	}

	[Fact]
	public void TheStarterPackShowsItsCountdownAndItsPurchaseFailsUnpaid()
	{
		Click(GameObject.Find("ButtonInitialPack"));
		PopupInitialPackController pack = Find<PopupInitialPackController>();
		// The starter pack's remaining time is shown in days and hours.
		Assert.Equal("6d 23h", pack.timerValue.text);
		Click(pack.buyButton);

		// The buy button stays disabled while the purchase is pending, and the failure turns it
		// back on.
		Assert.False(pack.buyButton.interactable);
		Click(Find<ModalPanel>().button1);
		RunUntil(() => Find<ModalPanel>() != null && Find<ModalPanel>().title.text == "Purchase failed", 1);
		Assert.True(pack.buyButton.interactable);
		Assert.Equal(150, Player.Coins);
		Assert.Empty(Player.boughtIAP);
	}

	[Fact]
	public void AStarterPackThatTheStoreCompletesGivesCoinsDiamondsAndThreeStickerPacks()
	{
		Click(GameObject.Find("ButtonInitialPack"));
		Click(Find<PopupInitialPackController>().buyButton);
		InAppPurchasing.SimulatePurchaseCompletedForTest(new IAPProduct("starter_pack_m2"));

		// The coins reward and the diamonds reward are each claimed in turn before the
		// sticker-pack popup appears.
		ClaimReward("15000");
		ClaimReward("300");
		RunUntil(() => Find<PopupStickersPackRewardController>() != null, 3);
		Assert.Equal("3", Find<PopupStickersPackRewardController>().stickersPacksAmount.text);
		Click(Find<PopupStickersPackRewardController>().claimButton);
		RunUntil(() => Find<PopupInitialPackController>() == null, 2);

		// 150 starting coins plus 15000 from the pack.
		Assert.Equal(15150, Player.Coins);
		Assert.Equal(300, Player.Diamonds);
		Assert.Equal(3, Player.boughtStickersPacks.Single(x => x.id == 3).currentQuantity);
		Assert.Equal(3, Player.boughtIAP.Single().id);
	}

	// The dining room's gift, then the roulette's spin (after the ad stand-in's video) to its reward popup.
	PopupRewardController SpinTheRoulette()
	{
		main.GotoDinningRoom();
		GameObject gift = GameObject.Find("ButtonGift");
		// The gift button becomes clickable only after a short wait, so the test waits for that
		// before clicking.
		RunUntil(() => gift.GetComponent<Button>().interactable, 3);
		Click(gift);
		PopupRouletteController roulette = Find<PopupRouletteController>();
		RunUntil(() => roulette.spinButton.interactable, 1);
		Click(roulette.spinButton);
		RunUntil(() => Find<PopupRewardController>() != null, 5);
		return Find<PopupRewardController>();
	}

	// The server's roulette config with a single prize.
	static void OnlyPrize(Price prize)
	{
		// With a single prize and all the chance on it, the spin has to land on that prize, which
		// makes the reward fixed.
		Singleton<RouletteController>.I.roulettePrizes = new System.Collections.Generic.List<RoulettePrize> { new RoulettePrize { id = 1, prize = prize, chance = 1000 } };
	}

	[Fact]
	public void TheDiningRoomGiftSpinsTheRouletteAfterAVideoAndCreditsTheWeightedPrize()
	{
		PopupRewardController reward = SpinTheRoulette();
		// Finds the prize by matching its value text to the popup label; Single throws if no
		// prize, or more than one, shows that text.
		RoulettePrize prize = Singleton<RouletteController>.I.roulettePrizes.Single(x => x.prize.GetValue().ToString() == reward.priceLabel.text);
		Click(reward.claimButton);
		RunUntil(() => Find<PopupRewardController>() == null, 3);

		Assert.Equal(150 + prize.prize.Coins, Player.Coins);
		Assert.Equal(prize.prize.Diamonds, Player.Diamonds);
		Assert.Equal(TRANSACTION_TYPE.ROULETTE_REWARD, LastTransaction.type);
		// Once the reward has been claimed the roulette can be closed again.
		Assert.True(Find<PopupRouletteController>().closeButton.interactable);
	}

	[Fact]
	public void AfterABigPrizeRatingTheGameGivesTwentyDiamonds()
	{
		// Price takes coins first, then diamonds: this prize is 2 diamonds, so the 20-diamond
		// rating reward brings the total to 22.
		OnlyPrize(new Price(0, 2));
		Click(SpinTheRoulette().claimButton);
		Rating("Rate");

		// The rating reward reuses the reward popup, so the test waits for its label to change to
		// 20.
		RunUntil(() => Find<PopupRewardController>().priceLabel.text == "20", 1);
		Click(Find<PopupRewardController>().claimButton);
		RunUntil(() => Player.Diamonds == 22, 1);
		Assert.Equal(TRANSACTION_TYPE.RATE_GAME_REWARD, LastTransaction.type);
	}

	[Fact]
	public void AfterABigPrizeFeedbackGoesToTheServerAndGivesTwentyDiamonds()
	{
		// A 200-coin prize is also big enough to open the rating dialog; the player had no
		// diamonds, so the reward leaves exactly 20.
		OnlyPrize(new Price(200, 0));
		Click(SpinTheRoulette().claimButton);
		Rating("Feedback");
		ModalPanel dialog = Find<ModalPanel>();
		dialog.inputField.text = "More hats, please";
		Click(dialog.button1);

		RunUntil(() => Find<PopupRewardController>().priceLabel.text == "20", 1);
		Click(Find<PopupRewardController>().claimButton);
		RunUntil(() => Player.Diamonds == 20, 1);
		// The feedback text is sent to the server and shows up in that player's file.
		Assert.Contains("More hats, please", File.ReadAllText(Path.Combine(TestGameServer.DataDir, "player-" + Player.id + ".json")));
	}

	[Fact]
	public void AfterASmallPrizeNoRatingIsAsked()
	{
		// A 100-coin prize opens no rating dialog, and coins go from 150 to 250.
		OnlyPrize(new Price(100, 0));
		Click(SpinTheRoulette().claimButton);
		RunUntil(() => Find<PopupRewardController>() == null, 3);

		Assert.Null(GameObject.Find("RatingDialog"));
		Assert.Equal(250, Player.Coins);
	}

	[Fact]
	public void AnImageRewardFliesItsDiamondsToTheCashBarOnClaim()
	{
		bool done = false;
		// Builds the popup straight from code, with a reward of 7 diamonds, a text and a sprite;
		// the callback sets done once the claim is finished.
		PopupImageRewardController popup = PopupImageRewardController.CreateWithReward(new Price(0, 7), TRANSACTION_TYPE.GENERIC_REWARD, "A new slime!", Resources.Load<Sprite>("Sprites/monster1"), false, () => done = true);
		CashBarController bar = Find<CashBarController>();
		Assert.Same(bar, popup.cashBar);
		Click(popup.claimButton);
		RunUntil(() => GameObject.Find("DiamondIcon0") != null, 1);
		// While the diamond icons fly, the cash bar stops updating, so its number does not change
		// before the icons reach it.
		Assert.True(bar.disableUpdate);

		RunUntil(() => done, 2);
		Assert.Equal(7, Player.Diamonds);
		Assert.Equal("7", bar.diamodsText.text);
		// The popup closes and the bar updates again only after the animation has ended.
		RunUntil(() => Find<PopupImageRewardController>() == null && !bar.disableUpdate, 2);
	}

	[Fact]
	public void AClothesRewardGivesTheClothesOnClaim()
	{
		bool done = false;
		PopupClotheRewardController popup = PopupClotheRewardController.CreateWithReward(Product<ClothesObject>(CROWN), () => done = true);
		Click(popup.claimButton);
		RunUntil(() => done, 1);

		// The crown arrives unequipped and costs no coins.
		Assert.False(Owned(CROWN).equipped);
		Assert.Equal(150, Player.Coins);
	}

	[Fact]
	public void TheMenuOpensTheScenesInTheBuildAndStaysForTheOthers()
	{
		Click(GameObject.Find("ButtonPlayerAccount"));
		// After a second the player-account button has still left the game on MainScene.
		EngineHost.Run(1);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

		Click(GameObject.Find("ButtonAlbum"));
		RunUntil(() => SceneManager.GetActiveScene().name == "AlbumScene", 3);
	}

	// ICanBuyThis, which every Buy method asks first: level, then a tampered price, then coins or diamonds.
	[Theory]
	[InlineData(0, 0, 2, PURCHASE_RESULT.LEVEL_REQUERIMENT)]
	[InlineData(150, 0, 1, PURCHASE_RESULT.YES)]
	[InlineData(151, 0, 1, PURCHASE_RESULT.NO_COINS)]
	[InlineData(0, 1, 1, PURCHASE_RESULT.NO_DIAMONDS)]
	[InlineData(0, 0, 1, PURCHASE_RESULT.YES)]
	[InlineData(-5, 0, 1, PURCHASE_RESULT.BAD_PRICE)]
	public void APurchaseNeedsTheLevelThenTheCoinsOrDiamonds(int coins, int diamonds, int level, PURCHASE_RESULT expected)
	{
		// The player is level 1 and has 150 coins and no diamonds: a level-2 item fails even at
		// zero price, 150 coins is enough while 151 is not, and a negative price is refused.
		Assert.Equal(expected, Cash.ICanBuyThis(new Price(coins, diamonds), level));
	}

	// A price changed in memory (a cheat tool) fails its check: the purchase is refused as fake and nothing moves.
	[Fact]
	public void ATamperedPriceIsRefusedAsAFakePurchase()
	{
		FoodObject apple = Product<FoodObject>(1);
		// Writes the private coins field straight through reflection, so the price's other data is
		// left as it was.
		typeof(Price).GetField("coins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(apple.price, 1);

		Assert.Equal(PURCHASE_RESULT.FAKE_PURCHASE, Cash.BuyFood(apple));
		Assert.Equal(150, Player.Coins);
		Assert.Null(Player.boughtFood.Find(x => x.id == 1));
	}

	[Fact]
	public void WithoutInternetARealMoneyPurchaseIsRefusedWithADialog()
	{
		// With no network, BuyCoins refuses at once and its dialog appears on the next frame.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Equal(PURCHASE_RESULT.NO_INTERNET_CONNECTION, Cash.BuyCoins(Product<CoinsObject>(1)));
		EngineHost.Frame();

		Assert.Equal("No connection", Find<ModalPanel>().title.text);
		Assert.Empty(Player.boughtCoins);
	}

	// The upload marks the purchase as sent, so later saves do not send it again.
	[Fact]
	public void CoinsBoughtWithDiamondsAreCreditedAndUploadedOnce()
	{
		Player.Diamonds = 10;
		// Coin pack 1 costs 10 diamonds and gives 1000 coins: 150 + 1000 = 1150, and 10 diamonds
		// drop to 0.
		Assert.Equal(PURCHASE_RESULT.YES, Cash.BuyCoins(Product<CoinsObject>(1)));

		Assert.Equal(1150, Player.Coins);
		Assert.Equal(0, Player.Diamonds);
		// The loading lock stays up while the upload runs, so its closing means the upload has
		// finished.
		RunUntil(() => Find<LockWhileLoadController>() == null, 5);
		Assert.True(Player.boughtCoins.Single().exportedToServer);
	}

	[Fact]
	public void WithoutDiamondsAPotionAsksForTheDiamondShop()
	{
		// The player holds no diamonds, so the potion is refused and the game asks for the diamond
		// shop on the next frame.
		Assert.Equal(PURCHASE_RESULT.NO_DIAMONDS, Cash.BuyPotion(Product<PotionObject>(1)));
		EngineHost.Frame();

		Assert.Equal("", Singleton<SceneLoader>.I.GetParam("ShowDiamonds"));
		Assert.Empty(Player.boughtPotions);
	}
}
