/// <summary>
/// Where a minigame round stands: waiting for the first input, running, paused, or ended and
/// waiting for the continue popup's answer.
/// </summary>
public enum MiniGameState
{
	Tutorial = 0,
	Playing,
	Paused,
	GameOver
}
