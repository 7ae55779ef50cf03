/*
 * Offers ways to refill energy: buying an energy potion, using one already owned, or watching a
 * rewarded video. Start picks the buy or use button from the owned quantity of potion id 1 and
 * shows the video option only if an ad is ready. Every path reports to the callback given to
 * OpenPanel and then hides the panel. That callback is called without a null check, so the panel
 * must be opened through that overload.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EazyTools.SoundManager;
using System;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class PopupEnergyOptionsController : GenericPanelController
{
    public Button buyEnergyDrinkButton;
    public Button useEnergyDrinkButton;

    public Text energyPotionPrice;
    public Text infoText;

    public GameObject videoContainer;

    private UnityAction<bool> onCloseCallback;

    // Use this for initialization
    void Start()
    {
		infoText.text = string.Format(GameObjectTranslator.i18n("Popup.EnergyOptions.Info"), PlayerController.I.Nick);
        // The price label comes from potion id 1, the same potion the buy and use paths consume.
        energyPotionPrice.text = ProductController.I.GetPotionObjectById(1).price.GetValue().ToString();

		BoughtPotionObject boughtEnergyPotion = PlayerController.I.boughtPotions.Find(x => x.id == 1);
		if(boughtEnergyPotion != null && boughtEnergyPotion.currentQuantity > 0)
		{
			buyEnergyDrinkButton.gameObject.SetActive(false);
			useEnergyDrinkButton.gameObject.SetActive(true);
		}else{
			buyEnergyDrinkButton.gameObject.SetActive(true);
			useEnergyDrinkButton.gameObject.SetActive(false);
		}

		if(AdsController.I.isVideoRewardAvailable())
		{
			videoContainer.SetActive(true);
		}else{
			videoContainer.SetActive(false);
		}
    }

    public void OpenPanel(UnityAction<bool> onCloseCallback)
    {
        base.OpenPanel();
        this.onCloseCallback = onCloseCallback;
    }

	public void OnPurchaseEnergy()
	{
        // On anything but immediate success, the popup waits for the confirm-purchase event, which
        // then runs OnConfirmPurchase.
        PURCHASE_RESULT respPurchase = CashTransactionsController.I.BuyPotion(ProductController.I.productsPotions.Find(x => x.id == 1), true, false);

        if(respPurchase == PURCHASE_RESULT.SUCCESS)
        {
            SoundManager.I.PlaySound(AudioController.I.sfxUIBuyItem);
            OnConfirmPurchase();
        }
        else
        {
            SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);

            EventController.I.StartListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase, true);
        }
	}

	public void OnConfirmPurchase()
	{
		// Unsubscribing first means a later event can't apply the refill twice.
		EventController.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase);

		PlayerController.I.status.Energy = PlayerController.Status.MAX_VALUE;
		onCloseCallback(true);

		// The potion just bought is spent at once: energy goes to maximum and the stored quantity
		// drops by one before saving.
		PlayerController.I.boughtPotions.Find(x => x.id == 1).currentQuantity--;
		GC.I().Save();
		this.HidePanel();
	}

	/// <summary>
	/// Removes the listener when the panel is disabled or destroyed, so a late confirmation can't
	/// reach it.
	/// </summary>
	void OnDisable() {
         EventController.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase);
    }

	public void OnUseEnergyPotion()
	{
		PlayerController.I.status.Energy = PlayerController.Status.MAX_VALUE;
		onCloseCallback(true);
		PlayerController.I.boughtPotions.Find(x => x.id == 1).currentQuantity--;
		GC.I().Save();
		this.HidePanel();
	}

	public void OnWatchVideoReward()
	{
		 AdsController.I.ShowRewardedVideo(HandleRewardedVideoResult, true);
	}

	private void HandleRewardedVideoResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			// A finished video adds a flat 2500 energy, unlike a potion, which sets energy to the
			// maximum.
			PlayerController.I.status.Energy += 2500;
			GC.I().Save();
			onCloseCallback(true);
		}
		else
		{
			onCloseCallback(false);
		}
		// The panel hides whether or not the video finished.
		this.HidePanel();
	}
}
