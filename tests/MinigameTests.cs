// Jobs: choose a minigame, play Stack, Run and Traffic, pause, continue or give up, and the end of a game,
// from the house as the host drives them.
public class MinigameTests : GameSession
{
	static MiniGameManager Manager { get { return Find<MiniGameManager>(); } }

	static void InScene(string scene)
	{
		RunUntil(() => SceneManager.GetActiveScene().name == scene && Find<Camera>() != null, 10);
		EngineHost.Frame();
	}

	// A returning player in the house opens the minigames scene from the menu, then the minigame of that icon.
	static void Open(string icon, string scene)
	{
		StartInHouse("Blobby");
		Click("ButtonMinigames");
		InScene("MinigamesScene");
		Click(icon);
		InScene(scene);
	}

	// Traffic, started by the first move forward.
	static TrafficPlayerController StartTraffic()
	{
		// The board's lanes are random: a fixed seed gives one with a road and its cars.
		UnityEngine.Random.InitState(1);
		Open("minigameTraffic", "TrafficMiniGameScene");
		Input.HostKey(KeyCode.UpArrow);
		EngineHost.Frame();
		return Find<TrafficPlayerController>();
	}

	// A car runs the Traffic player over; returns the continue offer.
	static PopupContinueMiniGameController HitByACar(TrafficPlayerController player)
	{
		RunUntil(() => Find<TrafficCarBehavior>() != null, 5);
		Physics2D.HostContact(player.gameObject, Find<TrafficCarBehavior>().gameObject);
		EngineHost.Frame();
		return Find<PopupContinueMiniGameController>();
	}

	static void Continue(GameObject button)
	{
		Click(button);
		RunUntil(() => Manager.GetCurrentMiniGameState() == MiniGameState.Playing, 1);
	}

	[Fact]
	public void TheMinigamesSceneListsTheGamesRefusesALockedOneAndOpensAnOpenOne()
	{
		StartInHouse("Blobby");
		// Closing the news marks the catalogue's new minigame (Stack) as new.
		Find<PopupNewsUpdateController>().ClosePanel();
		Click("ButtonMinigames");
		InScene("MinigamesScene");

		MinigameIconObjectController[] icons = UnityEngine.Object.FindObjectsOfType<MinigameIconObjectController>();
		Assert.Equal(new[] { "Run", "Traffic", "Stack", "Piano" }, icons.Select(x => x.title.text));
		MinigameIconObjectController piano = icons.Single(x => x.name == "minigamePiano");
		Assert.True(piano.levelBadge.activeSelf);
		Assert.Equal("5", piano.requiredLevel.text);
		Assert.Equal(new[] { "minigameStack" }, icons.Where(x => x.newBadge.activeSelf).Select(x => x.name));

		Click(piano.gameObject);
		EngineHost.Run(1);
		Assert.Equal("Minigame locked", Find<ModalPanel>().title.text);
		Assert.Equal("MinigamesScene", SceneManager.GetActiveScene().name);

		Click("minigameStack");
		InScene("StackMiniGameScene");
		Assert.DoesNotContain(10, GC.I().newMinigames);
	}

	// A player past the level table's last total (the most exp an int holds) has every minigame open.
	[Fact]
	public void AMaxedOutPlayerFindsEveryMinigameOpen()
	{
		StartInHouse("Blobby");
		Player.Exp = int.MaxValue;
		Click("ButtonMinigames");
		InScene("MinigamesScene");

		Assert.False(GameObject.Find("minigamePiano").GetComponent<MinigameIconObjectController>().levelBadge.activeSelf);
		NoErrorLogged();
	}

	[Fact]
	public void StackStartsOnTheFirstMoveAStarAddsAPointAPieceOnThePlayerEndsItButNotMidHop()
	{
		Open("minigameStack", "StackMiniGameScene");
		Find<StackBoardGameController>().probabilityStar = 1;
		PlayerStackMiniGameController player = Find<PlayerStackMiniGameController>();

		Click("ButtonRight");
		Assert.Equal(MiniGameState.Playing, Manager.GetCurrentMiniGameState());
		// The hop to the next column over, a star touched flies to the score.
		EngineHost.Run(0.5f);
		Physics2D.HostContact(player.gameObject, Find<StackCoinBehaviour>().gameObject);
		RunUntil(() => GameObject.Find("scoreText").GetComponent<Text>().text == "1", 2);

		StackPieceBehaviour falling = UnityEngine.Object.FindObjectsOfType<StackPieceBehaviour>().First(x => !x.landed);
		// Mid-hop the player's collider is off: no contact.
		Click("ButtonLeft");
		Physics2D.HostContact(player.gameObject, falling.gameObject);
		Assert.True(player.playerAlive);
		EngineHost.Run(0.5f);
		Physics2D.HostContact(player.gameObject, falling.gameObject);
		RunUntil(() => Find<PopupContinueMiniGameController>() != null, 4);
		Assert.Equal(MiniGameState.GameOver, Manager.GetCurrentMiniGameState());
	}

	// Stack played until its first row fills, stepping aside from each piece falling onto the player.
	[Fact]
	public void AStackRowFilledIsDeletedAndTheNextPieceFalls()
	{
		UnityEngine.Random.InitState(1);
		Open("minigameStack", "StackMiniGameScene");
		StackBoardGameController board = Find<StackBoardGameController>();
		PlayerStackMiniGameController player = Find<PlayerStackMiniGameController>();
		Click("ButtonRight");
		for (float t = 0; t < 120 && board.rowsDeleted == 0; t += EngineHost.FixedStep)
		{
			if (player.canMovePlayer && UnityEngine.Object.FindObjectsOfType<StackPieceBehaviour>().Any(x => !x.landed && x.j == (int)player.currentPos.y))
			{
				Click(player.currentPos.y < board.numCols - 1 ? "ButtonRight" : "ButtonLeft");
			}
			else
			{
				EngineHost.Frame();
			}
		}
		Assert.Equal(1, board.rowsDeleted);
		Assert.True(player.playerAlive);
		RunUntil(() => UnityEngine.Object.FindObjectsOfType<StackPieceBehaviour>().Any(x => !x.landed), 5);
	}

	// Leaving by the pause popup while a piece falls and a star flies: their tweens and callbacks end with the scene.
	[Fact]
	public void LeavingStackWhileAPieceFallsLogsNoError()
	{
		Open("minigameStack", "StackMiniGameScene");
		Find<StackBoardGameController>().probabilityStar = 1;
		Click("ButtonRight");
		EngineHost.Run(0.5f);
		Physics2D.HostContact(Find<PlayerStackMiniGameController>().gameObject, Find<StackCoinBehaviour>().gameObject);
		Click("ButtonPause");
		Click("ButtonExit");
		InScene("MinigamesScene");
		EngineHost.Run(3);
		NoErrorLogged();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RunStartsOnTheTutorialPadACoinAddsAPointACrashOrAFallEndsIt(bool fall)
	{
		Open("minigameRun", "RunMiniGameScene");
		GameObject runner = Find<PlayerCharacterController>().gameObject;
		Input.HostTouch(new Vector2(10, 10));
		EngineHost.Frame();
		Click("TutorialPad");
		Assert.Equal(MiniGameState.Playing, Manager.GetCurrentMiniGameState());

		Physics2D.HostContact(runner, GameObject.Find("runCoin(Clone)"));
		Assert.Equal(1, Manager.minigameStatus.GetCurrentScore());
		// Landing on the platform below goes on; a platform ahead (its side), or the camera's edge, ends it.
		Physics2D.HostContact(runner, GameObject.Find("Initial Platform"));
		Assert.Equal(MiniGameState.Playing, Manager.GetCurrentMiniGameState());
		GameObject ahead = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().First(x => x.CompareTag("minigame.run.platform") && x.transform.position.x > 1).gameObject;
		Physics2D.HostContact(runner, fall ? Camera.main.gameObject : ahead);
		Assert.Equal(MiniGameState.GameOver, Manager.GetCurrentMiniGameState());
		Assert.Equal("Ouch! You crashed.", Find<PopupContinueMiniGameController>().gameOverReasonText.text);
	}

	// The pad tapped with no finger on the screen, as a mouse click is, starts the game with its first jump.
	[Fact]
	public void RunsTutorialPadClickedWithoutATouchMakesTheFirstJump()
	{
		Open("minigameRun", "RunMiniGameScene");
		Click("TutorialPad");
		Assert.Equal(PlayerCharacterController.PlayerCharacterState.isJumping, Find<PlayerCharacterController>().playerCharacterState);
		NoErrorLogged();
	}

	// A sound on when Run is paused, the runner never having flown (no jetpack sound), plays on at continue.
	[Fact]
	public void RunsContinueAfterAPauseResumesItsSounds()
	{
		Open("minigameRun", "RunMiniGameScene");
		Input.HostTouch(new Vector2(10, 10));
		EngineHost.Frame();
		Click("TutorialPad");
		int sound = Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(AudioController.I.sfxMinigameStarCollect, 1, 1, true);
		Click("ButtonPause");
		Assert.True(EazyTools.SoundManager.SoundManager.GetSoundAudio(sound).paused);

		Click("ButtonContinue");
		Assert.False(EazyTools.SoundManager.SoundManager.GetSoundAudio(sound).paused);
	}

	[Fact]
	public void RunsTimerEndsItOnceAndAContinueGivesTheTimeAgain()
	{
		Open("minigameRun", "RunMiniGameScene");
		Input.HostTouch(new Vector2(10, 10));
		EngineHost.Frame();
		Click("TutorialPad");
		TimerMiniGameController timer = Find<TimerMiniGameController>();
		Assert.Equal(30, timer.GetCurrentTime(), 0);
		// The clock near its end.
		timer.SetCurrentTime(1);

		RunUntil(() => Manager.GetCurrentMiniGameState() == MiniGameState.GameOver, 2);
		PopupContinueMiniGameController popup = Find<PopupContinueMiniGameController>();
		Assert.Equal("Time is up!", popup.gameOverReasonText.text);
		Continue(popup.watchButtonGO);
		Assert.Equal(30, timer.GetCurrentTime(), 0);
	}

	[Fact]
	public void TrafficStartsOnTheFirstMoveEachNewLaneScoresAHitEndsIt()
	{
		TrafficPlayerController player = StartTraffic();
		Assert.Equal(MiniGameState.Playing, Manager.GetCurrentMiniGameState());
		Input.HostKey(KeyCode.LeftArrow);
		EngineHost.Frame();
		Input.HostKey(KeyCode.UpArrow);
		EngineHost.Frame();
		Assert.Equal(2, Manager.minigameStatus.GetCurrentScore());

		Assert.NotNull(HitByACar(player));
		Assert.Equal(MiniGameState.GameOver, Manager.GetCurrentMiniGameState());
	}

	[Fact]
	public void PauseStopsTheGameUntilContinue()
	{
		StartTraffic();
		Click("ButtonPause");
		Assert.Equal(MiniGameState.Paused, Manager.GetCurrentMiniGameState());
		Assert.Equal(0, Time.timeScale);

		Click("ButtonContinue");
		Assert.Equal(MiniGameState.Playing, Manager.GetCurrentMiniGameState());
		Assert.Equal(1, Time.timeScale);
	}

	// The continue offer by attempt: a video first, then 1 and 2 diamonds, then only giving up, which ends the game.
	[Fact]
	public void AFailOffersAVideoThenDiamondsByAttemptThenOnlyGivingUp()
	{
		TrafficPlayerController player = StartTraffic();
		Singleton<PlayerController>.I.Diamonds = 3;

		Continue(HitByACar(player).watchButtonGO);
		PopupContinueMiniGameController popup = HitByACar(player);
		Assert.Equal("1", popup.priceLabel.text);
		Continue(popup.payButtonGO);
		Assert.Equal(2, Singleton<PlayerController>.I.Diamonds);
		popup = HitByACar(player);
		Assert.Equal("2", popup.priceLabel.text);
		Continue(popup.payButtonGO);
		Assert.Equal(0, Singleton<PlayerController>.I.Diamonds);

		popup = HitByACar(player);
		Assert.False(popup.payButtonGO.activeSelf || popup.watchButtonGO.activeSelf);
		Click(popup.gameOverButtonGO);
		InScene("MinigamesScene");
	}

	// Coins by the prize band that holds the score (0-20 at 2 points a coin, 21 on at 1), exp by scoreForExp (2 for
	// Traffic); the records, games played and the mission's count are saved, and the server ranks the score.
	[Theory]
	[InlineData(20, 10)]
	[InlineData(30, 30)]
	public void TheEndOfAGamePaysCoinsByPrizeBandAndExpKeepsTheRecordsAndRanksTheScore(int score, int coins)
	{
		StartTraffic();
		Singleton<DailyMissionController>.I.currentMission = new DailyMissionObject { type = DAILY_MISSION_TYPE.MINIGAME_GAMES_PLAYED, status = DAILY_MISSION_STATUS.RUNNING, idMinigame = 6, valueToReach = 5 };
		PlayerController pc = Singleton<PlayerController>.I;
		int coinsBefore = pc.Coins;
		Manager.minigameStatus.AddToCurrentScore(score - 1);

		Click("ButtonPause");
		Click("ButtonExit");
		InScene("MinigamesScene");
		Assert.Equal(coinsBefore + coins, pc.Coins);
		Assert.Equal(score / 2, pc.Exp);
		string ranking = null;
		Singleton<ServerController>.I.LoadMinigameDailyRanking(6, x => ranking = x);
		RunUntil(() => ranking != null, 5);
		Assert.Equal(score, SimpleJSON.JSON.Parse(ranking)[0]["score"].AsInt);

		EngineHost.Reset();
		Singleton<GameController>.I.Load();
		MinigameStatus status = Singleton<PlayerController>.I.minigamesStatus.Single(x => x.id == 6);
		Assert.Equal(new[] { 1, score, score, coins }, new[] { status.gamesPlayed, status.globalRecordScore, status.totalScoreEarned, status.totalCoinsEarned });
		Assert.Equal(1, Singleton<DailyMissionController>.I.currentMission.currentValue);
	}
}
