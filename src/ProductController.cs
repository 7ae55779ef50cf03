using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The catalogue: every product the game sells or gives, as loaded from the server or the disk.
/// </summary>
public class ProductController : Singleton<ProductController>
{
	public List<ClothesObject> productsClothes = new List<ClothesObject>();
	public List<DecorationObject> productsDecoration = new List<DecorationObject>();
	public List<FarmObject> productsFarm = new List<FarmObject>();
	public List<GardenObject> productsGardens = new List<GardenObject>();
	public List<FountainObject> productsFountains = new List<FountainObject>();
	public List<CoinsObject> productsCoins = new List<CoinsObject>();
	public List<DiamondsObject> productsDiamonds = new List<DiamondsObject>();
	public List<FoodObject> productsFood = new List<FoodObject>();
	public List<IAPObject> productsIAP = new List<IAPObject>();
	public List<PotionObject> productsPotions = new List<PotionObject>();
	public List<StickersPackObject> productsStickersPacks = new List<StickersPackObject>();

	public override void ResetSingleton()
	{
		productsClothes = new List<ClothesObject>();
		productsDecoration = new List<DecorationObject>();
		productsFarm = new List<FarmObject>();
		productsGardens = new List<GardenObject>();
		productsFountains = new List<FountainObject>();
		productsCoins = new List<CoinsObject>();
		productsDiamonds = new List<DiamondsObject>();
		productsFood = new List<FoodObject>();
		productsIAP = new List<IAPObject>();
		productsPotions = new List<PotionObject>();
		productsStickersPacks = new List<StickersPackObject>();
	}

	/// <summary>
	/// The catalogue entry of the given kind (typeof(FoodObject), ...) with that id, or null.
	/// </summary>
	public ProductObject GetProductObjectById(Type productType, int id)
	{
		IEnumerable<ProductObject> products = null;
		if (productType == typeof(ClothesObject)) products = productsClothes;
		else if (productType == typeof(DecorationObject)) products = productsDecoration;
		else if (productType == typeof(CoinsObject)) products = productsCoins;
		else if (productType == typeof(DiamondsObject)) products = productsDiamonds;
		else if (productType == typeof(FoodObject)) products = productsFood;
		else if (productType == typeof(IAPObject)) products = productsIAP;
		else if (productType == typeof(PotionObject)) products = productsPotions;
		else if (productType == typeof(StickersPackObject)) products = productsStickersPacks;
		return products == null ? null : products.FirstOrDefault(x => x.id == id);
	}

	/// <summary>
	/// The player's owned food, potion or sticker pack of the given kind (typeof(BoughtFoodObject), ...)
	/// with that product id, or null when the player has none.
	/// </summary>
	public BoughtProductObject GetBoughtProductObjectById(Type boughtType, int id)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		IEnumerable<BoughtProductObject> bought = null;
		if (boughtType == typeof(BoughtFoodObject)) bought = pc.boughtFood;
		else if (boughtType == typeof(BoughtPotionObject)) bought = pc.boughtPotions;
		else if (boughtType == typeof(BoughtStickersPackObject)) bought = pc.boughtStickersPacks;
		return bought == null ? null : bought.FirstOrDefault(x => x.id == id);
	}

	public PotionObject GetPotionObjectById(int id)
	{
		return productsPotions.Find(x => x.id == id);
	}

	/// <summary>
	/// Marks as new, for the shop badges, the catalogue items flagged isNew that the player has not
	/// looked at yet.
	/// </summary>
	public void FillNewProducts()
	{
		GameController gc = GC.I();
		PlayerController pc = Singleton<PlayerController>.I;
		foreach (ClothesObject clothes in productsClothes.FindAll(x => x.isNew && !pc.newProductsClothesChecked.Contains(x.id) && !gc.newClothes.Contains(x.id)))
		{
			gc.newClothes.Add(clothes.id);
		}
		foreach (DecorationObject decoration in productsDecoration.FindAll(x => x.isNew && !pc.newProductsDecorationChecked.Contains(x.id) && !gc.newDecorations.Contains(x.id)))
		{
			gc.newDecorations.Add(decoration.id);
		}
		foreach (FoodObject food in productsFood.FindAll(x => x.isNew && !gc.newFood.Contains(x.id)))
		{
			gc.newFood.Add(food.id);
		}
		foreach (MinigameObject minigame in Singleton<MinigameDataController>.I.minigames.FindAll(x => x.isNew && !gc.newMinigames.Contains(x.id)))
		{
			gc.newMinigames.Add(minigame.id);
		}
	}
}
