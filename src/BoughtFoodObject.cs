/// <summary>
/// Finds its catalogue entry by id in productsFood, or gets null when no entry matches.
/// </summary>
public class BoughtFoodObject : BoughtConsumableObject
{
	public override ProductObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsFood.Find(x => x.id == id);
	}
}
