/// <summary>
/// State of the daily mission (and of each day shown in the mission screen). Saved as int.
/// </summary>
public enum DAILY_MISSION_STATUS
{
	FUTURE = 0,
	RUNNING,
	PENDING_TO_CLAIM,
	COMPLETED,
	CLAIMED,
	ABORTED
}
