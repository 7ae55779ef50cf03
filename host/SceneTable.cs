// Stand-in for the game's scene files and the prefabs they need: for each scene the code loads and whose code is in the files, its root objects, the scene's components from src and the references the Inspector would set.
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Every root (and every prefab) is a placeholder, so a component added to it gets a blank child for each
// object field it leaves empty, named after the field. The builders below only place those
// children, set what starts hidden, wire the buttons to the methods the Inspector would call, and set the
// few references that must be one particular object.
public static partial class SceneTable
{
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("LoadingScene", LoadingScene);
		EngineHost.RegisterScene("MainScene", MainScene);
		EngineHost.RegisterScene("ExteriorScene", ExteriorScene);
		EngineHost.RegisterScene("FarmScene", FarmScene);
		EngineHost.RegisterScene("FoodShopScene", FoodShopScene);
		EngineHost.RegisterScene("AlbumScene", AlbumScene);
		EngineHost.RegisterScene("DailyMissionScene", DailyMissionScene);
		EngineHost.RegisterScene("MinigamesScene", MinigamesScene);
		EngineHost.RegisterScene("StackMiniGameScene", StackMiniGameScene);
		EngineHost.RegisterScene("RunMiniGameScene", RunMiniGameScene);
		EngineHost.RegisterScene("TrafficMiniGameScene", TrafficMiniGameScene);
		EngineHost.RegisterPrefab("Prefabs/Rooms/DinningroomContainer", DinningroomContainer);
		EngineHost.RegisterPrefab("Prefabs/Rooms/KitchenContainer", KitchenContainer);
		EngineHost.RegisterPrefab("Prefabs/Rooms/BathroomContainer", BathroomContainer);
		EngineHost.RegisterPrefab("Prefabs/Rooms/BedroomContainer", BedroomContainer);
		EngineHost.RegisterPrefab("Prefabs/SpeechBubble", SpeechBubble);
		EngineHost.RegisterPrefab("Prefabs/PopupRepairDecoration", t => { PopupRepairDecorationController p = t.AddComponent<PopupRepairDecorationController>(); Button(t, "ButtonBuy", p.BuyProduct); Button(t, "ButtonClose", p.HidePanel); });
		EngineHost.RegisterPrefab("Prefabs/PopupGlobalTrophiesReward", t => { PopupGlobalTrophiesRewardController p = t.AddComponent<PopupGlobalTrophiesRewardController>(); Wire(p.claimButton, p.ClaimReward); });
		EngineHost.RegisterPrefab("Prefabs/PopupDailyRankingsResults", PopupDailyRankingsResults);
		EngineHost.RegisterPrefab("Prefabs/MiniGames/_PopupContinueMiniGame", PopupContinueMiniGame);
		EngineHost.RegisterPrefab("Prefabs/MiniGames/PopupMinigamesPause", PopupMinigamesPause);
		EngineHost.RegisterPrefab("Prefabs/MiniGames/Stack/StackPieces/stackMinigameBarrel", StackPiece);
		EngineHost.RegisterPrefab("Prefabs/MiniGames/Stack/StackPieces/stackMinigameBox", StackPiece);
		RegisterShopPrefabs();
		RegisterPetCarePrefabs();
		RegisterExteriorPrefabs();
		foreach (string panel in new[] { "ModalPanel", "ModalPanelTall", "ModalPanelScroll" })
		{
			EngineHost.RegisterPrefab("Prefabs/" + panel, ModalPanelPrefab);
		}
		EngineHost.RegisterPrefab("Prefabs/ModalTooltipTop", ModalTooltipPrefab);
		EngineHost.RegisterPrefab("Prefabs/ModalTooltipBottom", ModalTooltipPrefab);
		RegisterOnlinePrefabs();
	}

	static GameObject Root(string name) { return EngineHost.NewPlaceholder(name); }

	static GameObject Child(GameObject parent, string name) { return EngineHost.NewPlaceholder(name, parent.transform); }

	static T Root<T>(string name) where T : Component { return Root(name).AddComponent<T>(); }

	static T Child<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

	static void Put(Component c, GameObject parent) { Put(c.gameObject, parent); }

	static void Put(GameObject go, GameObject parent) { go.transform.SetParent(parent == null ? null : parent.transform, false); }

	static void Hide(Component c) { c.gameObject.SetActive(false); }

	// For a field the placeholder filled with a blank child: drops the blank and returns the scene's object.
	static T Replace<T>(T blank, T real) where T : Component
	{
		Object.DestroyImmediate(blank.gameObject);
		return real;
	}

	static GameObject Replace(GameObject blank, GameObject real)
	{
		Object.DestroyImmediate(blank);
		return real;
	}

	static Button Button(GameObject parent, string name, UnityAction onClick) { return Wire(Child(parent, name), onClick); }

	static Button Wire(Component c, UnityAction onClick) { return Wire(c.gameObject, onClick); }

	static Button Wire(GameObject go, UnityAction onClick)
	{
		Button b = go.GetComponent<Button>();
		b.onClick.AddListener(onClick);
		return b;
	}

	// A private field the Inspector sets ([SerializeField]).
	static void Inspector(object component, string field, object value)
	{
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
	}

	static GameObject Canvas(string name)
	{
		GameObject canvas = Root(name);
		canvas.AddComponent<Canvas>();
		return canvas;
	}

	static Camera MainCamera()
	{
		GameObject camera = Root("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		return camera.AddComponent<Camera>();
	}

	// The canvases every scene's popups are put on, last so that they draw on top; returns ModalCanvas.
	static GameObject Popups()
	{
		GameObject modal = Canvas("ModalCanvas");
		Canvas("ForcedModalCanvas").AddComponent<CanvasScaler>();
		return modal;
	}

	// The scene's coins and diamonds, which reward popups fly their cash to.
	static CashBarController CashBar(GameObject parent)
	{
		return Child<CashBarController>(parent, "CashBar");
	}

	// The flying-cash animation of reward popups, towards the scene's cash bar.
	static void RewardAnimator(CashBarController cashBar)
	{
		RewardAnimatorController animator = Root<RewardAnimatorController>("RewardAnimator");
		animator.cashBarController = Replace(animator.cashBarController, cashBar);
	}

	// A product selector's buttons (the decorations' and the exterior's).
	static void WireSelector(ProductShopSelectorController s)
	{
		Wire(s.buttonBuy, s.BuyProduct);
		Wire(s.buttonEquip, s.Equip);
		Wire(s.buttonUnequip, s.Unequip);
		Wire(s.buttonLock, s.UnlockObject);
		Wire(s.expMultiplierIndicator, s.OpenExpMultiplierInfoPanel);
		// The price shows on the buy button, the level to reach on the lock, the bonus on its badge.
		OnButton(s.buttonBuy, s.labelPrice, s.iconCash);
		Put(s.labelLevelToUnlock, s.buttonLock);
		Put(s.expMultiplierLabel, s.expMultiplierIndicator.gameObject);
		Button(s.gameObject, "ButtonNext", s.NextElement);
		Button(s.gameObject, "ButtonPrevious", s.PreviousElement);
		Button(s.popupExpMultiplierInfo.gameObject, "ButtonClose", () => s.popupExpMultiplierInfo.gameObject.SetActive(false));
		Hide(s.popupExpMultiplierInfo);
	}

	static void LoadingScene()
	{
		MainCamera();
		LoadingSceneController c = Root<LoadingSceneController>("LoadingSceneController");
		// The intro: its animation, then the adopt popup (faded in by the code) with the nick input.
		GameObject intro = c.introCanvas;
		intro.SetActive(false);
		Put(c.popupIntro, intro);
		Put(c.popupAdopt, intro);
		c.popupAdopt.SetActive(false);
		c.popupAdopt.GetComponent<CanvasGroup>().alpha = 0;
		Put(c.popupAnimation, c.popupAdopt);
		Hide(c.popupAnimation);
		Put(c.textInput, c.popupAdopt);
		Put(c.errorLabel, c.popupAdopt);
		c.errorLabel.text = "INVALID NICK: 3 TO 15 CHARACTERS, WITH NO STRANGE CHARACTERS.";
		c.errorLabel.color = new Color(1, 0, 0, 0);
		Put(c.setNickButton, c.popupAdopt);
		Wire(c.setNickButton, c.SetNickButtonPressed);
		// The loading screen: the logo, the bar and the dots.
		c.loadingCanvas.SetActive(false);
		Put(c.mimitosLogo2, c.loadingCanvas);
		Put(c.progressBar, c.loadingCanvas);
		Put(c.dotsText, c.loadingCanvas);
		c.blackFront.color = new Color(0, 0, 0, 0);
		Popups();
	}

	static void MainScene()
	{
		MainCamera();
		GameObject canvas = Canvas("MainCanvas");
		Child(canvas, "Rooms");
		MainSceneController c = Root<MainSceneController>("MainSceneController");

		// The pet: the controller on the container, its look on the child made for its field; a plate's
		// food dragged onto its trigger is eaten.
		c.CharacterContainer.AddComponent<CharacterController>();
		c.CharacterContainer.AddComponent<BoxCollider2D>().isTrigger = true;
		Put(c.CharacterContainer, canvas);

		StatusBarsController status = Child<StatusBarsController>(canvas, "StatusBar");
		Hide(status.buttonLight);
		Child(status.buttonLight.gameObject, "LightIcon");
		Hide(status.buttonEnergy);
		Wire(status.buttonEnergy, status.buttonEnergy.gameObject.AddComponent<EnergyButtonController>().OnButtonPressed);
		CashBarController cashBar = CashBar(canvas);

		// The menu, hidden in the edit mode: rooms, the other scenes, and the shop button with its menu.
		GameObject menu = Child(canvas, "Menu");
		menu.tag = "MainMenuHiddeableElements";
		Button(menu, "ButtonKitchen", c.GotoKitchen);
		Button dinningroom = Button(menu, "ButtonDinningRoom", c.GotoDinningRoom);
		Button bedroom = Button(menu, "ButtonBedroom", c.GotoBedroom);
		Button bathroom = Button(menu, "ButtonBathroom", c.GotoBathroom);
		Button exterior = Button(menu, "ButtonExterior", c.PressExteriorButton);
		Put(c.badgeExterior, exterior.gameObject);
		Button minigames = Button(menu, "ButtonMinigames", c.PressMinigamesButton);
		Button dailyMission = Button(menu, "ButtonDailyMission", c.PressDailyMisionButton);
		Button album = Button(menu, "ButtonAlbum", c.PressAlbumSceneButton);
		Button account = Button(menu, "ButtonPlayerAccount", c.PressPlayerAccountButton);
		Button(menu, "ButtonInitialPack", c.PressInitialPackButton);
		Put(c.blogButton, menu);
		Wire(c.blogButton, c.PressBlogButton);
		NotificationBadgeController blogBadge = c.blogButton.AddComponent<NotificationBadgeController>();
		blogBadge.valueType = NotificationBadgeController.VALUE_TYPE.BLOG;
		Put(blogBadge.valueText, blogBadge.badgeObject);
		Put(c.dailyRankingResultButton, menu);
		Wire(c.dailyRankingResultButton, c.PressDailyRankingResultButton);
		Put(c.stickersPackFreeContainer, menu);
		Wire(c.stickersPackFreeContainer, c.ClaimFreeStickerPack);
		Child(c.stickersPackFreeContainer, "TooltipRef");
		ButtonShopController shop = c.buttonShopController;
		Put(shop, menu);
		Wire(shop, shop.PressShopButton);
		Put(shop.badge.valueText, shop.badge.badgeObject);
		// The shop's menu opens beside its button.
		Put(shop.shopMenu, menu);
		shop.shopMenu.SetActive(false);
		Put(shop.buttonClothes, shop.shopMenu);
		Put(shop.buttonFood, shop.shopMenu);
		Wire(shop.buttonFood, c.PressFoodShopButton);
		Put(shop.buttonPotions, shop.shopMenu);
		Wire(shop.buttonPotions, () => Singleton<SceneLoader>.I.Load("PotionsShopScene"));
		ClothesShop(canvas, shop);
		Button(shop.shopMenu, "ButtonDecorations", c.SetRoomInEditMode);
		// During the dining-room tutorial the other scenes hide and the other rooms and the shop wait.
		c.elementsToHideInDinningRoomTutorial = new[] { exterior.gameObject, minigames.gameObject, dailyMission.gameObject, album.gameObject, account.gameObject, c.blogButton };
		c.elementsToDisableInDinningRoomTutorial = new[] { dinningroom, bedroom, bathroom, shop.GetComponent<Button>() };

		// The edit mode: the decoration selector and the way out.
		GameObject edit = c.UIContainerEditMode;
		Put(edit, canvas);
		edit.SetActive(false);
		DecorationShopSelectorController selector = Child<DecorationShopSelectorController>(edit, "DecorationShopSelector");
		WireSelector(selector);
		Button(edit, "ButtonQuitEditMode", c.QuitEditMode);

		// Shown by the tutorial, the news and the tutorial's end.
		Hide(c.hungerIndicador);
		Hide(c.repairIndicador);
		c.blackBg.color = new Color(0, 0, 0, 0);
		Hide(c.blackBg);
		RewardAnimator(cashBar);
		Canvas("BubblesCanvas");
		Canvas("FoamCanvas");
		GameObject modal = Popups();
		PopupNewsUpdateController news = c.popupNewsUpdate.AddComponent<PopupNewsUpdateController>();
		Button(c.popupNewsUpdate, "ButtonClose", news.HidePanel);
		Put(c.popupNewsUpdate, modal);
		c.popupNewsUpdate.SetActive(false);
		PopupCrossPromotionController cross = c.crossPromotionPopup;
		Put(cross, modal);
		Wire(cross.donwloadButton, cross.DownloadGame);
		Button(cross.gameObject, "ButtonClose", cross.HidePanel);
		Hide(cross);
		PetCare(c, canvas, status, modal);
	}

	static void ExteriorScene()
	{
		MainCamera();
		ExteriorSceneController c = Root<ExteriorSceneController>("ExteriorSceneController");
		GardenController garden = c.gameObject.AddComponent<GardenController>();
		garden.debugGardensInfo = false;
		// The garden button's picture, its shine and the point the time-left tooltip goes to are on the button.
		Put(garden.gardenButtonImage, garden.gardenButton.gameObject);
		// The pet, for the first visit's tour (its Spine animation on a child of the container).
		Child<SkeletonAnimation>(c.CharacterContainer, "Character");
		CashBarController cashBar = c.cashBar.AddComponent<CashBarController>();
		Wire(c.shopButton, c.PressShopButton);
		Wire(c.closebutton, c.PressCloseButton);
		// The shop's close button is one of its buttons: closing the shop hides them all.
		Put(c.closebutton, c.allButtons);
		Wire(c.backHouseButton, c.PressHouseButton);
		Wire(c.houseButton, c.PressHouseButton);
		Wire(c.gardenButton, () => c.PressGardenButton(c.gardenButton.gameObject));
		Wire(c.farmButton, () => c.PressFarmButton(c.farmButton.gameObject));
		// The shop: a slot for each exterior decoration type, opening the selector.
		ExteriorShopSelectorController selector = c.shopSelector.AddComponent<ExteriorShopSelectorController>();
		WireSelector(selector);
		foreach (string type in new[] { "House", "Fence", "Grass" })
		{
			ExteriorShopSlotController slot = Child<ExteriorShopSlotController>(c.allButtons, "Slot" + type);
			slot.type = type;
			slot.selector = Replace(slot.selector, selector);
			Child(slot.gameObject, "Icon");
			Wire(slot, slot.SelectForEdit);
			c.slotControllers.Add(slot);
		}
		SocialButton();
		RewardAnimator(cashBar);
		Popups();
	}

	static void FarmScene()
	{
		MainCamera();
		FarmSceneController c = Root<FarmSceneController>("FarmSceneController");
		FarmSelectorController selector = Root<FarmSelectorController>("FarmSelector");
		Wire(selector.previousButton, selector.ChangePreviousFarm);
		Wire(selector.nextButton, selector.ChangeNextFarm);
		FarmPens(c, selector);
		// A prize button for each kind of slime in the catalogue, in its order.
		for (int i = 0; i < Singleton<FarmController>.I.monsters.Count; i++)
		{
			GameObject prize = Child(c.monsterPrizesContainer, "MonsterPrize" + (i + 1));
			Wire(prize, () => c.AssignCurrentButton(prize)).onClick.AddListener(c.CheckIfDiscovered);
		}
		Wire(c.X2Button, c.ButtonX2SpawnTimePressed);
		GameObject canvas = Canvas("FarmCanvas");
		Button(canvas, "ButtonBack", c.GoBack);
		RewardAnimator(CashBar(canvas));
		Popups();
	}

	static void FoodShopScene()
	{
		MainCamera();
		GameObject canvas = Canvas("MainCanvas");
		FoodShopSceneController c = Root<FoodShopSceneController>("FoodShopSceneController");
		// Three shelves of three products; a product's button buys it, its labels (foodShelf) show its
		// xp, hunger and level.
		for (int s = 0; s < 3; s++)
		{
			GameObject shelf = Child(canvas, "Shelf" + (s + 1));
			for (int i = 0; i < 3; i++)
			{
				FoodElementController food = Child<FoodElementController>(shelf, "Food" + (3 * s + i + 1));
				c.shelves.Add(food.foodShelf);
				Wire(food, () => c.BuyFood(food));
				c.food.Add(food);
			}
		}
		Button back = Button(canvas, "ButtonBack", c.GoBack);
		Button next = Button(canvas, "ButtonNextSection", c.NextSection);
		Button previous = Button(canvas, "ButtonPreviousSection", c.PreviousSection);
		Button potions = Button(canvas, "ButtonPotions", c.SwitchPotions);
		c.elementsToHideInTutorial = new[] { back.gameObject, next.gameObject, previous.gameObject, potions.gameObject };
		c.character.SetActive(false);
		Child(canvas, "ShoppingCartContainer");
		CashBar(canvas);
		Popups();
	}

	static void AlbumScene()
	{
		MainCamera();
		AlbumSceneController c = Root<AlbumSceneController>("AlbumSceneController");
		Button(c.gameObject, "ButtonBack", c.GoBack);
		Button(c.gameObject, "ButtonStickersPacksShop", c.ShowStickersPacksShop);
		Button(c.StickersPacksShop.gameObject, "ButtonClose", c.StickersPacksShop.HidePanel);
		Hide(c.StickersPacksShop);
		CashBar(c.gameObject);
		Popups();
	}

	static void DailyMissionScene()
	{
		MainCamera();
		DailyMissionSceneController c = Root<DailyMissionSceneController>("DailyMissionSceneController");
		// The five day cards; a card's claim button collects the day's reward.
		for (int day = 1; day <= 5; day++)
		{
			DailyMissionDayController card = Child<DailyMissionDayController>(c.gameObject, "Day" + day);
			Wire(card.claimButton, c.CollectReward);
			c.dailyMissionDayControllers.Add(card);
		}
		Wire(c.minigameMissionTypeContainer, c.OpenMinigame);
		Wire(c.foodMissionTypeContainer, c.OpenFoodShop);
		Button(c.gameObject, "ButtonBack", c.GoBack);
		RewardAnimator(CashBar(c.gameObject));
		Popups();
	}

	static void MinigamesScene()
	{
		MainCamera();
		MinigamesSceneController c = Root<MinigamesSceneController>("MinigamesSceneController");
		// The icon the scene copies for each minigame; a tap on it opens the minigame.
		MinigameIconObjectController icon = c.minigameIconTemplate;
		Child<Text>(icon.levelBadge, "Label").text = "Level";
		Put(icon.requiredLevel, icon.levelBadge);
		Child<Text>(icon.newBadge, "Label").text = "NEW";
		Wire(icon, icon.OpenMinigame);
		Hide(icon);
		Button(c.gameObject, "ButtonBack", c.GoBack);
		CashBar(c.gameObject);
		Popups();
	}

	// A minigame's common parts: the score beside the star icon the points fly to, and the pause button.
	static void MinigameUI(GameObject canvas, MiniGameManager manager)
	{
		Put(manager.scoreText, Child(canvas, "IcoStar"));
		Button(canvas, "ButtonPause", manager.PauseMinigame);
	}

	// The offer after a fail or a timeout: pay diamonds or watch a video to go on, or give up.
	static void PopupContinueMiniGame(GameObject template)
	{
		PopupContinueMiniGameController p = template.AddComponent<PopupContinueMiniGameController>();
		Wire(p.payButtonGO, p.OnContinuePayingClick);
		Put(p.priceLabel, p.payButtonGO);
		Wire(p.watchButtonGO, p.OnContinueWatchingVideoClick);
		Wire(p.gameOverButtonGO, p.GameOver);
	}

	static void PopupMinigamesPause(GameObject template)
	{
		PopupMinigamesPauseController p = template.AddComponent<PopupMinigamesPauseController>();
		Button(template, "ButtonContinue", p.Continue);
		Button(template, "ButtonRestart", p.Restart);
		Button(template, "ButtonExit", p.Exit);
	}

	// A falling Stack piece, and the star on it that the code shows or hides.
	static void StackPiece(GameObject template)
	{
		template.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/MiniGames/Stack/" + template.name);
		template.AddComponent<BoxCollider2D>().isTrigger = true;
		template.AddComponent<StackPieceBehaviour>();
		GameObject star = Child(template, "Star");
		star.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/MiniGames/Stack/star");
		star.AddComponent<BoxCollider2D>().isTrigger = true;
		star.AddComponent<StackCoinBehaviour>();
		// A touched piece is told from a star by its components.
		EngineHost.Strict(template);
	}

	static void StackMiniGameScene()
	{
		Camera camera = MainCamera();
		GameObject canvas = Canvas("MainCanvas");
		StackMiniGameManager manager = Root<StackMiniGameManager>("StackMiniGameManager");
		StackBoardGameController board = Root<StackBoardGameController>("StackBoard");
		// The board's own children are the spawn points, one above each column.
		Put(board.stackPositionsObject, null);
		board.cameraTransform = Replace(board.cameraTransform, camera.transform);
		for (int col = 0; col < board.numCols; col++)
		{
			Child(board.gameObject, "Spawn" + (col + 1)).transform.localPosition = new Vector3(100 * col, 1200, 0);
		}
		// The cells: a row for each level (and one more), a cell for each column.
		for (int row = 0; row <= board.numRows; row++)
		{
			GameObject r = Child(board.stackPositionsObject, "Row" + (row + 1));
			r.transform.localPosition = new Vector3(0, 100 * row, 0);
			for (int col = 0; col < board.numCols; col++)
			{
				Child(r, "Cell" + (col + 1)).transform.localPosition = new Vector3(100 * col, 0, 0);
			}
		}
		// A cell holds no component of its own: an empty one answers null for its piece, as in Unity.
		EngineHost.Strict(board.stackPositionsObject);
		PlayerStackMiniGameController player = Root<PlayerStackMiniGameController>("PlayerStack");
		Root<StackDestructor>("StackDestructor");
		Root("ReadyToDelete");
		Button(canvas, "ButtonLeft", player.MovePlayerLeft);
		Button(canvas, "ButtonRight", player.MovePlayerRight);
		Button(canvas, "ButtonUp", board.MovePlayerUp);
		MinigameUI(canvas, manager);
		Popups();
	}

	// A Run platform of that many blocks: its light, border and body sprites (the body's size is its size).
	static GameObject Platform(GameObject platform, int blocks)
	{
		platform.tag = "minigame.run.platform";
		platform.AddComponent<BoxCollider2D>();
		Child<SpriteRenderer>(platform, "Light");
		Child<SpriteRenderer>(platform, "Border");
		SpriteRenderer body = Child<SpriteRenderer>(platform, "Body");
		body.size = new Vector2(blocks, 1);
		body.sprite = Resources.Load<Sprite>("Sprites/MiniGames/Run/platform");
		return platform;
	}

	static void RunMiniGameScene()
	{
		// The camera's edges: a runner that falls behind or below them is out.
		MainCamera().gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		GameObject canvas = Canvas("MainCanvas");
		RunMiniGameManager manager = Root<RunMiniGameManager>("RunMiniGameManager");
		RunBoardGameController board = Root<RunBoardGameController>("RunBoard");
		// The prefabs the board pools, kept out of play under an inactive holder.
		GameObject prefabs = Root("RunPrefabs");
		prefabs.SetActive(false);
		board.platformsTypeA = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			board.platformsTypeA[i] = Platform(Child(prefabs, "Platform" + (i + 1)), i + 1);
		}
		board.bushes = new[] { Child(prefabs, "Bush1"), Child(prefabs, "Bush2") };
		foreach (GameObject bush in board.bushes)
		{
			bush.tag = "minigame.run.parallax";
		}
		Put(board.runCoin, prefabs);
		board.runCoin.tag = "minigame.run.coin";
		Put(board.rocket, prefabs);
		board.rocket.tag = "minigame.run.rocket";
		// Coins and rockets are picked up on touch; their pictures show where they are.
		foreach (GameObject pickup in new[] { board.runCoin, board.rocket })
		{
			pickup.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/MiniGames/Run/" + pickup.name);
			pickup.AddComponent<CircleCollider2D>().isTrigger = true;
		}
		Platform(Root("Initial Platform"), 5);
		// The runner: its points and distance label, the board's reference to it.
		GameObject runner = Root("PlayerCharacter");
		GameObject respawn = Child(runner, "respawnPlayerCharacterPoint");
		GameObject flying = Child(runner, "flyingYAxisPoint");
		flying.transform.localPosition = new Vector3(20, 0, 0);
		// Its running collider, and its flying one (on while it flies with a rocket).
		runner.AddComponent<Rigidbody2D>();
		runner.AddComponent<BoxCollider2D>();
		Child<BoxCollider2D>(runner, "FlyingCollider");
		PlayerCharacterController player = runner.AddComponent<PlayerCharacterController>();
		Put(respawn, null);
		Put(flying, null);
		Put(player.distanceTraveledText, canvas);
		board.goPlayerCharacter = Replace(board.goPlayerCharacter, runner);
		manager.playerCharacterController = Replace(manager.playerCharacterController, player);
		ParallaxBackgrounds parallax = Root<ParallaxBackgrounds>("ParallaxBackgrounds");
		parallax.backgrounds = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			parallax.backgrounds[i] = Child(parallax.gameObject, "Background" + (i + 1)).transform;
			parallax.backgrounds[i].localPosition = new Vector3(20 * i, 0, 0);
		}
		Button(canvas, "TutorialPad", player.Tutorial);
		Child<TimerMiniGameController>(canvas, "Timer");
		MinigameUI(canvas, manager);
		Popups();
	}

	static void TrafficMiniGameScene()
	{
		MainCamera();
		GameObject canvas = Canvas("MainCanvas");
		TrafficMiniGameManager manager = Root<TrafficMiniGameManager>("TrafficMiniGameManager");
		TrafficBoardGameController board = Root<TrafficBoardGameController>("TrafficBoard");
		Put(board.boardParent, canvas);
		Put(board.tilesParent, board.boardParent.gameObject);
		board.tilesParent.gameObject.AddComponent<LaneLayout>();
		// The lane prefabs: 0 and 4 to 11 grass by its neighbours, 1 river, 2 road, 3 train.
		GameObject prefabs = Root("TrafficPrefabs");
		prefabs.SetActive(false);
		GameObject[] tiles = new GameObject[12];
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i] = Child(prefabs, "Tile" + i);
			tiles[i].tag = "minigame.traffic.tile";
			tiles[i].AddComponent<BoxCollider2D>();
			tiles[i].AddComponent<TileDestroyer>();
			if (i >= 1 && i <= 3)
			{
				// What crosses the lane: logs, cars (which honk at the player) or trains.
				GameObject crossing = tiles[i].AddComponent<TrafficSpawner>().spawnPrefab;
				crossing.name = new[] { "Log", "Car", "Train" }[i - 1];
				crossing.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/MiniGames/Traffic/" + crossing.name);
				crossing.AddComponent<BoxCollider2D>();
				if (i == 2) crossing.AddComponent<TrafficCarBehavior>();
				crossing.SetActive(false);
			}
		}
		Inspector(board, "tilesTerrainPrefabs", tiles);
		// Four grass lanes to start on; the board scrolls a lane in two seconds at first, up to a lane a second.
		Inspector(board, "initialGrassCount", 4);
		Inspector(board, "initialBoardSpeed", 50f);
		Inspector(board, "boardSpeedPerTile", 1f);
		Inspector(board, "maxBoardSpeed", 100f);
		Put(board.player, board.boardParent.gameObject);
		board.player.tag = "Player";
		board.player.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		board.player.gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/MiniGames/Traffic/Cat");
		Root("TileDestroyer").transform.position = new Vector3(0, -1200, 0);
		MinigameUI(canvas, manager);
		Popups();
	}

	// A room: its controller, and a tappable object for each decoration type the catalogue has for the
	// room (found by type name), each with its edit-mode selector.
	static T Room<T>(GameObject template, ROOM room) where T : RoomController
	{
		T controller = template.AddComponent<T>();
		controller.locationRoom = room;
		foreach (string type in Singleton<ProductController>.I.productsDecoration.Where(x => x.locationRoom == room.ToString()).Select(x => x.type).Distinct())
		{
			DecorationObjectController decoration = Child<DecorationObjectController>(template, type);
			Child(decoration.selector.gameObject, "Background");
			Child(decoration.selector.gameObject, "Icon");
			Wire(decoration.selector, decoration.SelectForEdit);
			Hide(decoration.selector);
		}
		return controller;
	}

	static void DinningroomContainer(GameObject template)
	{
		DinningroomController room = Room<DinningroomController>(template, ROOM.DINNINGROOM);
		Put(room.giftAnimation, Button(template, "ButtonGift", room.ShowRoulettePopup).gameObject);
	}

	static void KitchenContainer(GameObject template)
	{
		KitchenController room = Room<KitchenController>(template, ROOM.KITCHEN);
		// The table: three plates and the arrows that page the food and potions owned.
		ConsumablesTableController table = room.platesContainer.AddComponent<ConsumablesTableController>();
		for (int i = 0; i < 3; i++)
		{
			table.consumablePlates.Add(Child<ConsumablePlateElement>(room.platesContainer, "Plate" + (i + 1)));
		}
		Wire(table.leftArrow, table.MovePrevious);
		Wire(table.rightArrow, table.MoveNext);
		Wire(table.buttonBuyFood, room.PressFoodShopButton);
		Hide(table.buttonBuyFood.transform);
		Wire(room.foodShopButton, room.PressFoodShopButton);
		Hide(room.foodShopButton);
		Hide(room.shopIndicator);
	}

	static void BathroomContainer(GameObject template)
	{
		Shower(Room<BathroomController>(template, ROOM.BATHROOM).showerController);
	}

	static void BedroomContainer(GameObject template)
	{
		// The room takes the status bar's energy button when it wakes; the blank made for its field goes.
		Object.DestroyImmediate(Room<BedroomController>(template, ROOM.BEDROOM).buttonEnergy);
		Child(template, "BedRear");
		Child(template, "QuiltRear");
		Image night = Child(template, "NightBackground").GetComponent<Image>();
		night.sprite = Art("NightBackground");
		night.color = new Color(0, 0, 0, 0);
	}

	// The pet's speech bubble: a tap on it closes it.
	static void SpeechBubble(GameObject template)
	{
		SpeechBubbleController bubble = template.AddComponent<SpeechBubbleController>();
		Put(bubble.text, bubble.bubble);
		Wire(bubble, bubble.SpeechBubbleTouched);
	}

	// Yesterday's results: a row (copied from the hidden template row) for each minigame, and the way out.
	static void PopupDailyRankingsResults(GameObject template)
	{
		PopupDailyRankingResultsController p = template.AddComponent<PopupDailyRankingResultsController>();
		Put(p.resultElement, p.resultContainer);
		foreach (string name in new[] { "LabelPosition", "LabelScoreValue", "LabelTrophiesValue", "MinigameIcon" })
		{
			Child(p.resultElement, name);
		}
		Button(template, "ButtonClose", p.HidePanel);
	}

	// A button's label and icon, put on the button.
	static void OnButton(Component button, Component label, Component icon)
	{
		Put(label, button.gameObject);
		Put(icon, button.gameObject);
	}

	// The game's dialog and its tooltip with two choices.
	static void ModalPanelPrefab(GameObject template)
	{
		ModalPanel panel = template.AddComponent<ModalPanel>();
		OnButton(panel.button1, panel.button1Text, panel.button1Icon);
		OnButton(panel.button2, panel.button2Text, panel.button2Icon);
		OnButton(panel.button3, panel.button3Text, panel.button3Icon);
		Put(panel.placeholderText, panel.inputField.gameObject);
	}

	static void ModalTooltipPrefab(GameObject template)
	{
		ModalTooltip tooltip = template.AddComponent<ModalTooltip>();
		OnButton(tooltip.button1, tooltip.button1Text, tooltip.button1Icon);
		OnButton(tooltip.button2, tooltip.button2Text, tooltip.button2Icon);
	}
}
