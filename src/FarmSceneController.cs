/*
 * Runs the farm scene, where the player merges pairs of identical slimes into the next tier. Awake
 * caches the spawner and the farm selector and resolves the equipped farm. Start then paints the
 * farm sprites and fills the prize strip, whose children line up by index with FarmController's
 * monster list, rewardsCollected and pricesRewards. A merge animates both slimes together.
 * CreateNewMonster then updates the player's discovered counts, removes the pair from the
 * selector's area list, may show the first-discovery reward popup and spawns the result. Other
 * flows handle the rewarded video for faster spawning, the store rating dialog with its feedback
 * form, and the prize tooltips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EazyTools.SoundManager;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class FarmSceneController : GenericSceneController
{
    /// <summary>
    /// Taken from the same GameObject in Awake; it spawns merged slimes and receives spawn-time
    /// reductions.
    /// </summary>
    private SpawnMonsterController _spawnMonsterController;
    /// <summary>
    /// Located scene-wide in Awake; its per-area monster lists are trimmed on every successful
    /// merge.
    /// </summary>
    private FarmSelectorController _farmSelectorController;

    /// <summary>
    /// Passed to the spawner's ReduceSpawnTimeHalf when a rewarded video is watched to the end.
    /// </summary>
    public float timeReductionSpawnTimeHalf = 60f;
    public float maxSlimesMovementDistance = 80f;
    public float slimesMovementSpeed = 15f;

    /// <summary>
    /// Resolved in Awake so that AssignFarmSprites, called from Start, already sees the equipped
    /// farm.
    /// </summary>
    public FarmObject currentFarm;
    /// <summary>
    /// One flag per prize-strip child, allocated in Start; set when a monster was already
    /// discovered or its first-discovery reward is shown.
    /// </summary>
    public bool[] rewardsCollected;
    /// <summary>
    /// Filled in monster-list order, so index i holds the coin and diamond reward of monster i.
    /// </summary>
    public List<Price> pricesRewards;

    public SpriteRenderer backgroundSprRend;

    /// <summary>
    /// Set by AssignCurrentButton and read by CheckIfDiscovered to find which prize slot was
    /// pressed.
    /// </summary>
    public GameObject currentButton;

    public GameObject monsterPrizesContainer;

    public Button X2Button;
    public Sprite X2ButtonEnabled;
    public Sprite X2ButtonDisabled;

    [HideInInspector]
    public bool enableNewBadgeNextFarm;

    [HideInInspector]
    public bool monsterJustDiscovered;

    public GameObject referenceSlimesInfo;

    public GameObject FarmContainersGO;

    //TIMER BAR
    public Color colorBar1;
    public Color colorBar2;

    private Vector3 screenBounds;

    // farm scene moves camera from one farm to other and adds extra information
    public MoveCameraController moveCameraController;

    public Text coinText;
    public Text gemsText;

    //AREA BOARD
    public SpriteRenderer boardArea01;
    public SpriteRenderer boardArea02;
    public SpriteRenderer boardArea03;
    public SpriteRenderer boardArea04;

    protected override void Awake()
    {
        base.Awake();

        _spawnMonsterController = GetComponent<SpawnMonsterController>();
        _farmSelectorController = FindObjectOfType<FarmSelectorController>();

        currentFarm = GetCurrentFarm();
    }

    private void Start()
    {
        AssignFarmSprites();

        Debug.Log("hay " + Singleton<FarmController>.I.monsters.Count + " slimes. ");

        monsterJustDiscovered = false;

        // Sized from the prize strip, not the monster list. StartHandleMonstersPrizeInfo touches
        // one child and one flag per monster, so the strip needs at least as many children as
        // there are monsters.
        rewardsCollected = new bool[monsterPrizesContainer.transform.childCount];
        pricesRewards = new List<Price>();

        // Must run after rewardsCollected and pricesRewards are allocated above, because it writes
        // into both.
        StartHandleMonstersPrizeInfo();

        X2Button.image.sprite = X2ButtonEnabled;

        if (GC.I().firstTimeFarm)
        {
            PopupWithTutorialController.Create(GameObjectTranslator.i18n("Popup.TutorialSlimes.Title"), GameObjectTranslator.i18n("Popup.TutorialSlimes.Info"), Resources.Load<GameObject>("Prefabs/TutorialSlimes"), false);
        }
    }

    /// <summary>
    /// Maps each discovered entry whose current amount is above zero to its Monster definition by
    /// id. Types whose count fell to zero through merges are skipped. List.Find adds null when no
    /// definition shares the id.
    /// </summary>
    public List<Monster> GetCurrentSlimes()
    {
        List<Monster> currentSlimes = new List<Monster>();
        for (int i = 0; i < Singleton<PlayerController>.I.discoveredMonsters.Count; i++)
        {
            if (Singleton<PlayerController>.I.discoveredMonsters[i].currentAmount > 0)
            {
                currentSlimes.Add(Singleton<FarmController>.I.monsters.Find(x => x.id == Singleton<PlayerController>.I.discoveredMonsters[i].id));
            }
        }
        return currentSlimes;
    }

    /// <summary>
    /// Gives every farm container the same interior set for the equipped farm. It loads three
    /// sprites named imageName plus other, background and front. It then sets the scene background
    /// from the equipped decoration whose product type is Grass.
    /// </summary>
    private void AssignFarmSprites()
    {
        for (int i = 0; i < FarmContainersGO.transform.childCount; i++)
        {
            Transform child = FarmContainersGO.transform.GetChild(i);
            child.Find("insideFence").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Farm/Farms/Interior/" + currentFarm.imageName + "other");
            child.Find("insideBackground").GetComponent<SpriteRenderer>().sprite =
                Resources.Load<Sprite>("Sprites/Farm/Farms/Interior/" + currentFarm.imageName + "background");
            child.Find("insideFrontalFence").GetComponent<SpriteRenderer>().sprite
                = Resources.Load<Sprite>("Sprites/Farm/Farms/Interior/" + currentFarm.imageName + "front");
        }

        backgroundSprRend.sprite = Resources.Load<Sprite>("Sprites/Farm/Farms/Backgrounds/" + Singleton<PlayerController>.I.boughtDecoration.Find(x => (x.equipped && x.GetProductObject().type == "Grass")).GetProductObject().imageName);
    }

    /// <summary>
    /// With no bought farms, falls back to the first product farm. Otherwise it returns the product
    /// whose id matches the bought farm flagged as equipped.
    /// </summary>
    public FarmObject GetCurrentFarm()
    {
        if (Singleton<PlayerController>.I.boughtFarms.Count == 0)
        {
            return Singleton<ProductController>.I.productsFarm[0];
        }

        int currentIdFarm = Singleton<PlayerController>.I.boughtFarms.Find(x => (x.equipped == true)).id;
        return Singleton<ProductController>.I.productsFarm.Find(x => x.id == currentIdFarm);
    }

    /// <summary>
    /// For each monster, a monster counts as gotten if any discovered entry shares its id. Gotten
    /// monsters show a coloured icon with the reward hidden and are flagged collected. Others show
    /// a silhouette with their pending reward.
    /// </summary>
    private void StartHandleMonstersPrizeInfo()
    {
        for (int i = 0; i < Singleton<FarmController>.I.monsters.Count; i++)
        {
            bool haveGotten = false;
            if (Singleton<PlayerController>.I.discoveredMonsters.Find(m => m.id == Singleton<FarmController>.I.monsters[i].id) != null)
            {
                haveGotten = true;
            }

            // Coins win over diamonds. An undiscovered monster with 0 coins and 5 diamonds shows 5
            // with the diamond icon; one with 10 coins and 5 diamonds shows only the coins.
            // Discovered or reward-free monsters get both labels hidden.
            if ((Singleton<FarmController>.I.monsters[i].rewardCoins != 0) && !haveGotten)
            {
                monsterPrizesContainer.transform.GetChild(i).Find("PrizeInfoText").Find("Amount").GetComponent<Text>().text = Singleton<FarmController>.I.monsters[i].rewardCoins.ToString();
                monsterPrizesContainer.transform.GetChild(i).Find("PrizeInfoText").Find("CoinImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Cash/coinIcon");
            }
            else if ((Singleton<FarmController>.I.monsters[i].rewardDiamonds != 0) && !haveGotten)
            {
                monsterPrizesContainer.transform.GetChild(i).Find("PrizeInfoText").Find("Amount").GetComponent<Text>().text = Singleton<FarmController>.I.monsters[i].rewardDiamonds.ToString();
                monsterPrizesContainer.transform.GetChild(i).Find("PrizeInfoText").Find("CoinImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Cash/diamondIcon");
            }
            else
            {
                monsterPrizesContainer.transform.GetChild(i).Find("PrizeInfoText").Find("Amount").gameObject.SetActive(false);
                monsterPrizesContainer.transform.GetChild(i).Find("PrizeInfoText").Find("CoinImage").gameObject.SetActive(false);
            }

            // Added for every monster, discovered or not, so pricesRewards stays index-aligned
            // with the monster list for ShowRewardPopup.
            pricesRewards.Add(new Price(Singleton<FarmController>.I.monsters[i].rewardCoins, Singleton<FarmController>.I.monsters[i].rewardDiamonds));
            if (haveGotten)
            {
                monsterPrizesContainer.transform.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Farm/Monsters/icons/color/" + Singleton<FarmController>.I.monsters[i].imageName);
                rewardsCollected[i] = true;
            }
            else
            {
                monsterPrizesContainer.transform.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Farm/Monsters/icons/silhouettes/" + Singleton<FarmController>.I.monsters[i].imageName);
            }
        }
    }

    /// <summary>
    /// Returns true when a merge starts. Both slimes must share an id, and that id must not belong
    /// to the last monster in the list, since CreateNewMonster looks up id + 1. The analytics event
    /// is sent before this check, so refused pairs are logged too.
    /// </summary>
    public bool PairTwoMonsters(MonsterBehaviour monster1, MonsterBehaviour monster2)
    {
        string eventName = "MergeSlimes";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("slimeType", monster1.name);
        AnalyticsEvent.Custom(eventName, parameters);
        if (monster1.id == monster2.id && monster1.id != Singleton<FarmController>.I.monsters[Singleton<FarmController>.I.monsters.Count - 1].id)
        {
            Debug.Log(monster1.transform.localPosition);
            Debug.Log(monster2.transform.localPosition);
            // Flags both slimes as taken by this merge while the tween sequence below plays.
            monster1.pairing = true;
            monster2.pairing = true;

            Monster previousMonster;
            previousMonster = Singleton<FarmController>.I.monsters.Find(x => x.id == monster1.id);

            // Midpoint of the two world positions; the merged slime is spawned here.
            Vector3 pos = (monster1.gameObject.transform.position + monster2.gameObject.transform.position) / 2;

            // Stops any tweens on both components and their wandering movement tweens, so those do
            // not fight the merge tweens below.
            monster1.DOKill(false);
            monster2.DOKill(false);
            monster1.slimeMovement.Kill(false);
            monster2.slimeMovement.Kill(false);

            // The callback starts 0.3 s shrink-and-move tweens and the interval waits the same 0.3
            // s. Only then does OnComplete play the sound, destroy both objects and create the
            // merged slime.
            Sequence mySequence = DOTween.Sequence();
            mySequence.AppendCallback(() =>
            {
                monster1.gameObject.transform.DOScale(0.2f, .3f);
                monster2.gameObject.transform.DOScale(0.2f, .3f);
                monster1.gameObject.transform.DOMove(pos, .3f);
                monster2.gameObject.transform.DOMove(pos, .3f);
            }).AppendInterval(.3f).OnComplete(() =>
            {
                Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxPairSlimes);
                Destroy(monster1.gameObject);
                Destroy(monster2.gameObject);

                CreateNewMonster(previousMonster, pos);
            });

            return true;
        }
        return false;
    }


    /// <summary>
    /// Produces the next tier after a merge. It bumps or creates the player's discovered entry for
    /// id + 1 and subtracts the two consumed slimes. It removes them from the selector's area list
    /// and hands the result to the spawner, flagged when it is a first discovery.
    /// </summary>
    private void CreateNewMonster(Monster previousMonster, Vector3 pos)
    {

        int id = previousMonster.id;

        Monster actualMonster = new Monster();

        // The result is always the monster with the next id, so merging relies on tier ids rising
        // by one.
        actualMonster = Singleton<FarmController>.I.GetMonsterById(id + 1);

        bool newlyDiscovered = true;
        // An already discovered result increments both its current count and its lifetime count.
        foreach (var discoveredMonster in Singleton<PlayerController>.I.discoveredMonsters)
        {
            if (discoveredMonster.id == actualMonster.id)
            {
                newlyDiscovered = false;
                discoveredMonster.totalTimesAmount++;
                discoveredMonster.currentAmount++;
            }
        }
        if (newlyDiscovered)
        {
            DiscoveredMonster newMonster = new DiscoveredMonster();
            newMonster.id = actualMonster.id;
            newMonster.currentAmount = 1;
            newMonster.totalTimesAmount = 1;
            newMonster.discoveredDate = DateTime.Now;
            Singleton<PlayerController>.I.discoveredMonsters.Add(newMonster);

            monsterJustDiscovered = true;

            // Prize slots are indexed by id - 1, so a new monster with id 3 opens reward slot and
            // strip child 2.
            ShowRewardPopup(newMonster.id - 1);
        }

        // Removes the two merged slimes from the old tier's current count; its totalTimesAmount is
        // not changed.
        for (int i = 0; i < Singleton<PlayerController>.I.discoveredMonsters.Count; i++)
        {
            if (Singleton<PlayerController>.I.discoveredMonsters[i].id == previousMonster.id)
            {
                Singleton<PlayerController>.I.discoveredMonsters[i].currentAmount -= 2;
            }
        }

        // List.Remove drops one matching entry per call, so each pair of calls removes both merged
        // slimes from that area's list.
        switch (previousMonster.area)
        {
            case 1:
                _farmSelectorController.monstersArea1.Remove(previousMonster);
                _farmSelectorController.monstersArea1.Remove(previousMonster);
                break;

            case 2:
                _farmSelectorController.monstersArea2.Remove(previousMonster);
                _farmSelectorController.monstersArea2.Remove(previousMonster);
                break;
            case 3:
                _farmSelectorController.monstersArea3.Remove(previousMonster);
                _farmSelectorController.monstersArea3.Remove(previousMonster);
                break;
            case 4:
                _farmSelectorController.monstersArea4.Remove(previousMonster);
                _farmSelectorController.monstersArea4.Remove(previousMonster);
                break;

        }

        // The newlyDiscovered flag lets the spawner treat a first-time monster differently from a
        // repeat.
        _spawnMonsterController.SpawnMonster(pos, actualMonster, newlyDiscovered, false);

  
    }

    /// <summary>
    /// Asks for confirmation first; only accepting the popup goes on to the rewarded video.
    /// </summary>
    public void ButtonX2SpawnTimePressed()
    {
        PopupInfoAcceptController.Create(
            GameObjectTranslator.i18n("Popup.InfoX2Spawn.Title"),
            GameObjectTranslator.i18n("Popup.InfoX2Spawn.Info"), () =>
            {
                ShowVideoReward();
            }, true);
    }



    public void ShowVideoReward()
    {
        Singleton<AdsController>.I.ShowRewardedVideo(HandleRewardedVideoResult, true);
    }

    /// <summary>
    /// Only a fully watched video reduces spawn time; skipped or failed results grant nothing.
    /// </summary>
    void HandleRewardedVideoResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            _spawnMonsterController.ReduceSpawnTimeHalf(timeReductionSpawnTimeHalf);
        }
    }

    public override void GoBack()
    {
        Singleton<SceneLoader>.I.Load("ExteriorScene", null, false, true, null);
        GC.I().Save();
    }


    /// <summary>
    /// Finds the index of currentButton among the prize-strip children and treats id index + 1 as
    /// its monster. If no child matches, index 0, meaning id 1, is used. Picks the tooltip by
    /// whether that id is discovered.
    /// </summary>
    public void CheckIfDiscovered()
    {
        bool discovered = false;
        int indexButton = 0;
        for (int i = 0; i < monsterPrizesContainer.transform.childCount; i++)
        {
            if (monsterPrizesContainer.transform.GetChild(i).gameObject == currentButton)
            {
                indexButton = i;
            }
        }

        if (Singleton<PlayerController>.I.discoveredMonsters.Find(x => x.id == indexButton + 1) != null)
        {
            discovered = true;
        }
        else
        {
            discovered = false;
        }

        if (discovered)
        {
            ShowMonsterDiscoveredInfo();
        }
        else
        {
            ShowMonsterNotDiscoveredInfo();
        }
    }

    /// <summary>
    /// Shows the reward popup only when the slot's monster carries coins or diamonds. Closing it
    /// asks for a store rating when the device has a network connection. Whatever the reward, the
    /// slot is then marked collected, shown in colour, and its amount and icon are hidden.
    /// </summary>
    public void ShowRewardPopup(int indexButton)
    {
        if (pricesRewards[indexButton].Coins != 0 || pricesRewards[indexButton].Diamonds != 0)
        {

            Sprite imageSprite = Resources.Load<Sprite>("Sprites/Farm/Monsters/" + Singleton<FarmController>.I.monsters[indexButton].imageName);
            PopupImageRewardController.CreateWithReward(
                pricesRewards[indexButton],
                TRANSACTION_TYPE.UNLOCK_PRODUCT,
                GameObjectTranslator.i18n("Word.NewMonster"),
                imageSprite, true,
            () =>
                {
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        EasyMobile.StoreReview.RequestRating(GetLocalizedRatingStrings(), RatingCallback);
                    }
                }
                , false);
            // Resizes the popup image to the loaded sprite's native size after the popup has been
            // created.
            FindObjectOfType<PopupImageRewardController>().GetComponent<PopupImageRewardController>().popupImage.SetNativeSize();
        }

        rewardsCollected[indexButton] = true;

        monsterPrizesContainer.transform.GetChild(indexButton).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Farm/Monsters/icons/color/" + Singleton<FarmController>.I.monsters[indexButton].imageName);


        monsterPrizesContainer.transform.GetChild(indexButton).Find("PrizeInfoText").Find("Amount").gameObject.SetActive(false);
        monsterPrizesContainer.transform.GetChild(indexButton).Find("PrizeInfoText").Find("CoinImage").gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the rating dialog's title, messages and button labels from localized keys, in the
    /// constructor's argument order.
    /// </summary>
    private EasyMobile.RatingDialogContent GetLocalizedRatingStrings()
    {
        return new EasyMobile.RatingDialogContent(
            GameObjectTranslator.i18n("Rate.Dialog.Title"),
            GameObjectTranslator.i18n("Rate.Dialog.Message"),
            GameObjectTranslator.i18n("Rate.Dialog.LowRatingMessage"),
            GameObjectTranslator.i18n("Rate.Dialog.HighRatingMessage"),
            GameObjectTranslator.i18n("Rate.Dialog.PostponeButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.RefuseButtonlabel"),
            GameObjectTranslator.i18n("Rate.Dialog.RateButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.CancelButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.FeedbackButtonLabel"));
    }

    /// <summary>
    /// Rate grants Price(0, 20), which is 20 diamonds given the coins-then-diamonds order used in
    /// this class. Feedback opens a modal with a text field whose Send button passes the typed text
    /// to SendFeedbackToServer. Other actions do nothing.
    /// </summary>
    private void RatingCallback(EasyMobile.StoreReview.UserAction action)
    {
        if (action == EasyMobile.StoreReview.UserAction.Rate)
        {
            PopupRewardController.CreateWithReward(
                new Price(0, 20), TRANSACTION_TYPE.RATE_GAME_REWARD,
                GameObjectTranslator.i18n("Rate.ThanksForRate"),
                null, false);
        }
        else if (action == EasyMobile.StoreReview.UserAction.Feedback)
        {
            var modalPanel = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
            var modalPanelDetails = new ModalPanelDetails
            {
                title = GameObjectTranslator.i18n("Popup.RateNegative.Title"),
                question = GameObjectTranslator.i18n("Popup.RateNegative.Text"),
                showInput = true
            };

            // Setup event button
            modalPanelDetails.button1Details = new EventButtonDetails
            {
                buttonTitle = GameObjectTranslator.i18n("Word.Send"),
                buttonColor = BUTTON_COLOR.GOLD,
                actionWithInputValue = SendFeedbackToServer
            };

            modalPanel.NewChoice(modalPanelDetails);
        }
    }

    /// <summary>
    /// Grants the same 20-diamond reward as rating before anything is sent. It then sends the typed
    /// text with a multi-line device summary. The error callback is empty, so a failed send is
    /// silent.
    /// </summary>
    private void SendFeedbackToServer(string feedbackText)
    {
        PopupRewardController.CreateWithReward(
            new Price(0, 20), TRANSACTION_TYPE.RATE_GAME_REWARD,
            GameObjectTranslator.i18n("Rate.ThanksForRate"),
            null, false);
        string phoneInfo = "Type: " + SystemInfo.deviceType +
                                "\nModel: " + SystemInfo.deviceModel +
                                "\nName: " + SystemInfo.deviceName +
                                "\nSO: " + SystemInfo.operatingSystem +
                                "\nProcessor: " + SystemInfo.processorType +
                                "\nCPU Hz: " + SystemInfo.processorFrequency +
                                "\nCores: " + SystemInfo.processorCount + "\n";
        Singleton<ServerController>.I.SendFeedback(phoneInfo, feedbackText, null, (string error) => { });
    }

    /// <summary>
    /// Both tooltips anchor to referenceSlimesInfo and use the same show settings; they differ only
    /// in the text key.
    /// </summary>
    public void ShowMonsterNotDiscoveredInfo()
    {
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        InfoTooltipLayerController.CreateI(referenceSlimesInfo, GameObjectTranslator.i18n("Tooltip.MonsterPrizeNoDiscoveredInfo"), null, true).Show(20f, true, 999f, true);
    }

    public void ShowMonsterDiscoveredInfo()
    {
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        InfoTooltipLayerController.CreateI(referenceSlimesInfo, GameObjectTranslator.i18n("Tooltip.MonsterPrizeDiscoveredInfo"), null, true).Show(20f, true, 999f, true);
    }

    /// <summary>
    /// Meant for prize-button callbacks, which must run before CheckIfDiscovered so the right slot
    /// is used.
    /// </summary>
    public void AssignCurrentButton(GameObject button)
    {
        currentButton = button;
    }
}
