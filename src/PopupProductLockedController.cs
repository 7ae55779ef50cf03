/*
 * Tells the player a product needs a higher level and offers to unlock it for diamonds. Load
 * converts the product price with GetFinalPrice and shows the level and the diamond cost. ForceBuy
 * either sends the player to the diamond shop or buys the product and charges the unlock fee.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupProductLockedController : GenericPanelController
{
	private ProductObject productObject;

	public Text levelLabel;
	public Text priceLabel;	
	public Image cashIcon;


	public static void Load(ProductObject productObject, int level)
	{
		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/PopupProductLocked")) as GameObject;
		PopupProductLockedController popup = popupPrefab.GetComponent<PopupProductLockedController> ();
		popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUILevelLock);
		Price priceD = popup.GetFinalPrice(productObject.price); 
		popup.productObject = productObject;
		popup.levelLabel.text = level.ToString();
		popup.priceLabel.text = priceD.GetValue().ToString();
		// The amount and the icon come from the converted price, not from the product's own price.
		popup.cashIcon.sprite = priceD.GetSpriteIcon();
		popup.gameObject.SetActive(true);
	}

	public void ForceBuy(){
		// Without enough diamonds the shop opens at its diamond section; the panel hides in either
		// case.
		if (GetFinalPrice(productObject.price).Diamonds > Singleton<PlayerController>.I.Diamonds){ 
			Singleton<SceneLoader>.I.Load ("CashShopScene", "ShowDiamonds", "1");
		}else{
			// These are exact runtime type comparisons: at most one Buy call matches, and a type
			// not listed here gets only the diamond charge below.
			if (productObject.GetType() == typeof( DecorationObject))
				Singleton<CashTransactionsController>.I.BuyDecoration((DecorationObject)productObject, true, true, false);
			if (productObject.GetType() == typeof( ClothesObject))
				Singleton<CashTransactionsController>.I.BuyClothes((ClothesObject)productObject,true,true,true);
			if (productObject.GetType() == typeof(FoodObject))
				Singleton<CashTransactionsController>.I.BuyFood((FoodObject)productObject, true, true);
			if (productObject.GetType() == typeof(PotionObject))
				Singleton<CashTransactionsController>.I.BuyPotion((PotionObject)productObject, true, true);
			if (productObject.GetType() == typeof(FarmObject))
				Singleton<CashTransactionsController>.I.BuyFarm((FarmObject)productObject, true, true);
			if (productObject.GetType() == typeof(GardenObject))
				Singleton<CashTransactionsController>.I.BuyGarden((GardenObject)productObject, true, true);
			
			// The unlock fee is charged as its own transaction, separate from the Buy call above.
			Singleton<CashTransactionsController>.I.MakeBuyTransaction(TRANSACTION_TYPE.UNLOCK_PRODUCT, GetFinalPrice(productObject.price));
			Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
			Singleton<EventController>.I.TriggerEvent(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM);
		}
		HidePanel();
	}
	public Price GetFinalPrice(Price price){
		Price price1 = new Price(0,0);
		if (price.Coins > 0){
			// A coin price costs one diamond plus one per 50 coins, so 100 coins gives 1 + 2 = 3.
			// A diamond price doubles, so 5 gives 10, and a zero price gives 0.
			price1.Diamonds =  1 + price.Coins / 50;
		}
		else if (price.Diamonds > 0){
			price1.Diamonds = price.Diamonds * 2;
		}
		return price1;

	}

}
