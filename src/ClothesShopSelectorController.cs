using System.Linq;
using EazyTools.SoundManager;

/// <summary>
/// Shop selector listing the clothes of the catalogue, opened by the shop menu's clothes button.
/// </summary>
public class ClothesShopSelectorController : ProductShopSelectorController
{
	public void Open()
	{
		SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);
		gameObject.SetActive(true);
		Load(ProductController.I.productsClothes[0]);
	}

	public void Close()
	{
		SoundManager.I.PlaySound(AudioController.I.sfxUIButtonBackClick);
		gameObject.SetActive(false);
	}

	// Ordered by required level, as the decorations are.
	protected override void LoadProducts(ProductObject productObject)
	{
		currentProducts = ProductController.I.productsClothes.OrderBy(x => x.levelRequired).Cast<ProductObject>().ToList();
	}

	protected override ProductObject LoadProduct()
	{
		return currentProducts[currIdx];
	}

	// Wearing one takes off the worn clothes of its type (BoughtClothesObject.Equip).
	public override void Equip()
	{
		SoundManager.I.PlaySound(AudioController.I.sfxUISwitchOn);
		PlayerController.I.boughtClothes.Find(x => x.id == currentProducts[currIdx].id).Equip();
		LoadCurrentElement();
	}

	public override void Unequip()
	{
		SoundManager.I.PlaySound(AudioController.I.sfxUISwitchOn);
		PlayerController.I.boughtClothes.Find(x => x.id == currentProducts[currIdx].id).Unequip();
		LoadCurrentElement();
	}
}
