/// <summary>
/// Kind of daily mission; DailyMissionController picks one of these at random. Saved as int.
/// </summary>
public enum DAILY_MISSION_TYPE
{
	MINIGAME_GAMES_PLAYED = 0,
	MINIGAME_HIGH_SCORE,
	EAT_FOOD
}
