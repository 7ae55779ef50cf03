using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EazyTools.SoundManager;

/// <summary>
/// The round of a minigame, shared by the Stack, Run and Traffic managers: the state from the
/// first input to the end, pause, the continue offer after a fail or a timeout, and the end of a
/// game, which pays the score out in coins and exp, keeps the records and goes back to the
/// minigames scene.
/// </summary>
public class MiniGameManager : MonoBehaviour
{
	public enum GAMEOVER_REASON
	{
		FAIL = 0,
		TIMEOUT
	}

	/// <summary>
	/// The player's record in this minigame; each manager picks it by the minigame's id in Start.
	/// </summary>
	public MinigameStatus minigameStatus;

	/// <summary>
	/// Points one collected star or coin adds to the score.
	/// </summary>
	public int pointValue = 1;

	/// <summary>
	/// The score of the game being played, beside the star icon the collected points fly to.
	/// </summary>
	public Text scoreText;

	protected TimerMiniGameController miniGameTimerController;

	MiniGameState currentMiniGameState = MiniGameState.Tutorial;
	MiniGameState stateBeforePause;

	// Continues offered so far in this round; the continue popup prices by it.
	int attempt;

	// The timer's time when play started; a continue after a timeout gives it again.
	float timeAtStart;

	protected virtual void Awake()
	{
		miniGameTimerController = FindObjectOfType<TimerMiniGameController>();

		// A minigame played for the first time starts its record here.
		foreach (MinigameObject minigame in Singleton<MinigameDataController>.I.minigames)
		{
			if (!Singleton<PlayerController>.I.minigamesStatus.Exists(x => x.id == minigame.id))
			{
				MinigameStatus status = new MinigameStatus();
				status.id = minigame.id;
				Singleton<PlayerController>.I.minigamesStatus.Add(status);
			}
		}
	}

	void Update()
	{
		if (minigameStatus != null)
		{
			scoreText.text = minigameStatus.GetCurrentScore().ToString();
		}
	}

	public MiniGameState GetCurrentMiniGameState()
	{
		return currentMiniGameState;
	}

	/// <summary>
	/// The first input of the player starts play from a score of 0; the pet is playing until the
	/// game ends.
	/// </summary>
	public virtual void InitMiniGame()
	{
		currentMiniGameState = MiniGameState.Playing;
		minigameStatus.ResetCurrentScore();
		Singleton<PlayerController>.I.status.isPlaying = true;
		if (miniGameTimerController != null)
		{
			timeAtStart = miniGameTimerController.GetCurrentTime();
		}
	}

	/// <summary>
	/// Ends play once per round and offers a continue; the popup calls ContinueMiniGame when the
	/// player pays or watches a video, QuitMiniGame when the player gives up or time runs out.
	/// </summary>
	public virtual void EndMiniGame(GAMEOVER_REASON gameOverReason)
	{
		if (currentMiniGameState != MiniGameState.Playing)
		{
			return;
		}
		currentMiniGameState = MiniGameState.GameOver;
		attempt++;
		string reasonKey = gameOverReason == GAMEOVER_REASON.TIMEOUT ? "Popup.ContinueMiniGame.Timeout" : "Popup.ContinueMiniGame.Fail";
		PopupContinueMiniGameController.Load(attempt, ContinueMiniGame, QuitMiniGame, GameObjectTranslator.i18n(reasonKey));
	}

	/// <summary>
	/// Play goes on after a paid continue; after a timeout the timer starts again from the time
	/// the round had at its start.
	/// </summary>
	public virtual void ContinueMiniGame()
	{
		if (miniGameTimerController != null && miniGameTimerController.GetCurrentTime() <= 0)
		{
			miniGameTimerController.SetCurrentTime(timeAtStart);
			miniGameTimerController.SetUnlockContinue();
		}
		currentMiniGameState = MiniGameState.Playing;
	}

	/// <summary>
	/// Stops the game's time while the pause popup is open: continue goes on, restart loads the
	/// scene again, exit ends the game as a give-up does.
	/// </summary>
	public virtual void PauseMinigame()
	{
		if (currentMiniGameState == MiniGameState.Paused || currentMiniGameState == MiniGameState.GameOver)
		{
			return;
		}
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
		stateBeforePause = currentMiniGameState;
		currentMiniGameState = MiniGameState.Paused;
		PopupMinigamesPauseController.Load(() => Time.timeScale = 0, UnpauseMiniGame, RestartMiniGame, QuitMiniGame);
	}

	public virtual void UnpauseMiniGame()
	{
		if (currentMiniGameState != MiniGameState.Paused)
		{
			return;
		}
		Time.timeScale = 1;
		currentMiniGameState = stateBeforePause;
	}

	void RestartMiniGame()
	{
		Time.timeScale = 1;
		Singleton<PlayerController>.I.status.isPlaying = false;
		Singleton<SceneLoader>.I.Load(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The end of a game: the score pays coins by the minigame's prize bands and exp by its
	/// scoreForExp, the records and totals are kept, the daily mission moves on when it is this
	/// minigame's, the server gets the status, the game is saved and the minigames scene opens.
	/// </summary>
	public virtual void QuitMiniGame()
	{
		Time.timeScale = 1;
		PlayerController player = Singleton<PlayerController>.I;
		player.status.isPlaying = false;

		int score = minigameStatus.GetCurrentScore();
		MinigameObject minigame = Singleton<MinigameDataController>.I.GetMinigamesById(minigameStatus.id);
		int coins = GetCoinsForScore(minigame, score);
		int exp = minigame.scoreForExp > 0 ? (int)(score / minigame.scoreForExp * player.status.ExpMultiplier) : 0;

		minigameStatus.totalScoreEarned += score;
		minigameStatus.totalCoinsEarned += coins;
		minigameStatus.totalExp += exp;
		minigameStatus.level = Singleton<MinigameDataController>.I.GetLevelForCustomExp(minigameStatus.totalExp);
		if (score > minigameStatus.globalRecordScore)
		{
			minigameStatus.globalRecordScore = score;
		}
		if (score > minigameStatus.dailyRecordScore)
		{
			minigameStatus.dailyRecordScore = score;
		}

		player.Exp += exp;
		if (coins > 0)
		{
			Singleton<CashTransactionsController>.I.MakePossitiveTransaction(TRANSACTION_TYPE.GENERIC_REWARD, new Price(coins));
		}

		DailyMissionObject mission = Singleton<DailyMissionController>.I.currentMission;
		if (mission != null && mission.idMinigame == minigameStatus.id)
		{
			if (mission.type == DAILY_MISSION_TYPE.MINIGAME_GAMES_PLAYED)
			{
				Singleton<DailyMissionController>.I.RefreshMissionMinigameGamesPlayedStatus(1);
			}
			else if (mission.type == DAILY_MISSION_TYPE.MINIGAME_HIGH_SCORE && score > mission.currentValue)
			{
				// Only a better score is reported: the mission keeps the best score of the day.
				Singleton<DailyMissionController>.I.RefreshMissionMinigameScoreStatus(score);
			}
		}

		Singleton<ServerController>.I.UpdateMinigameStatus(minigameStatus);
		GC.I().Save();
		Singleton<SceneLoader>.I.Load("MinigamesScene");
	}

	/// <summary>
	/// The prize band that holds the score (scoreFrom to scoreTo, both included) pays the whole score
	/// at its rate: with bands 0-20 at 2 points a coin and 21-100000 at 1, a score of 20 pays 10 coins
	/// and a score of 30 pays 30.
	/// </summary>
	static int GetCoinsForScore(MinigameObject minigame, int score)
	{
		MinigameObject.CoinPrize band = minigame.coinsPrizes.Find(x => score >= x.scoreFrom && score <= x.scoreTo);
		return band == null ? 0 : (int)(score / band.scoreForCoin);
	}
}
