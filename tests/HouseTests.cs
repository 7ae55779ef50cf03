// Jobs: the rooms, the kitchen table and eating, the food shop, the decorations' edit mode, the main tutorial,
// the returning start and the exit dialog; then the eat rule. A returning player in the house (150 coins,
// level 1) with the served catalogue, except for the tutorial's first start.
public class HouseTests : GameSession
{
	/// <summary>
	/// Product ids in the served catalogue. The first four are foods, passed to Own and looked up
	/// in boughtFood; the last two are decorations, looked up in boughtDecoration.
	/// </summary>
	const int APPLE = 1, MILK = 2, CARROT = 3, CAKE = 4, BATHTUB_REPAIRED = 8, BATHTUB_DELUXE = 9;

	/// <summary>
	/// A new GameSession is built for each test and HouseTests has no constructor, so each test
	/// picks its own start: InHouse for a returning player, or FirstStart for the tutorial test.
	/// </summary>
	static MainSceneController InHouse()
	{
		StartInHouse("Blobby");
		return Find<MainSceneController>();
	}

	// Gives the player one of that food, as the shop does (for free).
	static void Own(int food)
	{
		Singleton<CashTransactionsController>.I.BuyFood((FoodObject)Singleton<ProductController>.I.GetProductObjectById(typeof(FoodObject), food), false, true);
	}

	/// <summary>
	/// List.Find gives null for an id the player never bought, so reading .equipped on it throws
	/// rather than failing the assert.
	/// </summary>
	static BoughtDecorationObject Owned(int id) { return Player.boughtDecoration.Find(x => x.id == id); }

	// The host's hit: the plate's food dragged onto the pet.
	static void Feed(ConsumablePlateElement plate, MainSceneController main)
	{
		// The contact alone does not feed the pet; the following frame lets the game handle the
		// hit before the caller checks quantities.
		Physics2D.HostContact(plate.gameObject, main.CharacterContainer);
		EngineHost.Frame();
	}

	// Waits for the pet's speech bubble and taps it.
	static void TapBubble()
	{
		SpeechBubbleController bubble = null;
		// The bubble is assigned inside the condition, so the one clicked is the one that was
		// found. Bubbles whose button is not interactable are skipped, and RunUntil fails the test
		// if none appears within 5 s.
		RunUntil(() => (bubble = UnityEngine.Object.FindObjectsOfType<SpeechBubbleController>().FirstOrDefault(b => b.GetComponent<Button>().interactable)) != null, 5);
		Click(bubble);
	}

	[Fact]
	public void EachRoomLoadsWithItsEquippedDecorationsAndASleepingPetWakesOutsideTheBedroom()
	{
		MainSceneController main = InHouse();
		main.GotoKitchen();
		Assert.Equal("fridgeBroken", main.kitchen.gameObject.FindObject("Fridge").GetComponent<Image>().sprite.name);
		main.GotoBathroom();
		// Going to another room deactivates the room left behind.
		Assert.False(main.kitchen.gameObject.activeSelf);
		Assert.Equal("bathtubBroken", main.bathroom.decorationObjects.Single().GetComponent<Image>().sprite.name);
		main.GotoDinningRoom();
		Assert.Equal("Table", main.dinningroom.decorationObjects.Single().name);
		main.GotoBedroom();
		// Sorting the names makes the check independent of the bedroom's child order.
		Assert.Equal(new[] { "Bed", "Window" }, main.bedroom.decorationObjects.Select(x => x.name).OrderBy(x => x));

		Click(Find<StatusBarsController>().buttonLight);
		Assert.True(Player.status.isSleeping);
		// The pet fell asleep in the bedroom through the light button; moving to the kitchen wakes
		// it.
		main.GotoKitchen();
		Assert.False(Player.status.isSleeping);
	}

	[Fact]
	public void TheKitchenTableShowsTheFoodOwnedPagesWithTheArrowsAndThePetEatsFromAPlate()
	{
		MainSceneController main = InHouse();
		foreach (int food in new[] { APPLE, MILK, CARROT, CAKE })
		{
			Own(food);
		}
		Own(APPLE);
		main.GotoKitchen();
		// The table fills its plates during these frames, so it is read only afterwards.
		EngineHost.Run(0.1f);
		ConsumablesTableController table = Find<ConsumablesTableController>();
		Assert.True(table.rightArrow.gameObject.activeSelf);
		// The first page holds three plates; APPLE, owned twice, sits third with the label "2".
		// CAKE is owned but not on this page, and the right arrow is shown.
		Assert.Equal(new[] { MILK, CARROT, APPLE }, table.consumablePlates.Select(p => p.consumableObject.id));
		Assert.Equal("2", table.consumablePlates[2].amountLabel.text);

		Click(table.rightArrow);
		EngineHost.Run(0.5f);
		Assert.Contains(table.consumablePlates, p => p.consumableObject.id == CAKE);

		// Apple's quantity falls from 2 to 1. Five units were owned in all (2 + 1 + 1 + 1), so
		// this feed and the four below eat every one of them.
		Feed(table.consumablePlates[0], main);
		Assert.Equal(1, Player.boughtFood.Find(x => x.id == APPLE).currentQuantity);
		for (int i = 0; i < 4; i++)
		{
			// The first plate that still has food is picked; First would throw if every plate were
			// empty.
			Feed(table.consumablePlates.First(p => p.consumableObject.currentQuantity > 0), main);
		}
		// With all food eaten, the buy-food button appears and the arrow hides.
		Assert.True(table.buttonBuyFood.activeSelf);
		Assert.False(table.rightArrow.gameObject.activeSelf);
	}

	[Fact]
	public void APlateLeftEmptyAtLoadTakesFoodGainedAfterwards()
	{
		MainSceneController main = InHouse();
		Own(APPLE);
		main.GotoKitchen();
		EngineHost.Run(0.1f);
		ConsumablesTableController table = Find<ConsumablesTableController>();

		// MILK is gained after the kitchen loaded, when only APPLE was owned. The feed from the
		// apple plate then lets the first plate, empty at load, show milk and its icon.
		Own(MILK);
		Feed(table.consumablePlates[2], main);
		Assert.Equal(MILK, table.consumablePlates[0].consumableObject.id);
		Assert.True(table.consumablePlates[0].consumableIcon.gameObject.activeSelf);
	}

	[Fact]
	public void TheFoodShopShowsItsSectionsSellsFoodAndNamesWhatIsMissing()
	{
		MainSceneController main = InHouse();
		main.PressFoodShopButton();
		// The shop scene exists before its prices are written, so the wait also needs a non-empty
		// first price.
		RunUntil(() => Find<FoodShopSceneController>() != null && Find<FoodShopSceneController>().food[0].price.text != "", 5);
		FoodShopSceneController shop = Find<FoodShopSceneController>();
		Assert.Equal(new[] { "10", "15", "20" }, shop.food.Where(f => f.gameObject.activeSelf).Select(f => f.price.text));
		Assert.Equal("LV 1", shop.food[0].foodShelf.level.text);

		Click(shop.food[0]);
		// The first food costs 10: 150 - 10 = 140.
		Assert.Equal(140, Player.Coins);
		Assert.Equal(1, Player.boughtFood.Single(x => x.id == APPLE).currentQuantity);
		Assert.Equal(1, GameObject.Find("ShoppingCartContainer").transform.childCount);

		shop.NextSection();
		Assert.Equal("LV 2", shop.food[0].foodShelf.level.text);
		Assert.True(shop.food[0].foodShelf.band.activeSelf);
		// The second section is level 2 while the player is level 1, so the buy opens the locked
		// popup.
		Click(shop.food[0]);
		Assert.NotNull(Find<PopupProductLockedController>());
		shop.PreviousSection();
		Player.Coins = 0;
		Player.Diamonds = 5;
		// With 0 coins and 5 diamonds, the buy opens the insufficient-coins popup instead of
		// buying.
		Click(shop.food[0]);
		Assert.NotNull(Find<PopupInsuficientsCoinsController>());

		shop.GoBack();
		RunUntil(() => Find<MainSceneController>() != null, 5);
	}

	[Fact]
	public void TheEditModeRepairsBrowsesBuysEquipsAndUnequipsDecorations()
	{
		MainSceneController main = InHouse();
		main.GotoBathroom();
		main.SetRoomInEditMode();
		DecorationObjectController bathtub = main.bathroom.decorationObjects.Single().GetComponent<DecorationObjectController>();
		Assert.True(bathtub.selector.gameObject.activeSelf);

		Click(bathtub.selector);
		PopupRepairDecorationController repair = Find<PopupRepairDecorationController>();
		Assert.Equal("50", repair.priceLabel.text);
		repair.BuyProduct();
		// The repair costs 50: 150 - 50 = 100.
		Assert.Equal(100, Player.Coins);
		Assert.True(Owned(BATHTUB_REPAIRED).equipped);
		Assert.Equal("bathtubRepaired", bathtub.GetComponent<Image>().sprite.name);

		Click(bathtub.selector);
		DecorationShopSelectorController selector = Find<DecorationShopSelectorController>();
		Assert.Equal("Repaired bathtub", selector.labelName.text);
		selector.NextElement();
		Assert.Equal("300", selector.labelPrice.text);
		Assert.True(selector.buttonLock.activeSelf);
		// The deluxe bathtub is locked and costs 300, so the test sets enough experience and
		// exactly 300 coins, leaving 0 after the purchase.
		Player.Exp = 2000;
		Player.Coins = 300;
		Click(selector.buttonBuy);
		Assert.Equal(0, Player.Coins);
		Assert.True(Owned(BATHTUB_DELUXE).equipped);
		// Buying the deluxe bathtub equips it and unequips the repaired one in the same slot.
		Assert.False(Owned(BATHTUB_REPAIRED).equipped);
		Click(selector.buttonUnequip);
		Assert.False(Owned(BATHTUB_DELUXE).equipped);
		// With nothing equipped after the unequip, NextElement moves the selector back to the
		// repaired bathtub, which is then equipped again.
		selector.NextElement();
		Click(selector.buttonEquip);
		Assert.True(Owned(BATHTUB_REPAIRED).equipped);
		main.QuitEditMode();
		Assert.False(bathtub.selector.gameObject.activeSelf);
	}

	[Fact]
	public void TheTutorialGoesFromTheFirstWordsThroughShopEatingAndRepairToTheLastAndEndsSaved()
	{
		FirstStart("Blobby");
		MainSceneController main = Find<MainSceneController>();
		for (int i = 0; i < 3; i++)
		{
			TapBubble();
		}
		main.GotoKitchen();
		TapBubble();
		TapBubble();
		RunUntil(() => main.kitchen.foodShopButton.gameObject.activeSelf, 2);
		Click(main.kitchen.foodShopButton);
		RunUntil(() => Find<FoodShopSceneController>() != null, 5);
		TapBubble();
		TapBubble();
		FoodShopSceneController shop = Find<FoodShopSceneController>();
		// The shop clicks wait until the tutorial has reached this step.
		RunUntil(() => TUT.Current() == GameController.TUTORIAL_STEP.STEP_006_MIMITOS_SAYS_C, 1);
		for (int i = 0; i < 5; i++)
		{
			// i % 3 cycles through the three foods: 10, 15, 20, 10, 15, which is 70 coins.
			Click(shop.food[i % 3]);
		}
		TapBubble();
		RunUntil(() => Find<MainSceneController>() != null, 5);
		main = Find<MainSceneController>();
		TapBubble();
		RunUntil(() => TUT.Current() == GameController.TUTORIAL_STEP.STEP_008_EAT, 1);
		Feed(Find<ConsumablesTableController>().consumablePlates[0], main);
		for (int i = 0; i < 3; i++)
		{
			TapBubble();
		}
		RunUntil(() => main.buttonShopController.shopMenu.activeSelf, 1);

		main.SetRoomInEditMode();
		Click(main.kitchen.decorationObjects.Single().GetComponent<DecorationObjectController>().selector);
		Find<PopupRepairDecorationController>().BuyProduct();
		TapBubble();
		TapBubble();
		// At the tutorial's end the game passes through the loading scene again before reaching
		// the house.
		RunUntil(() => SceneManager.GetActiveScene().name == "LoadingScene", 5);
		RunUntil(() => Find<MainSceneController>() != null, 10);
		Assert.False(TUT.IsActive());
		// The default of 1 makes a missing key fail; the saved step must be 0.
		Assert.Equal(0, PlayerPrefs.GetInt("currentTutorialStep", 1));
		// 150 - 70 for the five foods - 50 for the repair = 30 coins.
		Assert.Equal(150 - 10 - 15 - 20 - 10 - 15 - 50, Player.Coins);
	}

	[Fact]
	public void AReturningStartUploadsAndOfflineGoesStraightToTheHouseWhereTheBlogWarns()
	{
		InHouse();
		// The priced call: 150 - 10 = 140, which must survive the relaunch below.
		Singleton<CashTransactionsController>.I.BuyFood((FoodObject)Singleton<ProductController>.I.GetProductObjectById(typeof(FoodObject), APPLE));

		Relaunch();
		// A returning player skips the intro canvas.
		Assert.False(Find<LoadingSceneController>().introCanvas.activeSelf);
		RunUntil(() => Find<MainSceneController>() != null, 10);
		Assert.Equal(("Blobby", 140, 1), (Player.Nick, Player.Coins, Player.boughtFood.Single().currentQuantity));

		Application.internetReachability = NetworkReachability.NotReachable;
		Relaunch();
		// Even with no connection, the relaunch reaches the house within 5 s.
		RunUntil(() => Find<MainSceneController>() != null, 5);
		Assert.Equal("Blobby", Player.Nick);
		// Its requests fail, so the news were never fetched: the blog's button warns.
		EngineHost.Run(1);
		Click(Find<MainSceneController>().blogButton);
		Assert.Equal("No connection", Find<ModalPanel>().title.text);
	}

	[Fact]
	public void EscapeAsksToExitAndYesSavesAndQuits()
	{
		InHouse();
		// 99 is a value no default gives, so reading it after the relaunch shows the exit saved
		// it.
		Player.Coins = 99;
		// The launch's news popup is a panel: it closes first.
		Find<GenericPanelController>().HidePanel();
		EngineHost.Run(0.5f);
		Input.HostKey(KeyCode.Escape);
		EngineHost.Frame();
		ModalPanel dialog = Find<ModalPanel>();
		Assert.Equal("Exit", dialog.title.text);
		Click(dialog.button1);
		Assert.True(Application.quitRequested);
		// Relaunch reloads from the same data folder, so only saved data survives it.
		Application.quitRequested = false;
		Relaunch();
		Assert.Equal(99, Player.Coins);
	}

	[Fact]
	public void TheExteriorsSocialMenuOpensOverItsDimmedBackground()
	{
		InHouse().PressExteriorButton();
		RunUntil(() => Find<ButtonSocialController>() != null, 10);
		ButtonSocialController social = Find<ButtonSocialController>();
		// The exterior's start-up runs for a second before the menu is tapped.
		EngineHost.Run(1);

		Click(social.transform.Find("ButtonSocial"));
		EngineHost.Run(0.5f);
		Assert.True(social.background.gameObject.activeInHierarchy);
		// Half a second after opening, the dimmed background is at half opacity.
		Assert.Equal(0.5f, social.background.color.a, 3);
		Click(social.transform.Find("ButtonSocial"));
		Assert.False(social.background.gameObject.activeInHierarchy);
	}

	// A bar like the loading scene's: two animated updates close together both count, and partial
	// updates that sum to its maximum make it ready.
	[Fact]
	public void TheProgressBarAddsOverlappingUpdatesAndIsReadyAtItsMaximum()
	{
		ProgressBar bar = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ProgressBar"))).GetComponent<ProgressBar>();
		// The second update starts 0.4 s after the first, while the first is still animating; the
		// bar ends at 30 + 30 = 60, read as 0.6.
		bar.AnimatedProgressUpdate(30);
		EngineHost.Run(0.4f);
		bar.AnimatedProgressUpdate(30);
		EngineHost.Run(1);
		Assert.Equal(0.6f, bar.percentage, 4);

		bar.ResetProgressBar();
		// 2 + 53 + 45 = 100, which the bar takes as its maximum.
		foreach (float amount in new[] { 2f, 53f, 45f })
		{
			bar.InstantProgressUpdate(amount);
		}
		Assert.True(bar.isReady());
	}

	// A new-item badge pulses while shown; hidden, it keeps its scale.
	[Fact]
	public void ANewBadgeStopsPulsingWhileHidden()
	{
		GameObject badge = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/NewBadge"));
		badge.AddComponent<NewBadgeAnimation>();
		RectTransform rect = badge.GetComponent<RectTransform>();
		EngineHost.Run(0.3f);
		// After 0.3 s of pulsing, the scale has moved away from one.
		Assert.NotEqual(Vector3.one, rect.localScale);

		badge.SetActive(false);
		// The scale is captured at the moment of hiding; a second later it must be unchanged.
		Vector3 scale = rect.localScale;
		EngineHost.Run(1);
		Assert.Equal(scale, rect.localScale);
	}

	[Fact]
	public void EatingAddsTheFoodsHungerAndCountsOnlyForTheMissionsFood()
	{
		MainSceneController main = InHouse();
		Own(APPLE);
		Own(MILK);
		DailyMissionObject mission = Singleton<DailyMissionController>.I.currentMission;
		(mission.type, mission.idFood, mission.currentValue, mission.status) = (DAILY_MISSION_TYPE.EAT_FOOD, APPLE, 0, DAILY_MISSION_STATUS.RUNNING);
		Player.status.Hunger = 1000;
		CharacterController pet = main.CharacterContainer.GetComponent<CharacterController>();

		pet.Eat(Player.boughtFood.Find(x => x.id == MILK));
		// Milk adds 800 hunger (1000 to 1800), and its only unit is used up. The mission stays at
		// 0 because milk is not the mission's food.
		Assert.Equal((1800, 0, 0), (Player.status.Hunger, mission.currentValue, Player.boughtFood.Find(x => x.id == MILK).currentQuantity));
		pet.Eat(Player.boughtFood.Find(x => x.id == APPLE));
		// Apple adds 1000 hunger (1800 to 2800) and counts once for the mission.
		Assert.Equal((2800, 1), (Player.status.Hunger, mission.currentValue));
	}
}
