/*
 * Shop selector for exterior decorations of a single type, held in currentType, which the slot
 * that opens it sets. It lists products of that type ordered by levelRequired. Loading one
 * repaints the equipped exterior and then swaps the previewed product's sprite onto the matching
 * image. Equip and Unequip change the bought decoration and reload the current element.
 */
using System.Linq;
using UnityEngine;

public class ExteriorShopSelectorController : ProductShopSelectorController
{
	public string currentType;
	private ExteriorSceneController _exteriorSceneController;

	private void Awake()
	{
		// Looked up once in Awake, so an ExteriorSceneController must already exist when the
		// selector wakes.
		_exteriorSceneController = FindObjectOfType<ExteriorSceneController>().GetComponent<ExteriorSceneController>();
	}

	protected override void LoadProducts(ProductObject productObject)
	{
		// The productObject argument is not used; the list depends only on currentType, which must
		// be set before loading.
		currentProducts = Singleton<ProductController>.I.productsDecoration.FindAll(x => x.locationRoom == "EXTERIOR" && x.type == currentType).OrderBy(x => x.levelRequired).Cast<ProductObject>().ToList();
	}

	protected override ProductObject LoadProduct()
	{
		ProductObject productObject = currentProducts[currIdx];

		// The equipped look is repainted first, so a preview never lingers on another image; a
		// type outside the three cases only repaints.
		_exteriorSceneController.RestoreExterior();

		switch (currentType)
		{
			case "House":
				_exteriorSceneController.houseImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/houses/" + productObject.imageName);
				break;

			case "Fence":
				_exteriorSceneController.fenceImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/fences/" + productObject.imageName);
				break;

			case "Grass":
				_exteriorSceneController.grassImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/grasses/" + productObject.imageName);
				break;
		}
		return productObject;
	}

	protected virtual void OnConfirmPurchase()
	{
	}

	public void TryElement()
	{
	}

	public override void Equip()
	{
		Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUISwitchOn);
		// Expects the current product to be in boughtDecoration, since Equip is called on the Find
		// result.
		BoughtDecorationObject boughtDecoration = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.id == currentProducts[currIdx].id);
		boughtDecoration.Equip();
		LoadCurrentElement();
	}

	public override void Unequip()
	{
		Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUISwitchOn);
		BoughtDecorationObject boughtDecoration = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.id == currentProducts[currIdx].id);
		boughtDecoration.Unequip();
		switch (currentType)
		{
			case "House":
				// After unequipping, the default sprite of the current type is shown, and the
				// element is reloaded with true.
				_exteriorSceneController.houseImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/houses/" + Singleton<ProductController>.I.productsDecoration.Find(x => x.byDefault && x.type == currentType).imageName);
				break;

			case "Fence":
				_exteriorSceneController.fenceImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/fences/" + Singleton<ProductController>.I.productsDecoration.Find(x => x.byDefault && x.type == currentType).imageName);
				break;

			case "Grass":
				_exteriorSceneController.grassImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/grasses/" + Singleton<ProductController>.I.productsDecoration.Find(x => x.byDefault && x.type == currentType).imageName);
				break;
		}
		LoadCurrentElement(true);
	}
}
