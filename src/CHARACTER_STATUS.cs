/// <summary>
/// The pet's mood as PlayerController.GetCharacterStatus derives it from its needs.
/// </summary>
public enum CHARACTER_STATUS
{
	NONE = 0,
	ANGRY
}
