/*
 * Offers a chance to continue a lost mini-game, either by paying or by watching a rewarded video,
 * against a countdown bar. Load builds the popup and picks one of three layouts from the attempt
 * number, video availability and the player's diamonds. Update drains the bar until the player
 * acts or it empties. Paying or a finished video leads to HidePanel, which runs OnPayForContinue.
 * A timeout, a failed video or the game-over button leads to GameOver, which runs OnGameOver. Any
 * choice sets stop, which freezes the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class PopupContinueMiniGameController : GenericPanelController {

	public GameObject payButtonGO;
	public GameObject watchButtonGO;
	public GameObject gameOverButtonGO;
	public GameObject innerPanel;
	public GameObject gameOverImage;
	public Image fillerImage;
	public Image timerTickerImage;
	public GameObject timerContainer;
	public GameObject questionContainer;
	public Price continuePrice;
	public Text priceLabel;
	public Text gameOverReasonText;
	/// <summary>
	/// Seconds the countdown bar takes to empty from full.
	/// </summary>
	public int continueTime = 5;

	/// <summary>
	/// Set once the popup shows game over or the player has chosen; while it is true Update does
	/// nothing.
	/// </summary>
	private bool stop = false;

	private UnityEngine.Events.UnityAction OnGameOver;
    private UnityEngine.Events.UnityAction OnPayForContinue;

	int attempt = 0;

	public static void Load(int attempt, UnityEngine.Events.UnityAction onPayForContinue, UnityEngine.Events.UnityAction onGameOver, string gameOverReason)
	{
		GameObject newModal = Instantiate(Resources.Load("Prefabs/MiniGames/_PopupContinueMiniGame")) as GameObject;
		PopupContinueMiniGameController cc = newModal.GetComponent<PopupContinueMiniGameController>();
		 
		cc.OnGameOver = onGameOver;
        cc.OnPayForContinue = onPayForContinue;

		// The cost is 1 for attempts up to 2 and 2^(attempt-2) after that. For example, attempt 3
		// costs 2.
		cc.continuePrice = new Price(0, attempt <= 2 ? 1 : (int) Mathf.Pow(2.0f,(attempt - 2)));

		newModal.transform.SetParent(GameObject.Find("ModalCanvas").GetComponent<Transform>(), false);

		cc.fillerImage.fillAmount = 1f;

		cc.gameOverReasonText.text = gameOverReason;

		cc.attempt = attempt;
		 
		// Attempts 4 and above skip the offer and go straight to the game-over layout.
		if (attempt < 4)
		{
			// The video offer appears only on the first attempt. When it does, the pay button
			// stays hidden even if the player has enough diamonds.
			if (attempt == 1 && AdsController.I.isVideoRewardAvailable())
			{

				cc.payButtonGO.SetActive(false);
				cc.watchButtonGO.SetActive(true);
				cc.gameOverButtonGO.SetActive(false);
				cc.questionContainer.SetActive(true);
				cc.timerContainer.SetActive(true);
				cc.gameOverImage.SetActive(false);
				

			}else if (PlayerController.I.Diamonds >= cc.continuePrice.Diamonds)
			{

				cc.payButtonGO.SetActive(true);
				cc.priceLabel.text = cc.continuePrice.GetValue().ToString();
				cc.watchButtonGO.SetActive(false);
				cc.gameOverButtonGO.SetActive(false);
				cc.questionContainer.SetActive(true);
				cc.timerContainer.SetActive(true);
				cc.gameOverImage.SetActive(false);

			}else{
				 
				// The player can't afford the continue, so the timer is frozen and only the
				// game-over button is offered. The inner panel grows 200 units taller to fit the
				// reason text.
				cc.stop = true;
				cc.questionContainer.SetActive(false);
				cc.timerContainer.SetActive(false);
				cc.payButtonGO.SetActive(false);
				cc.watchButtonGO.SetActive(false);
				cc.gameOverButtonGO.SetActive(true);
				cc.gameOverReasonText.gameObject.SetActive(true);
				cc.gameOverImage.SetActive(true);
				cc.gameOverReasonText.text = gameOverReason;
				Vector2 finalSize = cc.innerPanel.GetComponent<RectTransform>().sizeDelta + new Vector2(0.0f,200f);
				cc.innerPanel.GetComponent<RectTransform>().sizeDelta = finalSize;

			}

		}else{

			SoundManager.I.PlaySound(AudioController.I.sfxMinigameGameOver);
			cc.stop = true;
			cc.questionContainer.SetActive(false);
			cc.timerContainer.SetActive(false);
			cc.payButtonGO.SetActive(false);
			cc.watchButtonGO.SetActive(false);
			cc.gameOverButtonGO.SetActive(true);
			cc.gameOverReasonText.gameObject.SetActive(true);
			cc.gameOverImage.SetActive(true);
			Vector2 finalSize = cc.innerPanel.GetComponent<RectTransform>().sizeDelta + new Vector2(0.0f,200f);
			cc.innerPanel.GetComponent<RectTransform>().sizeDelta = finalSize;
		}

		newModal.SetActive(true);

	}

	// Update is called once per frame
	void Update () 
	{
		if (stop) return;

		// The bar loses 1/continueTime of its length per second. With continueTime 5 and a 0.02
		// second frame, each frame takes off 0.004.
		fillerImage.fillAmount -= (1.0f / continueTime) * Time.deltaTime;

		if(fillerImage.fillAmount <= 0f)
		{
			// Disables whichever offer button is showing, so it can't be tapped while the popup
			// closes.
			if (payButtonGO.activeInHierarchy)
			{
				payButtonGO.GetComponent<Button>().interactable = false;
			}else{
				watchButtonGO.GetComponent<Button>().interactable = false;
			}
			GameOver();
		}

	}


	public void GameOver()
	{
		AnalyticsEvent.Custom("MinigameGameOver", new Dictionary<string, object>
		{
			{ "action", "GameOver" },
			{ "attept", attempt },
		});

		SoundManager.I.PlaySound(AudioController.I.sfxUIButtonBackClick);
		// The panel is closed before the caller's game-over action runs.
		ClosePanel();
		OnGameOver();
	}

	public void OnContinuePayingClick(){

		AnalyticsEvent.Custom("MinigameGameOver", new Dictionary<string, object>
		{
			{ "action", "PayToContinue" },
			{ "attept", attempt },
		});

		SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);
        stop = true;
        // The popup starts hiding right after the transaction is sent, so OnPayForContinue does
        // not wait on this call.
        CashTransactionsController.I.MakeBuyTransaction(TRANSACTION_TYPE.CONTINUE_MINIGAME, continuePrice);//Dispatch buy transaction event
        this.HidePanel();
	}

	/// <summary>
	/// Both continue paths end here, paying and a finished video, so both run OnPayForContinue. The
	/// fade takes 0.15 seconds and then destroys the popup.
	/// </summary>
	public override void HidePanel()
	{
		gameObject.GetComponent<CanvasGroup>().DOFade(0.0f, 0.15f).OnComplete(() =>
		{
            OnPayForContinue();
            ClosePanel();
        });

		currentLayer = null;
	}

    public override void ClosePanel()
    {
        Destroy(this.gameObject);
    }

	public void OnContinueWatchingVideoClick()
	{
		AnalyticsEvent.Custom("MinigameGameOver", new Dictionary<string, object>
		{
			{ "action", "VideoAdToContinue" },
			{ "attept", attempt },
		});

		if(Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);
			// stop freezes the countdown while the ad plays, so the bar can't run out mid-video.
			stop = true;
			AdsController.I.ShowRewardedVideo(HandleRewardedVideoResult, true);
		}else{
			SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);
			stop = true;
			AdsController.I.ShowRewardedVideo(HandleRewardedVideoResult, true);
		}

	}

	private void HandleRewardedVideoResult(ShowResult result)
	{
		// Only a fully watched video continues the game. Any other result ends it.
		if(result == ShowResult.Finished)
		{
			this.HidePanel();
		}else{
			GameOver();
		}
	}

}
