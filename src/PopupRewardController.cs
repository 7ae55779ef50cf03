/*
 * Shows a modal popup with a cash reward and pays it out when it is claimed. CreateWithReward
 * builds the popup from the Resources prefab and stores the reward, transaction type, callback and
 * cash bar that ClaimReward later reads, so popups have to be made through CreateWithReward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupRewardController : GenericPanelController
{

	public Text priceLabel;
	public Image cashIcon;
	public Text titleLabel;
	public Button claimButton;
	Price reward;
	UnityAction callback;
	public CashBarController cashBar;
	TRANSACTION_TYPE transactionType = TRANSACTION_TYPE.GENERIC_REWARD;


	public static PopupRewardController CreateWithReward (Price reward, TRANSACTION_TYPE transactionType, string title, UnityAction callback = null, bool forceUseCashBar = false)
	{
		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/PopupReward")) as GameObject;
		PopupRewardController popup = popupPrefab.GetComponent<PopupRewardController> ();
		popup.name = "PopupRewardController";
		popup.titleLabel.text = title;		
		popup.cashIcon.sprite = reward.GetSpriteIcon ();
		popup.priceLabel.text = reward.GetValue ().ToString ();
		popup.reward = reward;
		popup.transactionType = transactionType;
		Singleton<SoundManager>.I.PlaySound (Singleton<AudioController> .I.sfxUIPopupCashPrizeShow);
		CashBarController cash = GameObject.FindObjectOfType<CashBarController> ();

		// forceUseCashBar makes the popup use its own cash bar, started at alpha 0 for ClaimReward
		// to fade in, even when the scene already has one.
		if (cash != null && !forceUseCashBar) {
			popup.cashBar = cash;
		} else {
			popup.cashBar.gameObject.SetActive (true);
			popup.cashBar.GetComponent<CanvasGroup> ().alpha = 0;
		}
		popup.callback = callback;
		popupPrefab.transform.SetParent (GameObject.Find ("ForcedModalCanvas").GetComponent<Transform> (), false);
		return popup;
	}

	public void ClaimReward ()
	{
		// Locking the button keeps the reward from being claimed twice.
		claimButton.interactable = false;
		if (cashBar.GetComponent<CanvasGroup> () != null) {
			cashBar.GetComponent<CanvasGroup> ().DOFade (1.0f, 0.2f);
		}
		Singleton<SoundManager> .I.PlaySound (Singleton<AudioController> .I.sfxMinigameStarCollect);
		// The credit happens at 0.1 s together with the fly-in animation, and the callback and
		// hide follow at 1.8 s. A callback that opens another reward popup, as the starter pack
		// chain does, therefore starts only after this one is paid.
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
