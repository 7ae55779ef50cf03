/// <summary>
/// A coin pack of the catalogue, its reward held as a Price.
/// </summary>
public class CoinsObject : ProductObject
{
	public Price rewardCoins;
	public int plusPercentage;
}
