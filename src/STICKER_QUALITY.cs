/// <summary>
/// Rarity of a sticker, given by the catalogue as int; the code names no value.
/// </summary>
public enum STICKER_QUALITY
{
}
