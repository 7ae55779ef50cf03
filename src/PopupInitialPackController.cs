/*
 * Shows the starter-pack offer with a live countdown, logs its open, buy and close actions to
 * Unity Analytics, and runs the purchase. A successful purchase starts a chain of reward popups:
 * coins, then diamonds, then a stickers pack. Each one is opened from the previous popup's claim
 * callback, and the offer closes itself after the last. Create fills the store price and parents
 * the popup to the forced modal canvas.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using EasyMobile;
using EazyTools.SoundManager;
using UnityEngine.Analytics;

public class PopupInitialPackController :  MonoBehaviour
{
	public Text timerValue;
	public Text price;
	public Button buyButton;
	static UnityAction action;

	void Start(){
		// RefreshTimer runs right away and then once per second for as long as the popup lives.
		InvokeRepeating ("RefreshTimer", 0f, 1f);
	}

	public static PopupInitialPackController Create ()
	{
		//analytics
		string analyticsName = "InitialPack";
		Dictionary<string, object> analyticsParams = new Dictionary<string, object> ();
		analyticsParams.Add ("action", "Open");

		AnalyticsEvent.Custom(analyticsName, analyticsParams);

		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/_PopupInitialPack")) as GameObject;
		PopupInitialPackController popup = popupPrefab.GetComponent<PopupInitialPackController> ();
		popup.name = "PopupInitialPackController";
		// The label shows the store's localized price string for the starter pack product rather
		// than a fixed amount.
		popup.price.text = InAppPurchasing.GetProductLocalizedData ("starter_pack_m2").localizedPriceString;
		popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
		return popup;
	}

	void RefreshTimer(){
		// This is the number of seconds left until the stored offer end date; it goes negative
		// once that date has passed.
		double timer = GC.I().initialPackDateTo.Subtract( DateTime.Now).TotalSeconds;
		Util.SecondsToCountdown (timer, timerValue, GameObjectTranslator.i18n ("Word.Expired"));
	}

	public void ReturnToMainMenu(){
		//analytics
		string analyticsName = "InitialPack";
		Dictionary<string, object> analyticsParams = new Dictionary<string, object> ();
		analyticsParams.Add ("action", "Close");
		AnalyticsEvent.Custom(analyticsName, analyticsParams);

		//trigger
		Singleton<SceneLoader>.I.Load ("MainScene", null);

	}

	public void BuyInitialPack(){


		//analytics
		string analyticsName = "InitialPack";
		Dictionary<string, object> analyticsParams = new Dictionary<string, object> ();
		analyticsParams.Add ("action", "Buy");
		AnalyticsEvent.Custom(analyticsName, analyticsParams);

		// Product 3 among the IAP objects is the item bought. The first delegate below handles a
		// completed purchase and the second a failed one.
		IAPObject p = (IAPObject)Singleton<ProductController>.I.GetProductObjectById (typeof(IAPObject), 3);

		// Locked before the store call so the purchase cannot be started twice; the failure path
		// unlocks it again so the player can retry.
		buyButton.interactable = false;
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);


        Singleton<CashTransactionsController>.I.BuyIAP(p, delegate { 
			Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
			EarnCoins();
		}, delegate {
			// Re-enabling the button lets the player retry. The failure modal only informs: its
			// single OK button carries no action.
			buyButton.interactable = true;
			ModalPanel choice = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);

			ModalPanelDetails detailsFail = new ModalPanelDetails()
			{
				title        = GameObjectTranslator.i18n("Popup.FailedPurchasingInitialPack.Title"),
				question     = GameObjectTranslator.i18n("Popup.FailedPurchasingInitialPack.Text")
			};

			detailsFail.button1Details = new EventButtonDetails()
			{			
				buttonTitle  = GameObjectTranslator.i18n("Word.Ok"),
				buttonColor  = BUTTON_COLOR.GOLD
			};
			choice.NewChoice(detailsFail);
		});								
	}


	void EarnCoins(){
		// Each reward popup forces its own cash bar, and its claim callback opens the next reward:
		// 15000 coins, then 300 diamonds.
		PopupRewardController.CreateWithReward(new Price(15000, 0), TRANSACTION_TYPE.INITIAL_PACK_REWARD, GameObjectTranslator.i18n("Popup.GeneralReward.Title"), delegate {
			EarnDiamonds();
		}, true);
	}
	void EarnDiamonds(){
		PopupRewardController.CreateWithReward(new Price(0, 300), TRANSACTION_TYPE.INITIAL_PACK_REWARD, GameObjectTranslator.i18n("Popup.GeneralReward.Title"), delegate {
				// The 0.3 s delay opens the stickers pack popup only after the claim callback
				// returns and the diamond popup has begun hiding.
				DOVirtual.DelayedCall(0.3f, () => {
					EarnStickersPacks();
				});
		}, true);
	}

	void EarnStickersPacks(){
		PopupStickersPackRewardController.CreateWithReward(
			(StickersPackObject)Singleton<ProductController>.I.GetProductObjectById(typeof(StickersPackObject),3
			),3, GameObjectTranslator.i18n("Popup.GeneralReward.Title"), delegate {
				DOVirtual.DelayedCall(0.3f, () => {
					// Closing after the last reward removes the offer itself.
					Close();
				});

			}
		);
	}

	public void Close(){
		// Fades out over 0.2 s and destroys the object only when the fade completes; a CanvasGroup
		// must be on this object.
		gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(()=> {
			DestroyObject(this.gameObject);
		});
	}
}
