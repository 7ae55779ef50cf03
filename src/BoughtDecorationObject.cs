public class BoughtDecorationObject : BoughtProductObject
{
	/// <summary>
	/// Takes away the decoration placed in the same slot of the same room.
	/// </summary>
	public override void Equip()
	{
		DecorationObject decoration = GetProductObject();
		foreach (BoughtDecorationObject other in Singleton<PlayerController>.I.boughtDecoration.FindAll(x => x != this && x.equipped
			&& x.GetProductObject().type == decoration.type && x.GetProductObject().locationRoom == decoration.locationRoom))
		{
			other.equipped = false;
		}
		base.Equip();
	}

	public override DecorationObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsDecoration.Find(x => x.id == id);
	}
}
