/// <summary>
/// The player's record in one minigame, plus the score of the game being played (not saved).
/// </summary>
public class MinigameStatus
{
	public int id;
	public int gamesPlayed;
	public int totalScoreEarned;
	public int totalCoinsEarned;
	public int globalRecordScore;
	public int dailyRecordScore;
	public int trophies;
	public int totalExp;
	public int level;

	int currentScore;

	public void ResetCurrentScore()
	{
		currentScore = 0;
	}

	public void AddToCurrentScore(int points)
	{
		currentScore += points;
	}

	public int GetCurrentScore()
	{
		return currentScore;
	}
}
