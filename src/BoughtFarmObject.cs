public class BoughtFarmObject : BoughtProductObject
{
	/// <summary>
	/// One farm is in use at a time.
	/// </summary>
	public override void Equip()
	{
		foreach (BoughtFarmObject other in Singleton<PlayerController>.I.boughtFarms)
		{
			other.equipped = false;
		}
		base.Equip();
	}

	public override FarmObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsFarm.Find(x => x.id == id);
	}
}
