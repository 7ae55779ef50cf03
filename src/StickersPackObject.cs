/// <summary>
/// A sticker pack: opening one credits coins from coinsMin to coinsMax inclusive, plus stickers per
/// quality.
/// </summary>
public class StickersPackObject : ProductObject
{
	public int coinsMin;
	public int coinsMax;
	public int commonAmount;
	public int specialAmount;
	public int uniqueAmount;
}
