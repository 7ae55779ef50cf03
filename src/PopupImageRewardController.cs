/*
 * Shows a modal reward popup with a picture and a cash amount, then pays the reward out when it is
 * claimed. CreateWithReward builds the popup from the Resources prefab, fills its labels and
 * sprites, and picks the cash bar the reward will fly to. ClaimReward later reads the stored
 * reward, transaction type, callback and cash bar, so the popup has to be made through
 * CreateWithReward.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupImageRewardController : GenericPanelController
{

	public Text priceLabel;
	public Image cashIcon;
	public Text titleLabel;
	public Button claimButton;
    public Image popupImage;
	Price reward;
	UnityAction callback;
	public CashBarController cashBar;
	TRANSACTION_TYPE transactionType = TRANSACTION_TYPE.GENERIC_REWARD;


	public static PopupImageRewardController CreateWithReward (Price reward, TRANSACTION_TYPE transactionType, string title, Sprite popupImageSprite, bool nativeSize, UnityAction callback = null, bool forceUseCashBar = false)
	{
        Debug.Log("instantiate the popup!");
		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/PopupImageReward")) as GameObject;
		PopupImageRewardController popup = popupPrefab.GetComponent<PopupImageRewardController> ();
		popup.name = "PopupRewardController";
		popup.titleLabel.text = title;		
		popup.cashIcon.sprite = reward.GetSpriteIcon ();
		popup.priceLabel.text = reward.GetValue ().ToString ();
		popup.reward = reward;
        popup.popupImage.sprite = popupImageSprite;
		popup.transactionType = transactionType;
		Singleton<SoundManager>.I.PlaySound (Singleton<AudioController> .I.sfxUIPopupCashPrizeShow);
		CashBarController cash = GameObject.FindObjectOfType<CashBarController> ();

		// A cash bar already in the scene is reused unless forceUseCashBar is set; otherwise the
		// popup's own bar is switched on at alpha 0 so that ClaimReward can fade it in.
		if (cash != null && !forceUseCashBar) {
			popup.cashBar = cash;
		} else {
			popup.cashBar.gameObject.SetActive (true);
			popup.cashBar.GetComponent<CanvasGroup> ().alpha = 0;
		}
		popup.callback = callback;
		// worldPositionStays is false, so the prefab keeps its local layout inside the modal
		// canvas.
		popupPrefab.transform.SetParent (GameObject.Find ("ForcedModalCanvas").GetComponent<Transform> (), false);
		return popup;
	}

	public void ClaimReward ()
	{
		// Claiming is one-shot: the button stays locked until the popup hides.
		claimButton.interactable = false;
		if (cashBar.GetComponent<CanvasGroup> () != null) {
			cashBar.GetComponent<CanvasGroup> ().DOFade (1.0f, 0.2f);
		}
		Singleton<SoundManager> .I.PlaySound (Singleton<AudioController> .I.sfxMinigameStarCollect);
		// At 0.1 s the reward flies from the icon to the cash bar and is credited. The callback
		// and the hide wait until 1.8 s, which leaves the fly-in about 1.7 s to play before the
		// popup goes.
		DOVirtual.DelayedCall (0.1f, () => {
			var rewardAnimator = GameObject.FindObjectOfType<RewardAnimatorController> ();
			rewardAnimator.AnimateReward (reward, cashIcon.GetComponent<RectTransform> ().position, cashBar, cashIcon);
			Singleton<CashTransactionsController> .I.MakePossitiveTransaction (transactionType, reward);
		});
		DOVirtual.DelayedCall (1.8f, () => {
			if (callback != null) {
				callback ();
			}
			HidePanel ();
		});
	}
}
