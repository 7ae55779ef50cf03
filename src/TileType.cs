/// <summary>
/// A row of the Traffic minigame board: grass, or one of the three hazards (picked as 1..3).
/// </summary>
public enum TileType
{
	GRASS = 0,
	ROAD = 1,
	RIVER = 2,
	TRAIN = 3
}
