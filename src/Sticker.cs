/// <summary>
/// One album sticker: its id, rarity, name key and image name.
/// </summary>
public class Sticker
{
	public int id;
	public STICKER_QUALITY quality;
	public string nameKey;
	public string imageName;
}
