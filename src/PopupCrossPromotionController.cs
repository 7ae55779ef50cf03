/*
 * Shows a cross-promotion banner for the current promotion, with a random reward for installing
 * the promoted game. Start builds the banner sprite from the downloaded texture, rolls premium or
 * standard prize, logs an analytics event and starts looping tweens. DownloadGame opens the store
 * page and registers the prize with CrossPromotionController. Its callback shows a notice whose OK
 * closes this panel, and closing marks the promotion as viewed.
 */
using EazyTools.SoundManager;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Analytics;

public class PopupCrossPromotionController : GenericPanelController
{
	public Image bannerCrossPromotion;
	public Text rewardValue;
	public Image rewardIcon;

	public GameObject donwloadButton;

	public GameObject rewardContainer;

	/// <summary>
	/// Starts at zero. Start puts a premium prize into Diamonds and a standard one into Coins.
	/// </summary>
	private Price prize = new Price(0,0);

	// Use this for initialization
	void Start () 
	{
		Texture2D bannerTexture = CrossPromotionController.I.currentPromotion.bannerTexture;

		CrossPromotionObject promotion = CrossPromotionController.I.currentPromotion;
        
		// The sprite uses the whole texture, with its pivot at the bottom-left corner.
		bannerCrossPromotion.sprite = Sprite.Create(bannerTexture, new Rect(0,0,bannerTexture.width, bannerTexture.height), new Vector2(0.0f,0.0f));

		// Random.Range with int bounds returns 0 to 99. A chance of 30 gives the premium prize on
		// 30 of those 100 rolls.
		if(promotion.premiumPrizeChance > UnityEngine.Random.Range(0, 100))
		{
			AnalyticsEvent.Custom("CrossPromotionReward", new Dictionary<string, object>
			{
				{ "gameOrigin",		Application.productName },
				{ "gameDestination",	promotion.idGameDestination },
				{ "reward",		promotion.premiumPrize },
				{ "rewardType", "Premium" },
			});
			prize.Diamonds = promotion.premiumPrize;
		}else{
			AnalyticsEvent.Custom("CrossPromotionReward", new Dictionary<string, object>
			{
				{ "gameOrigin",		Application.productName },
				{ "gameDestination",	promotion.idGameDestination },
				{ "reward",		promotion.standarPrize },
				{ "rewardType", "Standar" },
			});
			prize.Coins = promotion.standarPrize;
		}

		rewardValue.text = prize.GetValue().ToString() + "x";
		rewardIcon.sprite = prize.GetSpriteIcon();

        // A loop count of -1 repeats without end. The button pulses forever and the reward wobbles
        // every cycle after a 3.5 second delay.
        donwloadButton.transform.DOScale(new Vector3(1.1f,1.1f,1f), 1.5f).SetLoops(-1, LoopType.Yoyo);
        rewardContainer.transform.DOPunchRotation(new Vector3(0.0f,0.0f,10.0f), 1.5f, 2).SetDelay(3.5f).SetLoops(-1);

        // Waits 0.1 seconds, independent of time scale, then rebuilds the layout so the reward row
        // resizes to fit the new text and icon.
        DOVirtual.DelayedCall(0.1f, () => {
            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(rewardContainer.GetComponent<RectTransform>());

        }, true);

	}

	public override void ClosePanel()
	{
		base.ClosePanel();

		// Runs after the base close, so every way of closing this panel marks the promotion as
		// viewed.
		CrossPromotionController.I.SetPromotionAsViewed();
	}

    public void DownloadGame()
    {
		Application.OpenURL("market://details?id=" + CrossPromotionController.I.currentPromotion.googlePlayGameDestinationId);


		// The modal appears only once the controller has reported the reward through the callback.
		// Its OK button closes this popup.
		CrossPromotionController.I.CrossAdsSetNewReward(prize, result => {
			ModalPanel modal = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default); //POPUP CROSS ADS REWARD AVAILABLE
			ModalPanelDetails mdetails = new ModalPanelDetails()
			{
				title = GameObjectTranslator.i18n("Popup.CrossAdsRewardAvailable.Title"),
                question = GameObjectTranslator.i18n("Popup.CrossAdsRewardAvailable.Text"),
				hideCloseButton = true
			};
			mdetails.button1Details = new EventButtonDetails()
			{
				buttonTitle = GameObjectTranslator.i18n("Word.Ok"),
				buttonColor = BUTTON_COLOR.GOLD,
				action = () => { ClosePanel(); }
			};
			modal.NewChoice(mdetails);
		}, null);
    }
}
