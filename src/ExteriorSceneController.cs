/*
 * Drives the exterior scene. On load it paints the house, fence and grass sprites, using the
 * defaults unless a non-default decoration is equipped. It also resolves the equipped farm and the
 * farm that follows it, and passes garden work to the GardenController on the same object. On a
 * first visit, Start grants the default exterior products and runs a character tutorial: each step
 * moves on from a speech-bubble callback or a short delayed call, and the last step reloads the
 * scene. PressShopButton and PressCloseButton switch shop mode on and off. Shop slots call back
 * into UnselectAllButtonsExceptThis and RestoreExterior to preview items. Farm upgrades go through
 * BuyFarmProduct, which either refreshes at once or waits for a purchase-confirm event.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ExteriorSceneController : GenericSceneController
{
	/// <summary>
	/// Shop slots that are reset together when another slot is chosen or the shop closes; slots are
	/// matched by their type string.
	/// </summary>
	public List<ExteriorShopSlotController> slotControllers;
	public GameObject shopSelector;

	public GameObject shopButton;
	public GameObject allButtons;
	public GameObject closebutton;
	public GameObject backHouseButton;
	public GameObject cashBar;

	public Vector3 positionFountainTooltip;
	public Image farmImage;
	public Image houseImage;
	public Image fenceImage;
	public Image grassImage;

	/// <summary>
	/// Taken from this same GameObject in Awake; Start uses it for garden data and state.
	/// </summary>
	private GardenController _gardenController;
	/// <summary>
	/// Product entry of the equipped farm, set by AssignFarmData and read by the upgrade popup.
	/// </summary>
	private FarmObject currentFarm;
	public BoughtFarmObject currentBoughtFarm;
	/// <summary>
	/// Farm product whose id is one above the current farm's, or null when there is none; this is
	/// the upgrade target.
	/// </summary>
	private FarmObject nextFarm;
	public GameObject CharacterContainer;
	/// <summary>
	/// The GameObject of the first SkeletonAnimation under CharacterContainer; the tutorial sets
	/// its animation names and reads its CharacterAnimationController.
	/// </summary>
	private GameObject CharacterController;
	public Image fadeCharacterImage;
	public GameObject tutorialHand;
	public Transform tutorialPoints;
	public Button houseButton;
	public Button gardenButton;
	public Button farmButton;

	protected override void Awake()
	{
		_gardenController = GetComponent<GardenController>();
		CharacterController = CharacterContainer.GetComponentInChildren<SkeletonAnimation>().gameObject;
		base.Awake();
		// Sprites are painted here in Awake; Start does not repaint them, it only sets the farm
		// sprite through AssignFarmData.
		RestoreExterior();
		cashBar.SetActive(false);
	}

	void Start()
	{
		tutorialHand.SetActive(false);
		// First visit: the default products are granted before AssignFarmData runs, because
		// AssignFarmData reads the bought farms list that this seeding clears and refills.
		if (GC.I().firstTimeExterior == true)
		{
			BuyDefaultExteriorProducts();
			CharacterContainer.gameObject.SetActive(true);
			// The step is reset before the first call, so the tutorial chain always begins at
			// STEP_000.
			GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_000_INITIAL;

			TutorialExteriorNextStep();
		}
		else
		{
			CharacterContainer.gameObject.SetActive(false);
		}
		AssignFarmData();
		_gardenController.AssignGardenData();
		_gardenController.CheckState();

		// The scene opens outside shop mode, with only the shop button showing.
		shopButton.SetActive(true);
		allButtons.SetActive(false);
		closebutton.SetActive(false);
		shopSelector.SetActive(false);
	}

	public void BuyDefaultExteriorProducts()
	{
		// isSaving stays true across the whole batch of purchases and is cleared only at the end.
		GameController.isSaving = true;
		// Garden, farm and fountain ownership are wiped, but bought decorations are not, so
		// decorations bought earlier remain.
		Singleton<PlayerController>.I.boughtGardens.Clear();
		Singleton<PlayerController>.I.boughtFarms.Clear();
		Singleton<PlayerController>.I.earnedFountains.Clear();

		List<DecorationObject> defaultDecorations = Singleton<ProductController>.I.productsDecoration.FindAll(x => x.byDefault == true);
		foreach (DecorationObject item in defaultDecorations)
		{
			// Only default decorations located in the exterior are bought; the last BuyDecoration
			// argument is true when the player already owns that decoration id.
			if (item.locationRoom == "EXTERIOR")
			{
				if (Singleton<PlayerController>.I.boughtDecoration.Find(x => x.id == item.id) != null)
				{
					Singleton<CashTransactionsController>.I.BuyDecoration(item, true, false, true);
				}
				else
				{
					Singleton<CashTransactionsController>.I.BuyDecoration(item, true, false, false);
				}
			}
		}

		// Find returns only the first byDefault farm and the first byDefault garden, so one of
		// each is granted, while every default fountain is equipped.
		Singleton<CashTransactionsController>.I.BuyFarm(Singleton<ProductController>.I.productsFarm.Find(x => x.byDefault == true), true, false);
		Singleton<CashTransactionsController>.I.BuyGarden(Singleton<ProductController>.I.productsGardens.Find(x => x.byDefault == true), true, false);

		List<FountainObject> defaultFountains = Singleton<ProductController>.I.productsFountains.FindAll(x => x.byDefault == true);
		foreach (FountainObject item in defaultFountains)
		{
			Singleton<CashTransactionsController>.I.EquipFountain(item, true, false);
		}
		GameController.isSaving = false;
	}

	public void AssignFarmData()
	{
		// The equipped farm is the first bought farm with equipped set; its id is then resolved to
		// the product entry.
		currentBoughtFarm = Singleton<PlayerController>.I.boughtFarms.Find(x => x.equipped == true);
		currentFarm = Singleton<ProductController>.I.productsFarm.Find(x => x.id == currentBoughtFarm.id);

		// The upgrade target is the product whose id is exactly one higher. For example, current
		// id 3 looks up id 4, and if no product has that id, nextFarm stays null.
		if (Singleton<ProductController>.I.productsFarm.Find(x => x.id == currentFarm.id + 1) != null)
		{
			nextFarm = Singleton<ProductController>.I.productsFarm.Find(x => x.id == currentFarm.id + 1);
		}
		else
		{
			nextFarm = null;
		}

		farmImage.sprite = Resources.Load<Sprite>("Sprites/Farm/Farms/" + currentFarm.imageName);
	}

	public void PressFarmButton(GameObject target)
	{
		// Leaves shop mode and restores the exterior before the tooltip opens.
		PressCloseButton();
		ModalTooltip modalTooltip = ModalTooltip.CreateI(target);
		modalTooltip.Show(20, true);
		ModalTooltipDetails modalInformation = new ModalTooltipDetails
		{
			button1Details = new EventButtonDetails { buttonTitle = GameObjectTranslator.i18n("Word.Enter"), buttonColor = BUTTON_COLOR.GOLD, action = PressEnterFarmButton },
			button2Details = new EventButtonDetails
			{
				buttonTitle = Singleton<PlayerController>.I.boughtFarms[Singleton<PlayerController>.I.boughtFarms.Count - 1].id == Singleton<ProductController>.I.productsFarm[Singleton<ProductController>.I.productsFarm.Count - 1].id ?
				"MAX" : GameObjectTranslator.i18n("Word.Upgrade"),
				buttonColor = BUTTON_COLOR.GOLD,
				action = PressUpgradeFarmButton
			}
		};

		// Max level is detected by comparing the id of the last bought farm with the id of the
		// last farm product. At max, the second button reads MAX and is disabled.
		if (Singleton<PlayerController>.I.boughtFarms[Singleton<PlayerController>.I.boughtFarms.Count - 1].id == Singleton<ProductController>.I.productsFarm[Singleton<ProductController>.I.productsFarm.Count - 1].id)
		{
			modalTooltip.button2.enabled = false;
		}

		modalTooltip.NewChoice(modalInformation);
	}

	public void PressGardenButton(GameObject target)
	{
		PressCloseButton();
		// An empty garden offers plant and upgrade, and a full garden is collected at once. Any
		// other state does nothing beyond closing the shop.
		if (_gardenController.currentGarden.state == (int)GardenController.GARDEN_STATE.EMPTY)
		{
			ModalTooltip modalTooltip = ModalTooltip.CreateI(target);
			modalTooltip.Show(20, true);
			ModalTooltipDetails modalInformation = new ModalTooltipDetails
			{
				button1Details = new EventButtonDetails { buttonTitle = GameObjectTranslator.i18n("Word.Plant"), buttonColor = BUTTON_COLOR.GOLD, action = _gardenController.ButtonPlantPressed },
				button2Details = new EventButtonDetails
				{
					buttonTitle = _gardenController.currentGarden.id == Singleton<ProductController>.I.productsGardens[Singleton<ProductController>.I.productsGardens.Count - 1].id ?
					"MAX" : GameObjectTranslator.i18n("Word.Upgrade"),
					buttonColor = BUTTON_COLOR.GOLD,
					action = _gardenController.ButtonUpgradePressed
				}
			};

			// Garden max compares the current garden id with the id of the last garden product.
			if (_gardenController.currentGarden.id == Singleton<ProductController>.I.productsGardens[Singleton<ProductController>.I.productsGardens.Count - 1].id)
			{
				modalTooltip.button2.enabled = false;
			}

			modalTooltip.NewChoice(modalInformation);
		}
		else if (_gardenController.currentGarden.state == (int)GardenController.GARDEN_STATE.FULL)
		{
			_gardenController.PressCollectGardenButton();
		}
	}

	public void PressHouseButton()
	{
		Singleton<SceneLoader>.I.Load("MainScene", null, true, false, null);
	}

	public void PressEnterFarmButton()
	{
		Singleton<SceneLoader>.I.Load("FarmScene", null, true, false, null);
	}

	public void PressUpgradeFarmButton()
	{
		// The popup gets the current and next ids, capacities, and spawn times with an "s" suffix.
		// The price shows coins when the next farm's coin price is above zero, and diamonds
		// otherwise, with the matching icon. Confirming calls BuyFarmProduct. This reads
		// nextFarm's fields, so it expects a next farm to exist.
		PopupInfoFarmController.Create(currentFarm, nextFarm, currentFarm.id.ToString(), nextFarm.id.ToString(),
			nextFarm.price.Coins > 0 ? nextFarm.price.Coins.ToString() : nextFarm.price.Diamonds.ToString(),
			currentFarm.capacity.ToString(), nextFarm.capacity.ToString(),
			currentFarm.timeSpawn.ToString() + "s", nextFarm.timeSpawn.ToString() + "s",
			nextFarm.price.Coins > 0 ? Resources.Load<Sprite>("Sprites/Cash/coinIcon") : Resources.Load<Sprite>("Sprites/Cash/diamondIcon"),
			BuyFarmProduct);
	}

	public void PressShopButton()
	{
		cashBar.SetActive(true);
		shopButton.SetActive(false);
		allButtons.SetActive(true);
		closebutton.SetActive(true);
		// The farm, garden and house buttons stay disabled until PressCloseButton enables them
		// again.
		farmButton.enabled = false;
		gardenButton.enabled = false;
		houseButton.enabled = false;
	}

	public void UnselectAllButtonsExceptThis(ExteriorShopSlotController theSlot)
	{
		foreach (ExteriorShopSlotController slot in slotControllers)
		{
			// Slots of another type lose their selected flag, and their looping icon pulse is
			// killed and scaled back to 1. A slot of the same type keeps its state, so tapping it
			// again advances the selector.
			if (slot.type != theSlot.type)
			{
				slot.lastState = false;
				slot.gameObject.FindObject("Icon").transform.DOKill();
				slot.gameObject.FindObject("Icon").transform.DOScale(new Vector2(1, 1), 0.2f);
			}
		}
		// Any preview left by other slots is replaced by the equipped decorations.
		RestoreExterior();
	}

	public void RestoreExterior()
	{
		// Defaults are painted first as the fallback. Each default Find must return an item,
		// because imageName is read from its result.
		fenceImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/fences/" + Singleton<ProductController>.I.productsDecoration.Find(x => x.type == "Fence" && x.byDefault == true).imageName);
		houseImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/houses/" + Singleton<ProductController>.I.productsDecoration.Find(x => x.type == "House" && x.byDefault == true).imageName);
		grassImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/grasses/" + Singleton<ProductController>.I.productsDecoration.Find(x => x.type == "Grass" && x.byDefault == true).imageName);

		// Equipped non-default decorations then override the default of their type; if several
		// match, Find takes the first.
		BoughtDecorationObject boughtHouse = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.equipped == true && x.GetProductObject().byDefault == false && x.GetProductObject().type == "House");
		BoughtDecorationObject boughtFence = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.equipped == true && x.GetProductObject().byDefault == false && x.GetProductObject().type == "Fence");
		BoughtDecorationObject boughtGrass = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.equipped == true && x.GetProductObject().byDefault == false && x.GetProductObject().type == "Grass");

		if (boughtFence != null)
		{
			Debug.Log(boughtFence.GetProductObject().imageName);
			fenceImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/fences/" + boughtFence.GetProductObject().imageName);
		}
		if (boughtHouse != null)
		{
			Debug.Log(boughtHouse.GetProductObject().imageName);
			houseImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/houses/" + boughtHouse.GetProductObject().imageName);
		}
		if (boughtGrass != null)
		{
			Debug.Log(boughtGrass.GetProductObject().imageName);
			grassImage.sprite = Resources.Load<Sprite>("Sprites/Exterior/grasses/" + boughtGrass.GetProductObject().imageName);
		}
	}

	public void PressCloseButton()
	{
		shopButton.SetActive(true);
		allButtons.SetActive(false);
		cashBar.SetActive(false);
		closebutton.SetActive(false);
		backHouseButton.gameObject.SetActive(true);
		gardenButton.enabled = true;
		houseButton.enabled = true;
		farmButton.enabled = true;
		// Every slot is reset, so the next tap on any slot opens the selector fresh instead of
		// advancing it.
		foreach (ExteriorShopSlotController slot in slotControllers)
		{
			slot.lastState = false;
		}
		RestoreExterior();
		// FindObjectOfType finds only active objects, so once the selector is hidden it is not
		// found again here.
		if(FindObjectOfType<ExteriorShopSelectorController>() != null)
		{
			FindObjectOfType<ExteriorShopSelectorController>().gameObject.SetActive(false);
		}
	}

	protected override void Update()
	{
		base.Update();
		// While the cash bar is shown, the slot buttons hide whenever a locked-product popup
		// exists and come back when it is gone. The back-to-house button is kept hidden each frame
		// until PressCloseButton shows it.
		if (cashBar.activeInHierarchy)
		{
			if (FindObjectOfType<PopupProductLockedController>() != null)
			{
				allButtons.SetActive(false);
			}
			else
			{
				allButtons.SetActive(true);
				backHouseButton.gameObject.SetActive(false);
			}
		}
	}

	public override void GoBack()
	{
	}

	public void BuyFarmProduct()
	{
		Debug.Log("BuyFarmProduct()");
		FarmObject product = nextFarm;
		PURCHASE_RESULT result = PURCHASE_RESULT.NULL;
		// The exact type check means a subclass of FarmObject is not bought and leaves the result
		// as NULL.
		if (product.GetType() == typeof(FarmObject))
		{
			result = Singleton<CashTransactionsController>.I.BuyFarm(product, true);
		}

		// On immediate success the farm data is refreshed now. Any other result plays a click and
		// subscribes ConfirmFarmBuy to the confirm-purchase event, so the refresh runs when that
		// event fires.
		if (result == PURCHASE_RESULT.SUCCESS)
		{
			Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
			ConfirmFarmBuy();
		}
		else
		{
			Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
			Singleton<EventController>.I.StartListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, ConfirmFarmBuy);
		}
	}

	private void ConfirmFarmBuy()
	{
		// Re-reads the equipped farm and its successor, then removes its own listener, so each
		// subscription runs once, and punches the farm image.
		AssignFarmData();
		Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, ConfirmFarmBuy);
		farmImage.gameObject.transform.DOPunchScale(new Vector3(1, 1, 1) * 0.3f, 0.5f, 5, 2);
	}

	void OnDisable()
	{
		// Removes the listener in case the object is disabled while a purchase confirmation is
		// still pending.
		Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, ConfirmFarmBuy);
	}

	/// <summary>
	/// Each call handles the current step and sets the next one. STEP_000 schedules the next call
	/// 0.3 s later directly; the talk steps schedule it from the speech bubble's callback, so the
	/// player's progress through the bubbles drives the sequence.
	/// </summary>
	public void TutorialExteriorNextStep()
	{
		CharacterAnimationController CHAR = CharacterController.GetComponent<CharacterAnimationController>();
		Vector2 bubbleOffset = new Vector2(245, -190);

		switch (TUT_EXTERIOR.Current())
		{
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_000_INITIAL:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "idle_normal_movetail";
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "idle_normal_movetail";
				GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_001_TALK_A;
				DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				break;
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_001_TALK_A:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "talk01";
				SpeechBubbleController.CreateInversedSpeechBubble(GameObjectTranslator.i18n("Tutorial.Exterior.001"), bubbleOffset, () =>
				{
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_002_TALK_B;
					DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				});
				break;
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_002_TALK_B:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "talk02";
				// From here, the hand points at a named child of tutorialPoints for each topic:
				// the shop, then the garden, then the farm for two steps.
				tutorialHand.SetActive(true);
				tutorialHand.GetComponent<SkeletonAnimation>().AnimationName = "touch_1";
				tutorialHand.transform.position = tutorialPoints.Find("ShopPoint").transform.position;
				SpeechBubbleController.CreateInversedSpeechBubble(GameObjectTranslator.i18n("Tutorial.Exterior.002"), bubbleOffset, () =>
				{
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_003_TALK_GARDEN;
					DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				});
				break;
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_003_TALK_GARDEN:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "talk05";
				tutorialHand.SetActive(true);
				tutorialHand.GetComponent<SkeletonAnimation>().AnimationName = "touch_1";
				tutorialHand.transform.position = tutorialPoints.Find("GardenPoint").transform.position;
				SpeechBubbleController.CreateInversedSpeechBubble(GameObjectTranslator.i18n("Tutorial.Exterior.003"), bubbleOffset, () =>
				{
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_004_TALK_FARM;
					DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				});
				break;
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_004_TALK_FARM:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "talk04";
				tutorialHand.SetActive(true);
				tutorialHand.GetComponent<SkeletonAnimation>().AnimationName = "touch_1";
				tutorialHand.transform.position = tutorialPoints.Find("FarmPoint").transform.position;
				SpeechBubbleController.CreateInversedSpeechBubble(GameObjectTranslator.i18n("Tutorial.Exterior.004"), bubbleOffset, () =>
				{
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_005_TALK_C;
					DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				});
				break;
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_005_TALK_C:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "talk02";
				tutorialHand.SetActive(true);
				tutorialHand.transform.position = tutorialPoints.Find("FarmPoint").transform.position;
				tutorialHand.GetComponent<SkeletonAnimation>().AnimationName = "touch_1";
				SpeechBubbleController.CreateInversedSpeechBubble(GameObjectTranslator.i18n("Tutorial.Exterior.005"), bubbleOffset, () =>
				{
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_006_TALK_D;
					DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				});
				break;
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_006_TALK_D:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "talk01";
				tutorialHand.SetActive(false);
				SpeechBubbleController.CreateInversedSpeechBubble(GameObjectTranslator.i18n("Tutorial.Exterior.006"), bubbleOffset, () =>
				{
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.STEP_007_FINISHED;
					DOVirtual.DelayedCall(0.3f, () => TutorialExteriorNextStep());
				});
				break;
			// The final step fades the overlay image in over 1.5 s. It then clears
			// firstTimeExterior, saves, and loads ExteriorScene again, so Start takes the
			// non-tutorial branch. The step is set back to NONE after the load call.
			case GameController.TUTORIAL_EXTERIOR_STEP.STEP_007_FINISHED:
				CharacterController.GetComponent<SkeletonAnimation>().AnimationName = "idle_normal_movetail";

				fadeCharacterImage.DOFade(1, 1.5f).OnComplete(() =>
				{
					GC.I().firstTimeExterior = false;
					GC.I().Save();
					Singleton<SceneLoader>.I.Load("ExteriorScene", null, false, false, null);
					GC.I().currentTutorialExteriorStep = GameController.TUTORIAL_EXTERIOR_STEP.NONE;
				});
				break;
		}

	}
}
