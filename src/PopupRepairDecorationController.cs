/*
 * Offers to repair a decoration by buying it at its listed price. LoadWithProduct fills the popup
 * and opens it. BuyProduct either finishes at once or waits for a CONFIRM_PURCHASE_ITEM event from
 * a follow-up purchase, and the callback runs once the item is bought.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupRepairDecorationController : GenericPanelController
{
	DecorationObject decorationObject;

	public Text priceLabel;
	public Image priceIcon;	
	public Text descriptionlabel;
	UnityAction callback;

	public void LoadWithProduct(DecorationObject decorationObject, UnityAction callback){
		this.decorationObject = decorationObject;
		this.callback = callback;
		priceLabel.text = decorationObject.price.GetValue().ToString();
		priceIcon.sprite = decorationObject.price.GetSpriteIcon();
		// The description names the default decoration of the same type in the player's current
		// room. Find returns null when none matches, and reading nameKey then throws.
		descriptionlabel.text = GameObjectTranslator.i18n(Singleton<ProductController>.I.productsDecoration.Find(x=>
		{
			return x.locationRoom == Singleton<PlayerController>.I.status.currentRoom.ToString() && x.type == this.decorationObject.type && x.byDefault;
		}
		).nameKey);
		OpenPanel();
	}

	public void BuyProduct(){
		PURCHASE_RESULT result = PURCHASE_RESULT.NULL;
		result = Singleton<CashTransactionsController>.I.BuyDecoration(decorationObject, true, false, false);
		if (result == PURCHASE_RESULT.SUCCESS){
			Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
			if (TUT.IsActive())GC.I ().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_010_ITEM_REPAIRED;
			callback();
			HidePanel();
		}else{
			// Any other result waits for CONFIRM_PURCHASE_ITEM, which ForceBuy in the
			// coin-shortfall and locked-product popups triggers.
			Singleton<EventController>.I.StartListening (PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchaseProduct, true);
		}
	}
	public override void HidePanel()
	{
		// Listening stops only after the 0.3 s fade, while currentLayer is cleared at once.
		gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(()=> {
			Singleton<EventController>.I.StopListening (PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchaseProduct);
			Destroy(this.gameObject);
		}
		);
		currentLayer = null;

	}

	protected virtual void OnConfirmPurchaseProduct(){
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
		// Listening stops before the callback, so this handler runs only once per purchase.
		Singleton<EventController>.I.StopListening (PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchaseProduct);
		callback();
		HidePanel();
	}
}
