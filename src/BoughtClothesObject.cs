public class BoughtClothesObject : BoughtProductObject
{
	/// <summary>
	/// Takes off the worn clothes of the same type (one per type at a time).
	/// </summary>
	public override void Equip()
	{
		string type = GetProductObject().type;
		foreach (BoughtClothesObject other in Singleton<PlayerController>.I.boughtClothes.FindAll(x => x != this && x.equipped && x.GetProductObject().type == type))
		{
			other.equipped = false;
		}
		base.Equip();
	}

	public override ClothesObject GetProductObject()
	{
		return Singleton<ProductController>.I.productsClothes.Find(x => x.id == id);
	}
}
