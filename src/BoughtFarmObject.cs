public class BoughtFarmObject : BoughtProductObject
{
	/// <summary>
	/// One farm is in use at a time.
	/// </summary>
	public override void Equip()
	{
		Singleton<PlayerController>.I.boughtFarms.ForEach(x => x.equipped = false);
		base.Equip();
	}

	public override FarmObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsFarm.Find(x => x.id == id);
	}
}
