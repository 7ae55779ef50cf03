/// <summary>
/// A diamond pack sold through the store under providerName.
/// </summary>
public class DiamondsObject : ProductObject
{
	public Price totalDiamonds;
	public string providerName;
	public int plusPercentage;
	public bool isBestDeal;
	public bool isPopular;
}
