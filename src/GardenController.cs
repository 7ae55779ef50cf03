/*
 * Runs one garden slot through a three-state cycle of empty, planted and full, and swaps its
 * sprites and button tweens to match each state. AssignGardenData looks up the equipped
 * BoughtGardenObject, its product row and the row with the next id, and caches rewards, prices,
 * levels, timings and sprites from them. The popup-opening methods call it first so they show
 * fresh figures. CheckState is polled from Start and turns PLANTED into FULL once the clock passes
 * collectDate. Keep, sell and buy actions write currentGarden.state directly and then refresh the
 * UI.
 */
using System.Collections.Generic;
using EasyMobile;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class GardenController : MonoBehaviour
{

    /// <summary>
    /// The large garden picture; CheckState and ConfirmGardenBuy replace its sprite according to
    /// level and state.
    /// </summary>
    public Image gardenImage;



    /// <summary>
    /// When false, Awake hides the debug container and AssignGardenData skips every debug text
    /// assignment.
    /// </summary>
    public bool debugGardensInfo = true;

    //Reference of Actual Garden Data
    public GardenObject currentGardenObject;
    /// <summary>
    /// The next* fields are only written when a garden with id + 1 exists; on the last level they
    /// keep whatever values they held before.
    /// </summary>
    public GardenObject nextGardenObject;
    public BoughtGardenObject currentGarden;
    public int currentRewardObjectId;
    public int nextRewardObjectId;
    public int currentRewardQuantity;
    public int nextRewardQuantity;
    public Price currentRewardPrice;
    /// <summary>
    /// Unit price times quantity in a single currency, for example a unit of 5 coins with quantity
    /// 3 gives Price(15, 0).
    /// </summary>
    public Price currentTotalRewardPrice;
    public Price nextRewardPrice;
    public int currentGardenLevel;
    public int nextGardenLevel;
    public float currentGardenTimeCollect;
    public float nextGardenTimeCollect;

    public Sprite currentProductGardenImage;
    public Sprite nextProductGardenImage;

    public Price nextGardenPrice;
    /// <summary>
    /// initialPlantDate plus timeCollect hours, for example planted at 10:00 with timeCollect 2.5
    /// gives 12:30; CheckState compares it with DateTime.Now.
    /// </summary>
    public System.DateTime collectDate;

    public Button gardenButton;

    public GameObject garden;
    public GameObject tooltipTimeLeft;
    public Text tooltipTimeLeftText;

    public Image gardenButtonImage;
    /// <summary>
    /// Looping scale pulse shown while the garden is full; it is killed whenever the EMPTY branch
    /// of CheckState runs.
    /// </summary>
    Sequence gardenFullButtonAnimation;

    /// <summary>
    /// CheckState checks IsActive on each poll so the wobble is started once rather than every 0.1
    /// s.
    /// </summary>
    public Sequence gardenEmptyButtonAnimation;
    /// <summary>
    /// Values are cast to and from the stored int, so the member order decides how stored states
    /// are read.
    /// </summary>
    public enum GARDEN_STATE { EMPTY = 0, PLANTED, FULL } // kept as int in BoughtGardenObject.state
    public GARDEN_STATE currentGardenState;

    //Debug info help ;D
    public GameObject debugGardenInfoContainer;
    public Text gardensLoadedAnswer;
    public Text gardensEquippedAnswer;
    public Text currentGardenAnswer;
    public Text currentGardenObjectAnswer;
    public Text monsterLoadedAnswer;
    public Text farmsLoadedAnswer;
    public Text fountainsLoadedAnswer;
    public Text currentFarmAnswer;
    public Text firstTimeFarmAnswer;

    /// <summary>
    /// Creating empty sequences here gives CheckState objects to call IsActive and Kill on before
    /// any animation has been started.
    /// </summary>
    void Awake()
    {
        if (!debugGardensInfo)
            debugGardenInfoContainer.SetActive(false);

        gardenFullButtonAnimation = DOTween.Sequence();
        gardenEmptyButtonAnimation = DOTween.Sequence();
    }


    void Start()
    {
        // Polls by method name every 0.1 s; currentGarden must already be set by AssignGardenData
        // before the first call.
        InvokeRepeating("CheckState",0.1f,0.1f);
    }

    /// <summary>
    /// Recomputes all cached values from the singletons; when debug is on it also needs an equipped
    /// farm and garden, since those Find results are dereferenced directly.
    /// </summary>
    public void AssignGardenData()
    {


        if (debugGardensInfo)
        {
            monsterLoadedAnswer.text = Singleton<FarmController>.I.monsters.Count.ToString();
        }

        if (debugGardensInfo)
        {
            farmsLoadedAnswer.text = Singleton<ProductController>.I.productsFarm.Count.ToString();
        }

        if (debugGardensInfo)
        {
            fountainsLoadedAnswer.text = Singleton<ProductController>.I.productsFountains.Count.ToString();
        }

        if (debugGardensInfo)
        {
            gardensLoadedAnswer.text = Singleton<ProductController>.I.productsGardens.Count.ToString();
        }

        if (debugGardensInfo)
        {
            gardensEquippedAnswer.text = Singleton<PlayerController>.I.boughtGardens.FindAll(x => x.equipped == true).Count.ToString();
        }

        if (debugGardensInfo)
        {
            currentFarmAnswer.text = Singleton<PlayerController>.I.boughtFarms.Find(x => x.equipped == true).GetProductObject().imageName;
        }

        if (debugGardensInfo)
        {
            firstTimeFarmAnswer.text = (GC.I().firstTimeFarm) ? 1.ToString() : 0.ToString();
        }


        // Find returns the first equipped garden; every lookup below assumes one exists and that a
        // product row with the same id is present.
        currentGarden = Singleton<PlayerController>.I.boughtGardens.Find(x => x.equipped == true);

        if (debugGardensInfo)
        {
            currentGardenAnswer.text = currentGarden.id.ToString();
        }

        //Recalculated to set the reference
        currentGardenObject = Singleton<ProductController>.I.productsGardens.Find(x => x.id == currentGarden.id);

        if (debugGardensInfo)
        {
            currentGardenObjectAnswer.text = currentGardenObject.imageName;
        }

        currentGardenState = (GARDEN_STATE)currentGarden.state;

        // Recomputed from the stored plant date, so the ripening time follows the record and not
        // only the value set in ButtonPlantPressed.
        collectDate = currentGarden.initialPlantDate.AddHours(currentGardenObject.timeCollect);

        // No product with id + 1 marks the last level, and the next-level lookups below are
        // skipped.
        bool endGarden = false;
        if (Singleton<ProductController>.I.productsGardens.Find(x => x.id == currentGarden.id + 1) == null)
        {
            endGarden = true;
        }

        if (!endGarden)
        {
            nextGardenObject = Singleton<ProductController>.I.productsGardens.Find(x => x.id == currentGarden.id + 1);
        }

        // A next level whose idProductFood is 0 gives no food and uses the shared level-6 sprite
        // at the lines below.
        bool noRewardGarden = false;
        if (!endGarden)
        {
            if (nextGardenObject.idProductFood == 0)
            {
                noRewardGarden = true;
            }
        }

        currentRewardObjectId = currentGardenObject.idProductFood;
        if(!endGarden)
            nextRewardObjectId = nextGardenObject.idProductFood;

        currentRewardQuantity = currentGardenObject.rewardQuantity;

        // A food id of 0 means the reward is diamonds, and the quantity is used directly as the
        // count: quantity 10 gives Price(0, 10).
        if (currentRewardObjectId != 0)
        {
            currentRewardPrice = Singleton<ProductController>.I.productsFood.Find(x => x.id == currentRewardObjectId).price;
            // Coins are chosen when the unit coin price is above zero, otherwise diamonds: a unit
            // price of (0, 2) with quantity 4 gives Price(0, 8).
            currentTotalRewardPrice = (currentRewardPrice.Coins > 0) ? new Price(currentRewardPrice.Coins * currentRewardQuantity, 0) : new Price(0, currentRewardPrice.Diamonds * currentRewardQuantity);
        }
        else
        {
            currentRewardPrice = new Price(0, currentRewardQuantity);
            currentTotalRewardPrice = currentRewardPrice;
        }
        if (!endGarden && nextRewardObjectId != 0)
        {
            nextRewardPrice = Singleton<ProductController>.I.productsFood.Find(x => x.id == nextRewardObjectId).price;
        }

        if (!endGarden)
            nextRewardQuantity = nextGardenObject.rewardQuantity;

        // The level is the garden id; nextGardenLevel is reused at the end to fetch the upgrade
        // price.
        currentGardenLevel = currentGarden.id;
        if (!endGarden)
        {
            nextGardenLevel = currentGardenLevel + 1;
        }

        currentGardenTimeCollect = currentGardenObject.timeCollect;
        if (!endGarden)
            nextGardenTimeCollect = nextGardenObject.timeCollect;

        // Gardens without a food product share the gardenFullLevel6 sprite; others use their id,
        // for example id 3 loads gardenFullLevel3.
        if (currentGardenObject.idProductFood == 0)
            currentProductGardenImage = Resources.Load<Sprite>("Sprites/Garden/Buttons/gardenFullLevel6");
        else
            currentProductGardenImage =  Resources.Load<Sprite>("Sprites/Garden/Buttons/gardenFullLevel" + currentGarden.id.ToString());

        if (!noRewardGarden && !endGarden)
            nextProductGardenImage = Resources.Load<Sprite>("Sprites/Garden/Buttons/gardenFullLevel" + (currentGarden.id + 1).ToString());
        else if (!endGarden)
            nextProductGardenImage = Resources.Load<Sprite>("Sprites/Garden/Buttons/gardenFullLevel6");

        if (!endGarden)
            nextGardenPrice = Singleton<ProductController>.I.productsGardens.Find(x => x.id == nextGardenLevel).price;
    }
         
    /// <summary>
    /// Sets the button, sprites, tooltip and tweens from currentGarden.state; the PLANTED branch
    /// also detects ripening.
    /// </summary>
    public void CheckState()
    {
        if (currentGarden.state == (int)GARDEN_STATE.EMPTY)
        {
            StopButtonGardenFullAnimation();
            gardenFullButtonAnimation.Kill();

            gardenButton.gameObject.SetActive(true);

            gardenButtonImage.sprite = Resources.Load<Sprite>("Sprites/Garden/buttons/gardenEmptyLevel" + currentGarden.id);
            gardenButtonImage.SetNativeSize();
            gardenButton.gameObject.transform.Find("shine").gameObject.SetActive(false);

            gardenImage.sprite = Resources.Load<Sprite>("Sprites/Garden/gardens/GardenLevel" + currentGarden.id + "Empty");

            // Without this guard the wobble sequence would be rebuilt on every poll.
            if(!gardenEmptyButtonAnimation.IsActive())
            {
                Debug.Log("StartAnimation!");
                StartButtonGardenEmptyAnimation();
            }
        }
        else if (currentGarden.state == (int)GARDEN_STATE.PLANTED)
        {
            StopButtonGardenEmptyAnimation();
            gardenButton.gameObject.SetActive(false);

            tooltipTimeLeft.transform.position = garden.transform.position;

            tooltipTimeLeft.SetActive(true);
            gardenImage.sprite = Resources.Load<Sprite>("Sprites/Garden/gardens/GardenLevel" + currentGarden.id + "Medium");

            // Once ripe, the state is set to FULL and the data refreshed. The nested CheckState
            // then runs the FULL branch at once, so the sprites change on this tick. Later polls
            // see FULL, so this block runs once per planting.
            if (System.DateTime.Now >= collectDate)
            {
                currentGarden.state = (int)GARDEN_STATE.FULL;
                AssignGardenData();
                StartButtonGardenFullAnimation();
                gardenButton.gameObject.SetActive(true);
                tooltipTimeLeft.gameObject.SetActive(false);
                CheckState();
                GC.I().Save();
            }
        }
        else if(currentGarden.state == (int)GARDEN_STATE.FULL)
        {
            gardenButton.gameObject.SetActive(true);
            gardenButtonImage.sprite = Resources.Load<Sprite>("Sprites/Garden/buttons/gardenFullLevel" + currentGarden.id);
            gardenButtonImage.SetNativeSize();
            gardenButton.gameObject.transform.Find("shine").gameObject.SetActive(true);
            gardenImage.sprite = Resources.Load<Sprite>("Sprites/Garden/gardens/GardenLevel" + currentGarden.id + "Full");
        }
    }

    /// <summary>
    /// Resets the scale left over from the full pulse, then loops a 10 degree z-axis punch lasting
    /// 1.5 s after a 0.5 s delay.
    /// </summary>
    void StartButtonGardenEmptyAnimation()
    {
        Debug.Log("Start Animation");
        gardenButtonImage.transform.localScale = Vector3.one;
        gardenEmptyButtonAnimation = DOTween.Sequence();
        gardenEmptyButtonAnimation.Append(gardenButtonImage.gameObject.transform.DOPunchRotation(new Vector3(0,0,10),1.5f,2,1).SetDelay(0.5f).SetLoops(-1));
        gardenEmptyButtonAnimation.SetLoops(-1, LoopType.Restart);
    }

    void StopButtonGardenEmptyAnimation()
    {
        Debug.Log("Start Animation!");
        gardenEmptyButtonAnimation.Kill();
    }

    /// <summary>
    /// Scales 1 to 1.2 over 0.75 s and back over 0.75 s, linear, restarting forever, giving one
    /// pulse every 1.5 s.
    /// </summary>
    void StartButtonGardenFullAnimation()
    {
        gardenButtonImage.transform.localScale = Vector3.one;
        gardenFullButtonAnimation = DOTween.Sequence();
        gardenFullButtonAnimation.Append(gardenButtonImage.gameObject.transform.DOScale(1.2f, 0.75f).SetEase(Ease.Linear));
        gardenFullButtonAnimation.Append(gardenButtonImage.gameObject.transform.DOScale(1f, 0.75f).SetEase(Ease.Linear));
        gardenFullButtonAnimation.SetLoops(-1, LoopType.Restart);
    }

    void StopButtonGardenFullAnimation()
    {
        gardenFullButtonAnimation.Kill();
    }

    /// <summary>
    /// The upgrade cost is shown in coins when its coin part is above zero, otherwise in diamonds,
    /// with the matching icon. Times are shown as hours, such as 2.5h. BuyGardenProduct runs if the
    /// player buys.
    /// </summary>
    public void ButtonUpgradePressed()
    {
        AssignGardenData();
        PopupInfoGardenController.Create(currentGardenObject, nextGardenObject, currentGardenLevel.ToString(), nextGardenLevel.ToString(), (nextGardenPrice.Coins > 0) ? nextGardenPrice.Coins.ToString() : nextGardenPrice.Diamonds.ToString(), (nextGardenPrice.Coins > 0) ? Resources.Load<Sprite>("Sprites/Cash/coinIcon") : Resources.Load<Sprite>("Sprites/Cash/diamondIcon"), "x" + currentRewardQuantity.ToString(), "x" + nextRewardQuantity.ToString(), currentGardenTimeCollect.ToString() + "h", nextGardenTimeCollect.ToString() + "h", currentProductGardenImage, nextProductGardenImage, BuyGardenProduct);
    }

    public void PressCollectGardenButton()
    {       
       // The garden stays FULL until keep or sell empties it, so closing the popup keeps the crop.
       AssignGardenData();
       // The amount is the total, while the currency is picked from the unit price: 5 coins times
       // 3 shows "15" with the coin icon.
       PopupCollectGardenController.Create(currentGardenObject,currentGardenLevel.ToString(), currentProductGardenImage, currentRewardQuantity.ToString(), (currentRewardPrice.Coins > 0) ? currentTotalRewardPrice.Coins.ToString() : currentTotalRewardPrice.Diamonds.ToString(), (currentRewardPrice.Coins > 0) ? Resources.Load<Sprite>("Sprites/Cash/coinIcon") : Resources.Load<Sprite>("Sprites/Cash/diamondIcon"), ButtonKeepItPressed, ButtonSellPressed);
    }

    /// <summary>
    /// The plant date and collectDate are set before the state becomes PLANTED. The CheckState call
    /// right after, and the polls that follow, then compare against the new date rather than an
    /// earlier one that could ripen the garden at once.
    /// </summary>
    public void ButtonPlantPressed()
    {
        gardenButton.gameObject.SetActive(false);
        currentGarden.initialPlantDate = System.DateTime.Now;
        collectDate = currentGarden.initialPlantDate.AddHours(currentGardenObject.timeCollect);
        currentGarden.state = (int)GARDEN_STATE.PLANTED;
        CheckState();
        GC.I().Save();

        // Moves the timer tooltip onto the button's ReferenceTimer child after CheckState has
        // placed it on the garden.
        tooltipTimeLeft.transform.position = gardenButton.transform.Find("ReferenceTimer").transform.position;

        tooltipTimeLeft.SetActive(true);
        AssignGardenData();
    }

    /// <summary>
    /// Tries to buy nextGardenObject; result stays NULL unless the type check passes. SUCCESS
    /// confirms at once, any other result plays a click and waits for the confirmation event.
    /// </summary>
    public void BuyGardenProduct()
    {
        GardenObject product = nextGardenObject;
        PURCHASE_RESULT result = PURCHASE_RESULT.NULL;

        if (product.GetType() == typeof(GardenObject))
            result = Singleton<CashTransactionsController>.I.BuyGarden(product, true);

        if (result == PURCHASE_RESULT.SUCCESS)
        {
            ConfirmGardenBuy();
        }
        else
        {
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
            // On any result other than SUCCESS, the confirm handler is registered and waits for a
            // later CONFIRM_PURCHASE_ITEM event; ConfirmGardenBuy or OnDisable unregisters it again.
            Singleton<EventController>.I.StartListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, ConfirmGardenBuy);
        }
        CheckState();
    }

    public void ConfirmGardenBuy()
    {
        // Unregistering first means one confirmation is handled at most once, whichever path
        // invoked it.
        Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, ConfirmGardenBuy);
        // A confirmation that leaves this garden equipped is another purchase's.
        if (currentGarden.equipped)
            return;

        // This empties the old record before AssignGardenData switches currentGarden to the newly
        // equipped one. That garden then shows its own stored state.
        currentGarden.state = (int)GARDEN_STATE.EMPTY;
        AssignGardenData();
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
        gardenImage.sprite = Resources.Load<Sprite>("Sprites/Garden/gardens/" + Singleton<PlayerController>.I.boughtGardens.Find(x => x.equipped == true).GetProductObject().imageName);
        // Gives a 0.3 punch to the scale over 0.5 s to mark the new garden.
        gardenImage.gameObject.transform.DOPunchScale(new Vector3(1,1,1) * 0.3f, 0.5f,5,2);
    }

    void OnDisable()
    {
        // Ensures a disabled controller no longer receives purchase confirmations.
        Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, ConfirmGardenBuy);
    }

    /// <summary>
    /// Logs the action, then grants food by buying it once per unit or, for diamond rewards, shows
    /// a reward popup. That popup's callback asks for a store rating when online. A
    /// product-container tutorial popup follows.
    /// </summary>
    public void ButtonKeepItPressed()
    {
        string eventName = "GardenAction";
        var eventParameters = new Dictionary<string, object>
        {
            {"foodType", currentRewardObjectId},
            {"action", "Keep"}
        };
        AnalyticsEvent.Custom(eventName, eventParameters);

        // Emptied before the food purchases below save the game, so the saved garden is not kept full.
        currentGarden.state = (int)GARDEN_STATE.EMPTY;
        if (currentRewardObjectId != 0)
        {
            // One BuyFood call per unit, so a quantity of 3 means three purchases.
            for (int i = 0; i < currentRewardQuantity; i++)
            {
                Singleton<CashTransactionsController>.I.BuyFood(Singleton<ProductController>.I.productsFood.Find(x => x.id == currentRewardObjectId), true, true);
            }
        }
        else
        {
            PopupRewardController.CreateWithReward(new Price(0, currentRewardQuantity), TRANSACTION_TYPE.GARDEN, GameObjectTranslator.i18n("Garden.Info.Recollect"), () => {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                    StoreReview.RequestRating(GetLocalizedRatingStrings(), RatingCallback);
            });
        }
        var container = Resources.Load<GameObject>("Prefabs/ProductContainer");
        // The image and count are set on the loaded prefab before it is passed to
        // PopupWithTutorialController.
        container.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>("Sprites/Garden/Buttons/gardenFullLevel" + currentGarden.id);
        container.GetComponentInChildren<Text>().text = "X" + currentGardenObject.rewardQuantity;
        PopupWithTutorialController.Create(GameObjectTranslator.i18n("Popup.ProductContainer.Title"), GameObjectTranslator.i18n("Popup.ProductContainer.Info"), container);
        CheckState();
    }

    public void ButtonSellPressed()
    {
        string eventName = "GardenAction";
        var eventParameters = new Dictionary<string, object>
        {
            {"foodType", currentRewardObjectId},
            {"action", "Sell"}
        };
        AnalyticsEvent.Custom(eventName, eventParameters);

        // Pays out the precomputed total price; the rating request is wired through the popup's
        // callback as in the keep path.
        PopupRewardController.CreateWithReward(currentTotalRewardPrice, TRANSACTION_TYPE.GARDEN, GameObjectTranslator.i18n("Garden.Info.Recollect"), () => {
            if (Application.internetReachability != NetworkReachability.NotReachable)
                StoreReview.RequestRating(GetLocalizedRatingStrings(), RatingCallback);
        });
        currentGarden.state = (int)GARDEN_STATE.EMPTY;
        CheckState();
    }

    /// <summary>
    /// Load dialog content from localization table
    /// </summary>
    RatingDialogContent GetLocalizedRatingStrings()
    {
        return new RatingDialogContent
        (
            GameObjectTranslator.i18n("Rate.Dialog.Title"),
            GameObjectTranslator.i18n("Rate.Dialog.Message"),
            GameObjectTranslator.i18n("Rate.Dialog.LowRatingMessage"),
            GameObjectTranslator.i18n("Rate.Dialog.HighRatingMessage"),
            GameObjectTranslator.i18n("Rate.Dialog.PostponeButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.RefuseButtonlabel"),
            GameObjectTranslator.i18n("Rate.Dialog.RateButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.CancelButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.FeedbackButtonLabel")
        );
    }

    /// <summary>
    /// Handle user response to the displayed rating dialog.
    /// </summary>
    /// <param name="action">User action.</param>
    void RatingCallback(StoreReview.UserAction action)
    {
        // Rate grants Price(0, 20), the same 20-diamond reward used elsewhere here. Feedback opens
        // an input panel whose Send button passes the text to SendFeedbackToServer. Other actions
        // do nothing.
        if (action == StoreReview.UserAction.Rate)
        {
            PopupRewardController.CreateWithReward(new Price(0, 20), TRANSACTION_TYPE.RATE_GAME_REWARD, GameObjectTranslator.i18n("Rate.ThanksForRate"));
        }
        else if (action == StoreReview.UserAction.Feedback)
        {
            ModalPanel panel = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
            ModalPanelDetails details = new ModalPanelDetails
            {
                title = GameObjectTranslator.i18n("Popup.RateNegative.Title"),
                question = GameObjectTranslator.i18n("Popup.RateNegative.Text"),
                showInput = true
            };
            details.button1Details = new EventButtonDetails
            {
                buttonTitle = GameObjectTranslator.i18n("Word.Send"),
                buttonColor = BUTTON_COLOR.GOLD,
                actionWithInputValue = SendFeedbackToServer
            };
            panel.NewChoice(details);
        }
    }

    void SendFeedbackToServer(string feedbackText)
    {
        // The reward is granted before sending, so it does not depend on the send succeeding;
        // errors are only logged.
        PopupRewardController.CreateWithReward(new Price(0, 20), TRANSACTION_TYPE.RATE_GAME_REWARD, GameObjectTranslator.i18n("Rate.ThanksForRate"));
        string systemInformation =
            "Type: " + SystemInfo.deviceType + "\n" +
            "Model: " + SystemInfo.deviceModel + "\n" +
            "Name: " + SystemInfo.deviceName + "\n" +
            "SO: " + SystemInfo.operatingSystem + "\n" +
            "Processor: " + SystemInfo.processorType + "\n" +
            "CPU Hz: " + SystemInfo.processorFrequency + "\n" +
            "Cores: " + SystemInfo.processorCount + "\n";

        Singleton<ServerController>.I.SendFeedback(systemInformation, feedbackText, null, error =>
        {
            Debug.Log(error);
        });
    }
}
