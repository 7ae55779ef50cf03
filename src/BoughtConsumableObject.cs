/// <summary>
/// An item bought by quantity (food, potions, sticker packs): how many are left and how many were
/// ever bought.
/// </summary>
public class BoughtConsumableObject : BoughtProductObject
{
	public int currentQuantity;
	public int cumulativeQuantity;
}
