// Jobs: the exterior (first visit and its tour, the restyle shop, the garden), the farm (tutorial, boxes, merges,
// pens, the x2 video, the upgrade) and the rating asked after their rewards; then the rules they rest on: the
// garden's state over time, the merge of two equal slimes, the pen's capacity. A returning player in the house
// (150 coins, level 1) with the served catalogue.
public class ExteriorTests : GameSession
{
	public ExteriorTests()
	{
		StartInHouse("Blobby");
	}

	// The object once it is there and has started.
	static T Opened<T>() where T : Component
	{
		RunUntil(() => Find<T>() != null, 3);
		EngineHost.Frame();
		return Find<T>();
	}

	// The house's exterior button (after its ad).
	static ExteriorSceneController EnterExterior()
	{
		Click(GameObject.Find("ButtonExterior"));
		return Opened<ExteriorSceneController>();
	}

	// The first visit and its tour: each speech bubble tapped, then the exterior reloaded in normal mode.
	static ExteriorSceneController Visit() { return Tour(EnterExterior()); }

	static ExteriorSceneController Tour(ExteriorSceneController first)
	{
		for (int i = 0; i < 6; i++)
		{
			RunUntil(() => Bubble() != null, 2);
			Click(Bubble());
		}
		RunUntil(() => Find<ExteriorSceneController>() != null && Find<ExteriorSceneController>() != first, 5);
		EngineHost.Frame();
		return Find<ExteriorSceneController>();
	}

	static SpeechBubbleController Bubble()
	{
		return UnityEngine.Object.FindObjectsOfType<SpeechBubbleController>().FirstOrDefault(b => b.GetComponent<Button>().interactable);
	}

	// The farm building's tooltip, Enter (after its ad).
	static FarmSceneController EnterFarm(ExteriorSceneController exterior)
	{
		Click(exterior.farmButton);
		Click(Find<ModalTooltip>().button1);
		return Opened<FarmSceneController>();
	}

	// The garden's tooltip, Plant.
	static GardenController Plant(ExteriorSceneController exterior)
	{
		Click(exterior.gardenButton);
		Click(Find<ModalTooltip>().button1);
		return exterior.GetComponent<GardenController>();
	}

	// A player who planted the garden and comes back after its collect time: the plant date moved back in the
	// player's data by the crop's hours, then the exterior entered again from the house.
	static GardenController FullGarden(ExteriorSceneController exterior)
	{
		Plant(exterior);
		return ComeBackLater(exterior);
	}

	static GardenController ComeBackLater(ExteriorSceneController exterior)
	{
		BoughtGardenObject garden = Player.boughtGardens.Find(x => x.equipped);
		garden.initialPlantDate = garden.initialPlantDate.AddHours(-garden.GetProductObject().timeCollect);
		Click(exterior.houseButton);
		RunUntil(() => Find<MainSceneController>() != null, 5);
		return EnterExterior().GetComponent<GardenController>();
	}

	static void Own(int kind, int amount)
	{
		Player.discoveredMonsters.Add(new DiscoveredMonster { id = kind, currentAmount = amount, totalTimesAmount = amount, discoveredDate = DateTime.Now });
	}

	static MonsterBehaviour[] Slimes(int kind)
	{
		return UnityEngine.Object.FindObjectsOfType<MonsterBehaviour>().Where(m => m.id == kind).ToArray();
	}

	// A reward popup's claim: the cash arrives, then its callback runs and the popup closes.
	static void Claim()
	{
		RunUntil(() => GameObject.Find("claimButton") != null, 3);
		GameObject claim = GameObject.Find("claimButton");
		Click(claim);
		RunUntil(() => claim == null, 3);
	}

	[Fact]
	public void TheFirstVisitGrantsTheDefaultsRunsTheTourAndTheHouseButtonGoesBack()
	{
		ExteriorSceneController first = EnterExterior();
		Assert.Equal(1, Player.boughtFarms.Single(x => x.equipped).id);
		Assert.Equal(1, Player.boughtGardens.Single(x => x.equipped).id);
		Assert.Equal(new[] { "fenceDefault", "grassDefault", "houseDefault" }, new[] { first.fenceImage, first.grassImage, first.houseImage }.Select(i => i.sprite.name).OrderBy(n => n));
		Assert.Equal("farmLevel1", first.farmImage.sprite.name);
		RunUntil(() => Bubble() != null, 1);
		Assert.Equal(GameObjectTranslator.i18n("Tutorial.Exterior.001"), Bubble().text.text);

		ExteriorSceneController exterior = Tour(first);
		Assert.False(GC.I().firstTimeExterior);
		Assert.False(exterior.CharacterContainer.activeSelf);
		Assert.Null(Bubble());

		Click(exterior.houseButton);
		RunUntil(() => SceneManager.GetActiveScene().name == "MainScene", 5);
	}

	[Fact]
	public void TheShopBuysEquipsAndUnequipsAFenceAndClosingRestoresTheEquippedLook()
	{
		ExteriorSceneController exterior = Visit();
		Click(exterior.shopButton);
		ExteriorShopSlotController fences = exterior.slotControllers.Find(s => s.type == "Fence");
		Click(fences);
		ExteriorShopSelectorController selector = Find<ExteriorShopSelectorController>();
		Assert.Equal("Wooden fence", selector.labelName.text);
		Click(fences);
		Assert.Equal("fenceStone", exterior.fenceImage.sprite.name);

		Click(selector.buttonBuy);
		Assert.Equal(120, Player.Coins);
		Assert.True(Player.boughtDecoration.Single(x => x.id == 19).equipped);
		Click(selector.buttonUnequip);
		Assert.Equal("fenceDefault", exterior.fenceImage.sprite.name);
		Click(selector.buttonEquip);

		ExteriorShopSlotController houses = exterior.slotControllers.Find(s => s.type == "House");
		Click(houses);
		Click(houses);
		Assert.Equal("houseStone", exterior.houseImage.sprite.name);
		Click(exterior.closebutton);
		Assert.Equal("houseDefault", exterior.houseImage.sprite.name);
		Assert.Equal("fenceStone", exterior.fenceImage.sprite.name);
	}

	[Fact]
	public void AfterUnequippingTheDefaultFenceTheSlotOpensOnAFence()
	{
		ExteriorSceneController exterior = Visit();
		Click(exterior.shopButton);
		ExteriorShopSlotController fences = exterior.slotControllers.Find(s => s.type == "Fence");
		Click(fences);
		Click(Find<ExteriorShopSelectorController>().buttonUnequip);
		Click(exterior.closebutton);

		Click(exterior.shopButton);
		Click(fences);
		Assert.Equal("Stone wall", Find<ExteriorShopSelectorController>().labelName.text);
	}

	[Fact]
	public void APlantedGardenIsFullOnlyAfterItsCollectTimeAndKeepingTheHarvestPutsItsFoodInTheKitchen()
	{
		ExteriorSceneController exterior = Visit();
		GardenController garden = Plant(exterior);
		EngineHost.Run(2);
		Assert.Equal((int)GardenController.GARDEN_STATE.PLANTED, garden.currentGarden.state);
		Assert.False(garden.gardenButton.gameObject.activeSelf);
		Assert.Equal("GardenLevel1Medium", garden.gardenImage.sprite.name);

		garden = ComeBackLater(exterior);
		Assert.Equal((int)GardenController.GARDEN_STATE.FULL, garden.currentGarden.state);
		Assert.True(garden.gardenButton.gameObject.activeSelf);
		Assert.Equal("GardenLevel1Full", garden.gardenImage.sprite.name);
		Click(garden.gardenButton);
		PopupCollectGardenController popup = Opened<PopupCollectGardenController>();
		Assert.Equal("x3", popup.amountProductText.text);
		Click(popup.transform.Find("ButtonKeep"));

		Assert.Equal(3, Player.boughtFood.Single(x => x.id == 1).currentQuantity);
		Assert.Equal((int)GardenController.GARDEN_STATE.EMPTY, garden.currentGarden.state);
		Click(Opened<PopupWithTutorialController>().okButton);
		Assert.True(GC.I().firstTimeFarm);
	}

	[Fact]
	public void SellingTheHarvestCreditsItsCoinsAndRatingTheGameGivesTwentyDiamonds()
	{
		GardenController garden = FullGarden(Visit());
		Click(garden.gardenButton);
		Click(Opened<PopupCollectGardenController>().sellButton);
		Claim();
		Assert.Equal(180, Player.Coins);

		Rating("Rate");
		Claim();
		Assert.Equal(20, Player.Diamonds);
	}

	// The garden's tooltip, Info, Upgrade.
	static void UpgradeGarden(ExteriorSceneController exterior)
	{
		Click(exterior.gardenButton);
		Click(Find<ModalTooltip>().button2);
		Click(Opened<PopupInfoGardenController>().upgradeButton);
	}

	[Fact]
	public void TheUpgradePopupBuysTheNextGardenAndTheOneThatGivesDiamondsPaysItsHarvestAsAReward()
	{
		ExteriorSceneController exterior = Visit();
		Player.Diamonds = 20;
		UpgradeGarden(exterior);
		Assert.Equal(2, Player.boughtGardens.Single(x => x.equipped).id);
		Assert.Equal(110, Player.Coins);
		Assert.Equal("GardenLevel2Empty", exterior.GetComponent<GardenController>().gardenImage.sprite.name);
		UpgradeGarden(exterior);
		Assert.Equal(0, Player.Diamonds);

		Click(FullGarden(exterior).gardenButton);
		Claim();
		Assert.Equal(5, Player.Diamonds);
		Assert.Null(Find<PopupCollectGardenController>());
	}

	// The upgrade popup opened on a planted garden (as the host's call opens it) and closed unbought, then the
	// harvest popup left without keep or sell: the game sent to the background and started again.
	[Fact]
	public void TheCropStaysThroughAnUpgradePopupClosedUnboughtAndAHarvestPopupLeftOpen()
	{
		ExteriorSceneController exterior = Visit();
		GardenController garden = Plant(exterior);
		garden.ButtonUpgradePressed();
		Click(Opened<PopupInfoGardenController>().transform.Find("ButtonClose"));
		Assert.Equal((int)GardenController.GARDEN_STATE.PLANTED, garden.currentGarden.state);

		Click(ComeBackLater(exterior).gardenButton);
		Opened<PopupCollectGardenController>();
		EngineHost.Pause();
		Relaunch();
		RunUntil(() => Find<MainSceneController>() != null, 30);
		Assert.Equal((int)GardenController.GARDEN_STATE.FULL, Player.boughtGardens.Single(x => x.equipped).state);
	}

	// A garden upgrade left at the popup for missing coins; then the garden planted and the farm's upgrade paid
	// with diamonds.
	[Fact]
	public void AnotherPurchaseConfirmedAfterACancelledGardenUpgradeLeavesThePlantedGarden()
	{
		ExteriorSceneController exterior = Visit();
		Player.Coins = 0;
		Player.Diamonds = 5;
		UpgradeGarden(exterior);
		Click(Opened<PopupInsuficientsCoinsController>().transform.Find("ButtonClose"));
		EngineHost.Run(1);
		GardenController garden = Plant(exterior);
		EngineHost.Run(1);

		Click(exterior.farmButton);
		Click(Find<ModalTooltip>().button2);
		Click(Opened<PopupInfoFarmController>().upgradeButton);
		Click(Opened<PopupInsuficientsCoinsController>().transform.Find("ButtonBuy"));
		Assert.Equal(2, Player.boughtFarms.Single(x => x.equipped).id);
		Assert.Equal(1, Player.boughtGardens.Single(x => x.equipped).id);
		Assert.Equal((int)GardenController.GARDEN_STATE.PLANTED, garden.currentGarden.state);
	}

	[Fact]
	public void TheFarmShowsItsTutorialAndTheFirstBoxHatchesANewSlimeWhosePrizeAsksForFeedback()
	{
		EnterFarm(Visit());
		Click(Opened<PopupWithTutorialController>().okButton);
		Assert.False(GC.I().firstTimeFarm);

		Input.HostTap(Opened<MonsterBoxBehaviour>().gameObject);
		RunUntil(() => Find<MonsterBehaviour>() != null, 2);
		MonsterBehaviour slime = Find<MonsterBehaviour>();
		Assert.Equal(1, Player.discoveredMonsters.Single(x => x.id == slime.id).currentAmount);
		Claim();
		Assert.Equal(150 + Singleton<FarmController>.I.GetMonsterById(slime.id).rewardCoins, Player.Coins);

		Rating("Feedback");
		ModalPanel panel = Opened<ModalPanel>();
		panel.inputField.text = "More slimes!";
		Click(panel.button1);
		Claim();
		Assert.Equal(20, Player.Diamonds);

		Click(GameObject.Find("ButtonBack"));
		RunUntil(() => SceneManager.GetActiveScene().name == "ExteriorScene", 5);
	}

	// The farm building's tooltip, closed by its button and gone with the exterior, had its 999 s auto-hide pending:
	// it must not run on the destroyed tooltip (the tween engine's safe mode would catch its failure).
	[Fact]
	public void TheExteriorTooltipsAutoHideAfterEnteringTheFarmLogsNoError()
	{
		EnterFarm(Visit());
		string log = System.IO.Path.Combine(Application.persistentDataPath, "game.log");
		int caught = System.IO.File.ReadLines(log).Count(l => l.Contains("safe mode"));
		EngineHost.Run(1000);
		NoErrorLogged();
		Assert.Equal(caught, System.IO.File.ReadLines(log).Count(l => l.Contains("safe mode")));
	}

	[Fact]
	public void ABoxOfTheLastKindHatchesItWithItsOwnIconInTheLastPrizeSlotAndItsPrize()
	{
		FarmSceneController farm = EnterFarm(Visit());
		Click(Opened<PopupWithTutorialController>().okButton);
		// The spawner's rarest roll: a box of the last kind.
		Monster last = Singleton<FarmController>.I.monsters.Last();
		MonsterBoxBehaviour box = Opened<MonsterBoxBehaviour>();
		box.GetData(last, Resources.Load<GameObject>("Prefabs/Farm/Monsters/Monster" + last.id));
		Input.HostTap(box.gameObject);
		RunUntil(() => Find<PopupImageRewardController>() != null, 2);
		Assert.Same(Resources.Load<Sprite>("Sprites/Farm/Monsters/icons/color/" + last.imageName), farm.monsterPrizesContainer.transform.GetChild(last.id - 1).GetComponent<Image>().sprite);
	}

	[Fact]
	public void TwoEqualSlimesMergeIntoTheNextKindAndUnequalOnesDoNot()
	{
		Own(1, 2);
		Own(3, 1);
		EnterFarm(Visit());
		MonsterBehaviour[] ones = Slimes(1);
		Input.HostTap(ones[0].gameObject);
		Physics2D.HostContact(ones[0].gameObject, Slimes(3)[0].gameObject);
		EngineHost.Run(1);
		Assert.Equal(2, Slimes(1).Length);

		Input.HostTap(ones[0].gameObject);
		Physics2D.HostContact(ones[0].gameObject, ones[1].gameObject);
		RunUntil(() => Slimes(2).Length == 1, 2);
		Assert.Empty(Slimes(1));
		Assert.Equal(0, Player.discoveredMonsters.Single(x => x.id == 1).currentAmount);
		Assert.Equal(1, Player.discoveredMonsters.Single(x => x.id == 2).currentAmount);
		Assert.Equal(GameObjectTranslator.i18n("Word.NewMonster"), Opened<PopupImageRewardController>().titleLabel.text);
	}

	// The slime of the first kind of the second pen, made by a merge, walks to that pen's centre (here off its origin).
	[Fact]
	public void ASlimeOfTheSecondPensKindWalksToItsCentre()
	{
		Own(5, 2);
		FarmSceneController farm = EnterFarm(Visit());
		Transform centre = farm.GetComponent<SpawnMonsterController>().CenterFarm02;
		centre.localPosition = new Vector3(100, 50, 0);
		MonsterBehaviour[] fives = Slimes(5);
		Input.HostTap(fives[0].gameObject);
		Physics2D.HostContact(fives[0].gameObject, fives[1].gameObject);
		RunUntil(() => Slimes(6).Length == 1, 2);
		MonsterBehaviour six = Slimes(6)[0];
		RunUntil(() => !six.changingFarm, 3);
		Assert.Equal("Farm2", six.transform.parent.parent.name);
		Assert.Equal(100, six.transform.localPosition.x, 2);
		Assert.Equal(50, six.transform.localPosition.y, 2);
	}

	// Each step of a wandering slime ends within the farm's maximum movement distance of where it began.
	[Fact]
	public void AWanderingSlimeStepsNoFartherThanTheMaximumDistance()
	{
		UnityEngine.Random.InitState(1);
		Own(1, 1);
		FarmSceneController farm = EnterFarm(Visit());
		MonsterBehaviour slime = Slimes(1)[0];
		for (int i = 0; i < 3; i++)
		{
			RunUntil(() => slime.possible, 60);
			Vector2 from = slime.transform.localPosition;
			RunUntil(() => !slime.possible, 1);
			RunUntil(() => slime.possible, 60);
			Assert.InRange(Vector2.Distance(from, slime.transform.localPosition), 0, farm.maxSlimesMovementDistance + 0.01f);
		}
	}

	[Fact]
	public void APenAtItsCapacityGetsNoMoreBoxes()
	{
		// A farm of capacity 10 whose boxes come every second.
		Singleton<ProductController>.I.productsFarm.Find(x => x.id == 1).timeSpawn = 1;
		Own(1, 9);
		EnterFarm(Visit());
		Assert.Null(Find<MonsterBoxBehaviour>());
		EngineHost.Run(1.5f);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MonsterBoxBehaviour>());
		EngineHost.Run(3);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MonsterBoxBehaviour>());
	}

	[Fact]
	public void TheArrowsShowAPenOnceItHasASlime()
	{
		Own(6, 1);
		EnterFarm(Visit());
		FarmSelectorController pens = Find<FarmSelectorController>();
		Assert.False(pens.previousButton.gameObject.activeSelf);
		Click(pens.nextButton);
		Assert.Equal("2/4", pens.currentFarmText.text);
		Assert.Equal("Farm2", Slimes(6)[0].transform.parent.parent.name);
		Assert.False(pens.nextButton.gameObject.activeSelf);
		Click(pens.previousButton);
		Assert.Equal(1, pens.currentFarm);
	}

	[Fact]
	public void TheX2VideoHalvesTheSpawnTime()
	{
		FarmSceneController farm = EnterFarm(Visit());
		Click(farm.X2Button);
		Click(Opened<PopupInfoAcceptController>().button);
		EngineHost.Frame();

		Assert.Equal(15, farm.GetComponent<SpawnMonsterController>().spawnTime);
		Assert.False(farm.X2Button.interactable);
	}

	[Fact]
	public void TheFarmsUpgradePopupBuysTheNextFarm()
	{
		ExteriorSceneController exterior = Visit();
		Click(exterior.farmButton);
		Click(Find<ModalTooltip>().button2);
		Click(Opened<PopupInfoFarmController>().upgradeButton);

		Assert.Equal(2, Player.boughtFarms.Single(x => x.equipped).id);
		Assert.Equal(100, Player.Coins);
		Assert.Equal("farmLevel2", exterior.farmImage.sprite.name);
		Assert.Equal(15, EnterFarm(exterior).GetComponent<SpawnMonsterController>().capacity);
	}
}
