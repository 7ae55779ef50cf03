using System.Collections.Generic;

/// <summary>
/// A page of the sticker album and the reward for completing it.
/// </summary>
public class StickersSheet
{
	public int id;
	public string imageName;
	public Price reward;
	public int rewardClothesId;
	public List<Sticker> stickers;
}
