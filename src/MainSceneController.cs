/*
 * Runs the main home scene: it loads server data for daily ranking results, global trophy prizes,
 * blog entries and subscription prizes, shows the current room, and offers at most one of four
 * startup rewards or banners. The four room controllers are created lazily from Resources.
 * LoadRoom cleans the old room, then LoadCurrenRoom hides every room and shows the one in the
 * player's status. TutorialNextStep is a step machine on GC.I().currentTutorialStep: speech bubble
 * callbacks advance the step and call it again, and GotoKitchen advances it on player input. Menu
 * buttons log one analytics event, sharing the static firstActionRegistered, before loading
 * another scene.
 */
using DG.Tweening;
using DG.Tweening.Core;
using EazyTools.SoundManager;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class MainSceneController : MonoBehaviour
{
	/// <summary>
	/// Filled by LoadCurrenRoom the first time each room is shown, by instantiating its prefab;
	/// until then the field is null and GetCurrentRoom returns null for that room.
	/// </summary>
	[HideInInspector]
	public DinningroomController dinningroom;

	[HideInInspector]
	public KitchenController kitchen;

	[HideInInspector]
	public BathroomController bathroom;

	[HideInInspector]
	public BedroomController bedroom;

	public ButtonShopController buttonShopController;

	public DirtController dirtController;

	public Image transitionImage;

	public GameObject UIContainerEditMode;

	public GameObject CharacterContainer;

	public GameObject dailyRankingResultButton;

	public GameObject stickersPackFreeContainer;

	/// <summary>
	/// Holds the objects SetRoomInEditMode hid, so QuitEditMode can show the same ones again; it
	/// stays null until edit mode is first entered.
	/// </summary>
	private GameObject[] taggedObjectInEditMode;

	/// <summary>
	/// Static, so it keeps its value across scene loads for the whole run; each menu action logs
	/// isFirstAction as its negation and then sets it, so only the first action logged in the run
	/// reports true.
	/// </summary>
	public static bool firstActionRegistered = false;

	/// <summary>
	/// Start hides these and dims the buttons below to 0.3 alpha, non-interactable, when
	/// TUT.IsActive() is true; every listed button needs a CanvasGroup, or GetComponent returns
	/// null and setting alpha throws.
	/// </summary>
	public GameObject[] elementsToHideInDinningRoomTutorial;

	public Button[] elementsToDisableInDinningRoomTutorial;

	public Image blackBg;

	/// <summary>
	/// Shown and bobbed by an endless yoyo tween at STEP_002; GotoKitchen destroys it when that
	/// step is passed.
	/// </summary>
	public Image hungerIndicador;

	public Image repairIndicador;

	public GameObject blogButton;

	public GameObject popupNewsUpdate;

	public PopupCrossPromotionController crossPromotionPopup;

	public GameObject badgeExterior;

	public bool newUpdate;

	/// <summary>
	/// Runs as a coroutine because it returns IEnumerator: everything above the final loop runs in
	/// the first frame, then the loop yields one frame at a time until localization reports ready.
	/// </summary>
	private IEnumerator Start()
	{
		if (!TUT.IsActive())
		{
			EasyMobile.GameServices.ManagedInit();
		}
		LoadMinigamesDailyRankingsResults();
		LoadGlobalTrophiesPrize();
		LoadBlogEntries();
		// The room and CharacterContainer are set up here, before the tutorial block below starts
		// any speech bubble.
		LoadCurrenRoom();
		// At most one branch runs per start, in this priority: return reward, news banner,
		// cross-promotion popup, pending cross-promotion reward.
		if (!TUT.IsActive() && Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Days is whole days since GC.I().saveDate: saved 10 days ago gives 10 and the
			// Price(3000, 0) reward, exactly 8 days gives nothing, and 999 or more is excluded
			// too.
			if (DateTime.Now.Subtract(GC.I().saveDate).Days > 8 && DateTime.Now.Subtract(GC.I().saveDate).Days < 999)
			{
				PopupRewardController.CreateWithReward(new Price(3000, 0), TRANSACTION_TYPE.PUSH_ENGADGEMENT_PRIZE, GameObjectTranslator.i18n("Word.YourReward"));
				Singleton<ServerController>.I.SaveGameOnCloud();
			}
			else if (CheckIfPopupNewsShouldBeLoaded())
			{
				EnableBannerUpdate();
			}
			else if (Singleton<CrossPromotionController>.I.GetLastCrossAdAdvertisedDate().Day != DateTime.Now.Day && Singleton<CrossPromotionController>.I.IsBannerDownloaded())
			{
				crossPromotionPopup.OpenPanel();
			}
			else if (Singleton<CrossPromotionController>.I.ExistsReward())
			{
				// The reward popup is built only when this callback runs, from pendingReward as it
				// is at that moment.
				Singleton<CrossPromotionController>.I.CrossAdsSetRewardAsEarned(delegate(string result)
				{
					CrossPromotionRewardObject pendingReward = Singleton<CrossPromotionController>.I.pendingReward;
					PopupRewardController.CreateWithReward(new Price(pendingReward.standarPrize, pendingReward.premiumPrize), TRANSACTION_TYPE.CROSS_PROMOTION, GameObjectTranslator.i18n("Word.YourReward"));
				});
			}
		}
		// A set firstTimeExterior forces the badge on; otherwise HandleBadgeExterior decides from
		// the equipped garden.
		if (GC.I().firstTimeExterior)
		{
			badgeExterior.SetActive(true);
		}
		else
		{
			HandleBadgeExterior();
		}
		// Non-subscribers never see the free stickers pack container; for subscribers the prize
		// request turns it on.
		if (Singleton<PlayerController>.I.subscribed)
		{
			LoadSubscriptionPrize();
		}
		else
		{
			stickersPackFreeContainer.SetActive(false);
		}
		if (TUT.IsActive())
		{
			foreach (GameObject element in elementsToHideInDinningRoomTutorial)
			{
				element.SetActive(false);
			}
			foreach (Button button in elementsToDisableInDinningRoomTutorial)
			{
				button.GetComponent<CanvasGroup>().alpha = 0.3f;
				button.interactable = false;
			}
			// STEP_000 seeds the status with fixed values, refreshes the dirty look to match
			// Hygiene 0 and moves to STEP_001_FIRST_WORDS_A, whose bubble appears 0.3 s later
			// through TutorialNextStep.
			if (TUT.Current() == GameController.TUTORIAL_STEP.STEP_000_INITIAL)
			{
				Singleton<PlayerController>.I.status.Hunger = 1000;
				Singleton<PlayerController>.I.status.Hygiene = 0;
				Singleton<PlayerController>.I.status.Happiness = 5000;
				Singleton<PlayerController>.I.status.Energy = 3000;
				Singleton<PlayerController>.I.characterController.characterAnimationController.CheckDirtyStatus();
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_001_FIRST_WORDS_A;
				DOVirtual.DelayedCall(0.3f, delegate
				{
					TutorialNextStep();
				});
			}
			// Entering at STEP_007_RETURN_TO_KITCHEN jumps to STEP_007_MIMITOS_SAYS and shows its
			// bubble at once.
			if (TUT.Current() == GameController.TUTORIAL_STEP.STEP_007_RETURN_TO_KITCHEN)
			{
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_007_MIMITOS_SAYS;
				TutorialNextStep();
			}
		}
		while (!Singleton<LocalizationController>.I.GetIsReady())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Turns the container on before the request. On success it stores the prize as pending,
	/// reading coinsPrize into its diamondsPrize field, plus the next prize time and server time
	/// that ClaimFreeStickerPack compares. Both callbacks hide the lock that ClaimFreeStickerPack
	/// shows; with autoClaim true the claim runs again on the fresh values.
	/// </summary>
	private void LoadSubscriptionPrize(bool autoClaim = false)
	{
		stickersPackFreeContainer.SetActive(true);
		Singleton<ServerController>.I.GetSubscriptionPrize(delegate(string resultData)
		{
			JSONNode prizeNode = JSONNode.Parse(resultData);
			LockWhileLoadController.Hide();
			if (prizeNode != null)
			{
				AddPendingPrize(prizeNode, "coinsPrize");
				GC.I().nextSubscriptionPrizes = prizeNode["NEXT_SUBSCRIPTION_PRIZES"];
				GC.I().serverTime = prizeNode["serverTime"];
				if (autoClaim)
				{
					ClaimFreeStickerPack();
				}
			}
		}, delegate
		{
			LockWhileLoadController.Hide();
		});
	}

	public void ClaimFreeStickerPack()
	{
		// A result at or below zero means the stored next prize time is not after the stored
		// server time, e.g. 1000 − 1200 = −200, so fresh values are fetched and the claim retried;
		// the lock stays up until the response.
		if ((double)GC.I().nextSubscriptionPrizes - GC.I().serverTime <= 0.0)
		{
			LockWhileLoadController.Show();
			LoadSubscriptionPrize(true);
		}
		else if (Singleton<PlayerController>.I.pendingPrizes != null && Singleton<PlayerController>.I.pendingPrizes.Count > 0)
		{
			// Find returns the first SUBSCRIBERS_PRIZE; when there is none, or no pending prizes
			// at all, only the info tooltip is shown for 20 seconds.
			PlayerController.PendingPrize pendingPrize = Singleton<PlayerController>.I.pendingPrizes.Find((PlayerController.PendingPrize x) => x.type == "SUBSCRIBERS_PRIZE");
			if (pendingPrize != null)
			{
				Singleton<ServerController>.I.EarnSubscriptionPrize(pendingPrize.id, delegate
				{
					// The pack shown is looked up by stickersPackId; the popup's callback removes
					// every SUBSCRIBERS_PRIZE entry and fetches the next prize state.
					PopupStickersPackRewardController.CreateWithReward(Singleton<ProductController>.I.productsStickersPacks.Find(x => x.id == pendingPrize.stickersPackId), 1, GameObjectTranslator.i18n("Popup.StickersPackReward.Title"), delegate
					{
						Singleton<PlayerController>.I.pendingPrizes.RemoveAll((PlayerController.PendingPrize x) => x.type == "SUBSCRIBERS_PRIZE");
						LoadSubscriptionPrize();
					});
				}, delegate
				{
					// On failure the player only gets an internet-required notice, and the pending
					// prize stays in the list for a later try.
					Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClickFail);
					ModalPanel modalPanel = ModalPanel.CreateI();
					ModalPanelDetails choiceDetails = new ModalPanelDetails
					{
						title = GameObjectTranslator.i18n("Popup.InternetRequired.Title"),
						question = GameObjectTranslator.i18n("Popup.InternetRequired.Text"),
						hideCloseButton = true,
						autoSFX = true,
						button1Details = new EventButtonDetails
						{
							buttonTitle = GameObjectTranslator.i18n("Word.Ok")
						}
					};
					modalPanel.NewChoice(choiceDetails);
				});
			}
			else
			{
				InfoTooltipLayerController.CreateI(stickersPackFreeContainer.FindObject("TooltipRef"), GameObjectTranslator.i18n("Tooltip.SubscriptionPrizeInfo")).Show(20f);
			}
		}
		else
		{
			InfoTooltipLayerController.CreateI(stickersPackFreeContainer.FindObject("TooltipRef"), GameObjectTranslator.i18n("Tooltip.SubscriptionPrizeInfo")).Show(20f);
		}
	}

	/// <summary>
	/// Each case shows the content for the current step; the callback passed to CreateSpeechBubble
	/// sets the next step and, where the sequence goes on, calls this method again, mostly after a
	/// 0.3 s delay. Steps with no case, such as STEP_004 and STEP_008, do nothing here.
	/// </summary>
	public void TutorialNextStep()
	{
		switch (TUT.Current())
		{
		case GameController.TUTORIAL_STEP.STEP_001_FIRST_WORDS_A:
			// Tutorial.001 is formatted with the player's Nick.
			SpeechBubbleController.CreateSpeechBubble(string.Format(GameObjectTranslator.i18n("Tutorial.001"), Singleton<PlayerController>.I.Nick), new Vector2(-140f, -50f), delegate
			{
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_001_FIRST_WORDS_B;
				DOVirtual.DelayedCall(0.3f, delegate
				{
					TutorialNextStep();
				});
			}, true);
			break;
		case GameController.TUTORIAL_STEP.STEP_001_FIRST_WORDS_B:
			SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.002"), new Vector2(-140f, -50f), delegate
			{
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_001_FIRST_WORDS_C;
				DOVirtual.DelayedCall(0.3f, delegate
				{
					TutorialNextStep();
				});
			}, true);
			break;
		case GameController.TUTORIAL_STEP.STEP_001_FIRST_WORDS_C:
			SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.003"), new Vector2(-140f, -50f), delegate
			{
				// C advances without a delay, so the hunger indicator starts straight after the
				// bubble's callback.
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_002_FORCE_GO_TO_KITCHEN;
				TutorialNextStep();
			}, true);
			break;
		// No callback here: the step waits until GotoKitchen sees it, destroys the indicator and
		// moves to STEP_003_MIMITOS_SAYS_A. A loop count of -1 keeps the yoyo running until the
		// object is destroyed or tweens are killed.
		case GameController.TUTORIAL_STEP.STEP_002_FORCE_GO_TO_KITCHEN:
			hungerIndicador.gameObject.SetActive(true);
			hungerIndicador.GetComponent<RectTransform>().DOBlendableMoveBy(new Vector3(0f, 30f, 0f), 1f).SetEase(Ease.InSine)
				.SetLoops(-1, LoopType.Yoyo);
			break;
		case GameController.TUTORIAL_STEP.STEP_003_MIMITOS_SAYS_A:
			SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.004"), new Vector2(-140f, -50f), delegate
			{
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_003_MIMITOS_SAYS_B;
				DOVirtual.DelayedCall(0.3f, delegate
				{
					TutorialNextStep();
				});
			}, true);
			break;
		case GameController.TUTORIAL_STEP.STEP_003_MIMITOS_SAYS_B:
			SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.005"), new Vector2(-140f, -50f), delegate
			{
				// Instead of calling this method again, B sets STEP_004_FORCE_GO_TO_SHOP and
				// reloads the current room with that step set.
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_004_FORCE_GO_TO_SHOP;
				LoadCurrenRoom();
			}, true);
			break;
		case GameController.TUTORIAL_STEP.STEP_007_MIMITOS_SAYS:
			SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.008"), new Vector2(-140f, -50f), delegate
			{
				// The chain stops at STEP_008_EAT without another call.
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_008_EAT;
			}, true);
			break;
		case GameController.TUTORIAL_STEP.STEP_009_MIMITOS_SAYS_A:
			// Three bubbles run in turn through nested callbacks. Then PressShopButton opens the
			// shop, the shop button and the clothes, food and potions buttons become
			// non-interactable, and the repair indicator starts bobbing.
			DOVirtual.DelayedCall(0.5f, delegate
			{
				{
					SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.009"), new Vector2(-140f, -50f), delegate
					{
						DOVirtual.DelayedCall(0.3f, delegate
						{
							SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.010"), new Vector2(-140f, -50f), delegate
							{
								DOVirtual.DelayedCall(0.3f, delegate
								{
									SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.011"), new Vector2(-140f, -50f), delegate
									{
										ButtonShopController shopController = UnityEngine.Object.FindObjectOfType<ButtonShopController>();
										shopController.PressShopButton();
										shopController.GetComponent<Button>().interactable = false;
										// Alpha is set to 1 so the disabled shop button is not
										// drawn dimmed.
										shopController.GetComponent<CanvasGroup>().alpha = 1f;
										repairIndicador.gameObject.SetActive(true);
										repairIndicador.GetComponent<RectTransform>().DOBlendableMoveBy(new Vector3(0f, 30f, 0f), 1f).SetEase(Ease.InSine)
											.SetLoops(-1, LoopType.Yoyo);
										shopController.buttonClothes.GetComponent<Button>().interactable = false;
										shopController.buttonFood.GetComponent<Button>().interactable = false;
										shopController.buttonPotions.GetComponent<Button>().interactable = false;
									}, true);
								});
							}, true);
						});
					}, true);
				}
			});
			break;
		case GameController.TUTORIAL_STEP.STEP_099_FINISHED:
			// After the last bubble the step becomes NONE and is saved before the scene changes.
			// DOTween.KillAll stops every tween, including the endless indicator loops, and must
			// come before DOFade or the fade would be killed too; the analytics event and the
			// LoadingScene load wait for the 2 s fade to end.
			DOVirtual.DelayedCall(0.5f, delegate
			{
				SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("TUTORIAL.012"), new Vector2(-140f, -50f), delegate
				{
					DOVirtual.DelayedCall(0.3f, delegate
					{
						SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("TUTORIAL.013"), new Vector2(-140f, -50f), delegate
						{
							GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.NONE;
							GC.I().Save();
							SoundManager.StopAllMusic(2f);
							DOTween.KillAll();
							blackBg.gameObject.SetActive(true);
							blackBg.DOFade(1f, 2f).OnComplete(delegate
							{
								AnalyticsEvent.Custom("TutorialFinished");
								Singleton<SceneLoader>.I.Load("LoadingScene");
							});
						}, true);
					});
				}, true);
			});
			break;
		}
	}

	private void GetPromotions()
	{
	}

	/// <summary>
	/// True when a banner URL exists in either language and the banner was never advertised (empty
	/// string) or was last advertised on another day of month. Only Day is compared, not month or
	/// year. ParseExact needs exactly the MM/dd/yyyy HH:mm:ss pattern and throws FormatException
	/// otherwise.
	/// </summary>
	private bool CheckIfPopupNewsShouldBeLoaded()
	{
		if (GC.I().imageBannerNewsURLes != null || GC.I().imageBannerNewsURLen != null)
		{
			if (GC.I().dateTimeBannerAdvertised != string.Empty)
			{
				Debug.Log("GC.I().dateTimeBannerAdvertised is not null!");
				DateTime dateTime = DateTime.ParseExact(GC.I().dateTimeBannerAdvertised.ToString(), "MM/dd/yyyy HH:mm:ss", null);
				Debug.Log(dateTime.ToString());
				if (dateTime.Day != DateTime.Now.Day)
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	private void EnableBannerUpdate()
	{
		popupNewsUpdate.SetActive(true);
	}

	/// <summary>
	/// Fetches only when no entries are cached, so the list is loaded once unless it is cleared; a
	/// failure leaves entries as they were, which PressBlogButton checks when offline.
	/// </summary>
	private void LoadBlogEntries()
	{
		if (Singleton<BlogController>.I.entries == null || Singleton<BlogController>.I.entries.Count == 0)
		{
			Singleton<ServerController>.I.GetBlogLastEntries(delegate(string resultData)
			{
				JSONNode entriesNode = JSONNode.Parse(resultData);
				// A new list replaces the old one, so entries hold just this response, in server
				// order.
				Singleton<BlogController>.I.entries = new List<BlogEntry>();
				foreach (JSONNode item in entriesNode.AsArray)
				{
					BlogEntry blogEntry = new BlogEntry();
					blogEntry.id = item["id"];
					blogEntry.imageURL = item["imageURL"];
					blogEntry.likes = item["likes"];
					blogEntry.publishDate = item["publishDate"];
					blogEntry.textES = item["textES"];
					blogEntry.textEN = item["textEN"];
					blogEntry.titleES = item["titleES"];
					blogEntry.titleEN = item["titleEN"];
					blogEntry.liked = item["likedPlayer"];
					Singleton<BlogController>.I.entries.Add(blogEntry);
				}
			}, delegate
			{
				Debug.LogWarning("Error loading blog entries");
			});
		}
	}

	private void LoadMinigamesDailyRankingsResults()
	{
		// A null parse result hides the ranking button; otherwise the cached results are cleared
		// and rebuilt, and the button is shown only when at least one result came back.
		Singleton<ServerController>.I.GetMinigamesDailyRankingsResults(delegate(string resultData)
		{
			JSONNode resultsNode = JSONNode.Parse(resultData);
			if (resultsNode == null)
			{
				dailyRankingResultButton.SetActive(false);
				return;
			}
			Singleton<MinigameDataController>.I.dailyRankingResults.Clear();
			foreach (JSONNode item in resultsNode.AsArray)
			{
				MinigameDataController.DailyRankingResult dailyRankingResult = new MinigameDataController.DailyRankingResult();
				dailyRankingResult.dailyRecordScore = item["dailyRecordScore"];
				dailyRankingResult.position = item["position"];
				dailyRankingResult.trophies = item["trophies"];
				dailyRankingResult.idMinigame = item["idMinigame"];
				dailyRankingResult.notified = item["notified"];
				Singleton<MinigameDataController>.I.dailyRankingResults.Add(dailyRankingResult);
			}
			dailyRankingResultButton.SetActive(Singleton<MinigameDataController>.I.dailyRankingResults != null && Singleton<MinigameDataController>.I.dailyRankingResults.Count != 0);
		});
	}

	/// <summary>
	/// The global trophies are counted by the server from the daily rankings. A prize tier reached
	/// and not yet claimed becomes a pending prize, and the first one opens its popup to claim it.
	/// </summary>
	private void LoadGlobalTrophiesPrize()
	{
		Singleton<ServerController>.I.GetTrophies(delegate(string trophiesData)
		{
			Singleton<PlayerController>.I.status.globalTrophies = JSONNode.Parse(trophiesData)["globalTrophies"].AsInt;
			// Nested so globalTrophies is stored before the prize list is read.
			Singleton<ServerController>.I.GetGlobalTrophiesPrize(delegate(string resultData)
			{
				foreach (JSONNode prizeNode in JSONNode.Parse(resultData).AsArray)
				{
					AddPendingPrize(prizeNode, "diamondsPrize");
				}
				// A GLOBAL_TROPHIES_PRIZE still pending from an earlier load also matches, so a
				// popup can open with no new prize in this response.
				PlayerController.PendingPrize prize = Singleton<PlayerController>.I.pendingPrizes.Find((PlayerController.PendingPrize x) => x.type == "GLOBAL_TROPHIES_PRIZE");
				if (prize != null)
				{
					PopupGlobalTrophiesRewardController.Create(prize);
				}
			});
		});
	}

	/// <summary>
	/// Keeps a prize the server sent as pending, unless a pending prize with its id is there already;
	/// diamondsKey is the server's name for its diamonds.
	/// </summary>
	private void AddPendingPrize(JSONNode prizeNode, string diamondsKey)
	{
		// A prize whose id is already pending is skipped, so repeated loads across scene visits
		// add no duplicates.
		if (!Singleton<PlayerController>.I.pendingPrizes.Exists((PlayerController.PendingPrize x) => x.id == prizeNode["id"].AsInt))
		{
			PlayerController.PendingPrize pendingPrize = new PlayerController.PendingPrize();
			pendingPrize.id = prizeNode["id"];
			pendingPrize.diamondsPrize = prizeNode[diamondsKey];
			pendingPrize.stickersPackId = prizeNode["stickersPackId"];
			pendingPrize.stickersPackAmount = prizeNode["stickersPackAmount"];
			pendingPrize.type = prizeNode["type"];
			Singleton<PlayerController>.I.pendingPrizes.Add(pendingPrize);
		}
	}

	/// <summary>
	/// Awake runs before Start: a player id of 0 sends the game back to LoadingScene. Otherwise
	/// background music starts only when the main music track is not already playing, so scene
	/// reloads do not restart it.
	/// </summary>
	private void Awake()
	{
		if (Singleton<PlayerController>.I.id == 0)
		{
			Singleton<SceneLoader>.I.Load("LoadingScene");
		}
		else if (SoundManager.GetMusicAudio(Singleton<SoundManager>.I.mainMusicId) == null)
		{
			SoundManager.PlayMusic(Singleton<AudioController>.I.generalMusicBackground, loop: true, fadeIn: true);
		}
	}

	private void Update()
	{
		// The exit dialog opens on the frame Escape is released, except on iPhone, when
		// TUT.IsActive() is false and no GenericPanelController or ModalPanel is in the scene; the
		// ModalPanel check keeps repeated presses from stacking dialogs.
		if (!TUT.IsActive() && Application.platform != RuntimePlatform.IPhonePlayer && UnityEngine.Object.FindObjectOfType<GenericPanelController>() == null && Input.GetKeyUp(KeyCode.Escape) && UnityEngine.Object.FindObjectOfType<ModalPanel>() == null)
		{
			ModalPanel modalPanel = ModalPanel.CreateI();
			ModalPanelDetails choiceDetails = new ModalPanelDetails
			{
				title = GameObjectTranslator.i18n("Word.Exit"),
				question = GameObjectTranslator.i18n("Popup.ExitGame.Text"),
				button1Details = new EventButtonDetails
				{
					buttonTitle = GameObjectTranslator.i18n("Word.Yes"),
					buttonColor = BUTTON_COLOR.GREEN,
					action = delegate
					{
						// Yes saves before Application.Quit; the No button has no action set.
						GC.I().Save();
						Application.Quit();
					}
				},
				button2Details = new EventButtonDetails
				{
					buttonTitle = GameObjectTranslator.i18n("Word.No"),
					buttonColor = BUTTON_COLOR.RED
				}
			};
			modalPanel.NewChoice(choiceDetails);
		}
	}

	/// <summary>
	/// A PLANTED garden shows the badge once the planting time plus the product's timeCollect hours
	/// has passed. A FULL one always shows it. If no garden is equipped, the badge keeps its current
	/// state.
	/// </summary>
	private void HandleBadgeExterior()
	{
		BoughtGardenObject boughtGardenObject = Singleton<PlayerController>.I.boughtGardens.Find(x => x.equipped == true);
		if (boughtGardenObject != null)
		{
			if (boughtGardenObject.state == (int)GardenController.GARDEN_STATE.PLANTED)
			{
				// E.g. planted at 10:00 with timeCollect 3 gives 13:00, and from then on
				// DateTime.Now is later, so the badge shows.
				DateTime dateTime = boughtGardenObject.initialPlantDate.AddHours(boughtGardenObject.GetProductObject().timeCollect);
				if (DateTime.Now > dateTime)
				{
					badgeExterior.SetActive(true);
				}
				else
				{
					badgeExterior.SetActive(false);
				}
			}
			else if (boughtGardenObject.state == (int)GardenController.GARDEN_STATE.FULL)
			{
				badgeExterior.SetActive(true);
			}
			else
			{
				badgeExterior.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Every room is hidden first, then only the room in status.currentRoom is shown. On first use
	/// it is created from its prefab under the Rooms object, where SetParent with false keeps the
	/// prefab's local layout rather than its world position. An unmatched room value leaves every
	/// room hidden.
	/// </summary>
	public void LoadCurrenRoom()
	{
		if (dinningroom != null)
		{
			dinningroom.gameObject.SetActive(false);
		}
		if (bathroom != null)
		{
			bathroom.gameObject.SetActive(false);
		}
		if (kitchen != null)
		{
			kitchen.gameObject.SetActive(false);
		}
		if (bedroom != null)
		{
			bedroom.gameObject.SetActive(false);
		}
		switch (Singleton<PlayerController>.I.status.currentRoom)
		{
		case ROOM.DINNINGROOM:
			// Each room places and scales CharacterContainer at its own fixed spot and points the
			// shop badge at that room's news.
			CharacterContainer.transform.localPosition = new Vector2(61f, -44f);
			CharacterContainer.transform.localScale = new Vector2(0.9f, 0.9f);
			if (dinningroom == null)
			{
				dinningroom = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rooms/DinningroomContainer")) as GameObject).GetComponent<DinningroomController>();
				dinningroom.name = "DinningroomContainer";
				dinningroom.transform.SetParent(GameObject.Find("Rooms").GetComponent<Transform>(), false);
			}
			dinningroom.gameObject.SetActive(true);
			dinningroom.LoadRoomWithDecoration();
			buttonShopController.badge.valueType = NotificationBadgeController.VALUE_TYPE.NEWS_FOR_DINNINGROOM;
			break;
		case ROOM.BATHROOM:
			CharacterContainer.transform.localPosition = new Vector2(18f, -14f);
			CharacterContainer.transform.localScale = new Vector2(1f, 1f);
			if (bathroom == null)
			{
				bathroom = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rooms/BathroomContainer")) as GameObject).GetComponent<BathroomController>();
				bathroom.name = "BathroomContainer";
				bathroom.transform.SetParent(GameObject.Find("Rooms").GetComponent<Transform>(), false);
			}
			bathroom.gameObject.SetActive(true);
			bathroom.LoadRoomWithDecoration();
			buttonShopController.badge.valueType = NotificationBadgeController.VALUE_TYPE.NEWS_FOR_BATHROOM;
			break;
		case ROOM.KITCHEN:
			CharacterContainer.transform.localPosition = new Vector2(45f, -9f);
			CharacterContainer.transform.localScale = new Vector2(1f, 1f);
			if (kitchen == null)
			{
				kitchen = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rooms/KitchenContainer")) as GameObject).GetComponent<KitchenController>();
				kitchen.name = "KitchenContainer";
				kitchen.transform.SetParent(GameObject.Find("Rooms").GetComponent<Transform>(), false);
			}
			kitchen.gameObject.SetActive(true);
			kitchen.LoadRoomWithDecoration();
			buttonShopController.badge.valueType = NotificationBadgeController.VALUE_TYPE.NEWS_FOR_KITCHEN;
			break;
		case ROOM.BEDROOM:
			CharacterContainer.transform.localPosition = new Vector2(-135f, 50f);
			CharacterContainer.transform.localScale = new Vector2(1f, 1f);
			if (bedroom == null)
			{
				bedroom = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Rooms/BedroomContainer")) as GameObject).GetComponent<BedroomController>();
				bedroom.name = "BedroomContainer";
				bedroom.transform.SetParent(GameObject.Find("Rooms").GetComponent<Transform>(), false);
			}
			bedroom.gameObject.SetActive(true);
			bedroom.LoadRoomWithDecoration();
			buttonShopController.badge.valueType = NotificationBadgeController.VALUE_TYPE.NEWS_FOR_BEDROOM;
			break;
		}
		// Sleeping is kept only in the bedroom; clearing it before SetAnimationForCurrentState
		// makes the chosen animation match the awake state.
		if (Singleton<PlayerController>.I.status.isSleeping && Singleton<PlayerController>.I.status.currentRoom != ROOM.BEDROOM)
		{
			Singleton<PlayerController>.I.status.isSleeping = false;
		}
		dirtController.Load();
		Singleton<PlayerController>.I.characterAnimationController.SetAnimationForCurrentState();
	}

	/// <summary>
	/// Returns null when the current room's controller was never created, or for a room value with
	/// no case.
	/// </summary>
	public RoomController GetCurrentRoom()
	{
		switch (Singleton<PlayerController>.I.status.currentRoom)
		{
		case ROOM.DINNINGROOM:
			return dinningroom;
		case ROOM.BATHROOM:
			return bathroom;
		case ROOM.KITCHEN:
			return kitchen;
		case ROOM.BEDROOM:
			return bedroom;
		default:
			return null;
		}
	}

	/// <summary>
	/// CleanRoom must run before currentRoom changes, since GetCurrentRoom reads that field;
	/// LoadCurrenRoom then shows the new room.
	/// </summary>
	public void LoadRoom(ROOM room)
	{
		if (GetCurrentRoom() != null)
		{
			GetCurrentRoom().CleanRoom();
		}
		Singleton<PlayerController>.I.status.currentRoom = room;
		LoadCurrenRoom();
	}

	public void SetRoomInEditMode()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
		// CompleteAll jumps running tweens to their end before the UI is hidden.
		DOTween.CompleteAll();
		SoundManager.StopAllSounds(0.1f);
		// FindGameObjectsWithTag returns only active objects, so elements already hidden are not
		// stored and stay hidden after QuitEditMode.
		taggedObjectInEditMode = GameObject.FindGameObjectsWithTag("MainMenuHiddeableElements");
		foreach (GameObject hiddenObject in taggedObjectInEditMode)
		{
			hiddenObject.SetActive(false);
		}
		UIContainerEditMode.SetActive(true);
		UIContainerEditMode.FindObject("DecorationShopSelector").SetActive(false);
		foreach (GameObject decorationObject in GetCurrentRoom().decorationObjects)
		{
			decorationObject.GetComponent<DecorationObjectController>().ShowToggleSelector();
		}
	}

	public void ShowDecorationShop(DecorationObject decorationObject)
	{
	}

	/// <summary>
	/// Must follow SetRoomInEditMode, whose stored array it walks; it re-shows those objects, hides
	/// the selectors and reloads the room's decoration.
	/// </summary>
	public void QuitEditMode()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonBackClick);
		foreach (GameObject hiddenObject in taggedObjectInEditMode)
		{
			hiddenObject.SetActive(true);
		}
		UIContainerEditMode.SetActive(false);
		foreach (GameObject decorationObject in GetCurrentRoom().decorationObjects)
		{
			decorationObject.GetComponent<DecorationObjectController>().HideToggleSelector();
		}
		GetCurrentRoom().LoadRoomWithDecoration();
	}

	/// <summary>
	/// firstActionRegistered is set after logging, so isFirstAction is true only for the first action.
	/// </summary>
	public void GotoKitchen()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"GoKitchen"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		// Nothing happens when already in the kitchen, so the tutorial check below runs only on an
		// actual move.
		if (Singleton<PlayerController>.I.status.currentRoom != ROOM.KITCHEN)
		{
			Debug.Log("No estamos en la cocina!!");
			DOTween.CompleteAll();
			SoundManager.StopAllSounds(0.1f);
			// At STEP_002 the bobbing hunger indicator is destroyed and STEP_003_MIMITOS_SAYS_A's
			// bubble starts before LoadRoom switches to the kitchen.
			if (TUT.IsActive() && TUT.Current() == GameController.TUTORIAL_STEP.STEP_002_FORCE_GO_TO_KITCHEN)
			{
				hungerIndicador.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(hungerIndicador.gameObject);
				GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_003_MIMITOS_SAYS_A;
				TutorialNextStep();
			}
			LoadRoom(ROOM.KITCHEN);
		}
	}

	public void GotoDinningRoom()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"GoDiningroom"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		if (Singleton<PlayerController>.I.status.currentRoom != ROOM.DINNINGROOM)
		{
			// CompleteAll finishes running tweens and StopAllSounds fades sounds over 0.1 s, so
			// nothing from the old room carries over.
			DOTween.CompleteAll();
			SoundManager.StopAllSounds(0.1f);
			LoadRoom(ROOM.DINNINGROOM);
		}
	}

	public void GotoBedroom()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"GoBedroom"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		if (Singleton<PlayerController>.I.status.currentRoom != ROOM.BEDROOM)
		{
			DOTween.CompleteAll();
			SoundManager.StopAllSounds(0.1f);
			LoadRoom(ROOM.BEDROOM);
		}
	}

	public void GotoBathroom()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"GoBath"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		if (Singleton<PlayerController>.I.status.currentRoom != ROOM.BATHROOM)
		{
			DOTween.CompleteAll();
			SoundManager.StopAllSounds(0.1f);
			LoadRoom(ROOM.BATHROOM);
		}
	}

	public void PressMinigamesButton()
	{
		// Same analytics pattern as the room buttons, then the scene is left with loadAd set to
		// true.
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"Minigames"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		Singleton<SceneLoader>.I.Load("MinigamesScene", null, loadAd: true);
	}

	public void PressDailyMisionButton()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"DailyMission"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		Singleton<SceneLoader>.I.Load("DailyMissionScene", null, loadAd: true);
	}

	public void PressFoodShopButton()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"FoodShop"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		Singleton<SceneLoader>.I.Load("FoodShopScene", null, loadAd: true);
	}

	public void PressInitialPackButton()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
		PopupInitialPackController.Create();
	}

	public void PressBlogButton()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"Blog"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		// The offline notice appears only when entries is null; an empty list from an earlier
		// response, or any connection, opens BlogScene without an ad or load bar, passing the news
		// click sound.
		if (Application.internetReachability == NetworkReachability.NotReachable && Singleton<BlogController>.I.entries == null)
		{
			ModalPanel modalPanel = ModalPanel.CreateI();
			ModalPanelDetails choiceDetails = new ModalPanelDetails
			{
				title = GameObjectTranslator.i18n("Popup.BlogNotConnection.Title"),
				question = GameObjectTranslator.i18n("Popup.BlogNotConnection.Text"),
				hideCloseButton = true,
				button1Details = new EventButtonDetails
				{
					buttonTitle = GameObjectTranslator.i18n("Word.Ok")
				}
			};
			modalPanel.NewChoice(choiceDetails);
		}
		else
		{
			Singleton<SceneLoader>.I.Load("BlogScene", null, loadAd: false, loadBarEnabled: false, Singleton<AudioController>.I.sfxUIButtonNewsClick);
		}
	}

	public void PressDailyRankingResultButton()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
		PopupDailyRankingResultsController.Create();
	}

	public void PressPlayerAccountButton()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"Account"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		Singleton<SceneLoader>.I.Load("PlayerAccountScene", null, loadAd: true);
	}

	public void PressAlbumSceneButton()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"Album"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		Singleton<SceneLoader>.I.Load("AlbumScene", null, loadAd: true);
	}

	public void PressExteriorButton()
	{
		AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
		{
			{
				"actionName",
				"GoExterior"
			},
			{
				"isFirstAction",
				!firstActionRegistered
			}
		});
		firstActionRegistered = true;
		Singleton<SceneLoader>.I.Load("ExteriorScene", null, loadAd: true);
	}
}
