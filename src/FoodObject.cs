public class FoodObject : ProductObject
{
	/// <summary>
	/// Where the food stands in the food shop.
	/// </summary>
	public class FoodShelf
	{
		public int id;
		public int section;
	}

	public int xp;
	public int tasty;
	public int hunger;
	public int levelRequired;
	public bool payWithVideo;
	public bool isDrinkable;
	public FoodShelf shelf;
}
