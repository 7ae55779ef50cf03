/// <summary>
/// Rarity of a sticker, given by the catalogue as int; a pack holds a set amount of each.
/// </summary>
public enum STICKER_QUALITY
{
	COMMON = 0,
	SPECIAL,
	UNIQUE
}
