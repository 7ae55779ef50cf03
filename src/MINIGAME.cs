/// <summary>
/// Minigame ids as the catalogue gives them (MinigameObject.id).
/// </summary>
public enum MINIGAME
{
	PIANO = 1,
	RUN = 2,
	BASKET = 3,
	BUBBLES = 4,
	FIND = 5,
	TRAFFIC = 6,
	RACE = 7,
	TREE = 8,
	TRAIN = 9,
	STACK = 10
}
