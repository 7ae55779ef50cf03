using System;

/// <summary>
/// The player's garden level; state holds a GardenController.GARDEN_STATE as int.
/// </summary>
public class BoughtGardenObject : BoughtProductObject
{
	public DateTime initialPlantDate;
	public int state;

	/// <summary>
	/// One garden is in use at a time.
	/// </summary>
	public override void Equip()
	{
		Singleton<PlayerController>.I.boughtGardens.ForEach(x => x.equipped = false);
		base.Equip();
	}

	public override GardenObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsGardens.Find(x => x.id == id);
	}
}
