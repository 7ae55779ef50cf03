/// <summary>
/// The rooms of the house. Saved as int (status.currentRoom, dirt data); the names are matched
/// with DecorationObject.locationRoom. The pet starts in the dining room.
/// </summary>
public enum ROOM
{
	DINNINGROOM = 0,
	BATHROOM,
	KITCHEN,
	BEDROOM
}
