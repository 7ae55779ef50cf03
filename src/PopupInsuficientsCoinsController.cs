/*
 * Offers to cover a coin shortfall with diamonds. Load shows the diamond cost of the missing
 * coins, and ForceBuy either sends the player to the cash shop or completes the purchase and
 * charges the diamonds. GetFinalPrice is used for both the label and the charge, so each follows
 * the player's coin count at the moment it is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupInsuficientsCoinsController : GenericPanelController
{
	private ProductObject productObject;

	public Text priceLabel;
		


	public static void Load(ProductObject productObject)
	{
		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/PopupInsuficientsCoins")) as GameObject;
		PopupInsuficientsCoinsController popup = popupPrefab.GetComponent<PopupInsuficientsCoinsController> ();
		popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
		Price priceD = popup.GetFinalPrice(productObject.price); 
		popup.priceLabel.text = priceD.GetValue().ToString();
		popup.productObject = productObject;
		popup.gameObject.SetActive(true);
	}

	public void ForceBuy(){
		// With too few diamonds the player is sent to the shop's coin section instead of buying;
		// the panel hides in either case.
		if (GetFinalPrice(productObject.price).Diamonds > Singleton<PlayerController>.I.Diamonds){ 
			Singleton<SceneLoader>.I.Load ("CashShopScene", "ShowCoins", "1");
		}else{
			// These are exact runtime type comparisons, so at most one of these Buy calls runs for
			// a given product.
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
	
			// The diamonds are charged as a separate transaction, and CONFIRM_PURCHASE_ITEM lets
			// waiting listeners finish their own flow.
			Singleton<CashTransactionsController>.I.MakeBuyTransaction(TRANSACTION_TYPE.PAY_COINS_WITH_DIAMONDS, GetFinalPrice(productObject.price));
			Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
			Singleton<EventController>.I.TriggerEvent(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM);
		}
		HidePanel();
	}
	public Price GetFinalPrice(Price price){
		Price price1 = new Price(0,0);
		if (price.Coins > 0){
			// One diamond is charged per 100 missing coins, kept between 1 and 9999. For example,
			// a 1500-coin price with 300 coins held gives 1200/100 = 12 diamonds; a price of 0
			// coins leaves 0 diamonds.
			price1.Diamonds = Mathf.Clamp((price.Coins - Singleton<PlayerController>.I.Coins)/100, 1, 9999);
		}
		return price1;

	}

}
