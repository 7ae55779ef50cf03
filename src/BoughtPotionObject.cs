/// <summary>
/// Looks up its entry by id in productsPotions, and List.Find gives null if none matches.
/// </summary>
public class BoughtPotionObject : BoughtConsumableObject
{
	public override ProductObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsPotions.Find(x => x.id == id);
	}
}
