/*
 * Runs the daily mission scene. After requesting an interstitial ad, it redraws the screen once
 * per second from the DailyMissionController singleton. Each redraw sets every day tile's status
 * and builds the panel for the current mission. Day tiles are numbered by their list order and
 * compared with the controller's current day. The mission type picks the food panel or the
 * minigame panel, and that panel is greyed out once the mission is accomplished. CollectReward
 * shows a reward popup chosen by day, marks the mission claimed and redraws at once. The shortcut
 * methods log an analytics event and switch scenes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;

public class DailyMissionSceneController : GenericSceneController
{
    
    public Image minigameIcon;
    public Text minigameTitle;

    public Image foodToEat;
    public Text foodTitle;
    
    public GameObject minigameMissionTypeContainer;        
    public GameObject foodMissionTypeContainer;
    
    /// <summary>
    /// Order matters: the first entry is day 1, the second day 2, and so on.
    /// </summary>
    public List<DailyMissionDayController> dailyMissionDayControllers;
    
    void Start()
    {
        // The ad result callback does nothing, and the refresh below does not wait for it.
        Singleton<AdsController>.I.ShowIntersitial((UnityEngine.Advertisements.ShowResult result) =>
        {            
        });

        // Load is found by its name string, so renaming it stops the refresh. It runs immediately
        // and then every second, so mission changes show within a second.
        InvokeRepeating("Load", 0, 1);
    }
    
    /// <summary>
    /// Sets progress to the target and status to PENDING_TO_CLAIM without touching the screen. The
    /// next Load tick shows the change.
    /// </summary>
    public void forceCompleteMission()
    {

        Singleton<DailyMissionController>.I.currentMission.currentValue = Singleton<DailyMissionController>.I.currentMission.valueToReach;
        Singleton<DailyMissionController>.I.currentMission.status = DAILY_MISSION_STATUS.PENDING_TO_CLAIM;


    }

    private void Load()
    {

        // try get mission
        Singleton<DailyMissionController>.I.ManageDailyMission();
        
        // set state of days
        int count = 1;
        // With day 3 and five tiles, tiles 1 and 2 get COMPLETED, tile 3 gets the real current
        // mission, and tiles 4 and 5 get FUTURE. If day is past the end of the list, every tile
        // shows COMPLETED.
        foreach (DailyMissionDayController con in dailyMissionDayControllers)
        {
            if (count == Singleton<DailyMissionController>.I.day)
                con.Load(count, Singleton<DailyMissionController>.I.currentMission);
            else if (count > Singleton<DailyMissionController>.I.day)
                con.Load(count, DAILY_MISSION_STATUS.FUTURE);
            else if (count < Singleton<DailyMissionController>.I.day)
                con.Load(count, DAILY_MISSION_STATUS.COMPLETED);

            count++;
        }

        
        // setup container interface
        LoadCurrentContainer();
        
    }

    public void LoadCurrentContainer()
    {
        
         // Only these three mission types change the panels. Any other type leaves both containers
         // as they were.
         if (Singleton<DailyMissionController>.I.currentMission.type == DAILY_MISSION_TYPE.EAT_FOOD )
         {
             
             foodMissionTypeContainer.SetActive(true);
             minigameMissionTypeContainer.SetActive(false);
             
             // texto , etc
             if (Singleton<DailyMissionController>.I.IsCurrentMissionAccomplished())
             {
                 
                 // An accomplished mission disables the shortcut button and halves the panel's
                 // opacity, but the panel stays visible.
                 foodMissionTypeContainer.GetComponent<Button>().interactable = false;
                 foodMissionTypeContainer.GetComponent<CanvasGroup>().alpha = 0.5f;
                 foodTitle.text = GameObjectTranslator.i18n("DailyMission.MissionAccomplished");
               
             }
             else
             {
                 
                 // Shows the remaining count, valueToReach minus currentValue, so a target of 10
                 // with 4 done gives 6. The food name is looked up by idFood. List.Find returns
                 // null when no product has that id, and reading nameKey then throws.
                 foodTitle.text = String.Format(GameObjectTranslator.i18n("DailyMission.FoodType.Title"), Singleton<DailyMissionController>.I.currentMission.valueToReach - Singleton<DailyMissionController>.I.currentMission.currentValue, GameObjectTranslator.i18n( Singleton<ProductController>.I.productsFood.Find(x => x.id == Singleton<DailyMissionController>.I.currentMission.idFood).nameKey));   
                 foodMissionTypeContainer.GetComponent<Button>().interactable = true;
                 foodMissionTypeContainer.GetComponent<CanvasGroup>().alpha = 1;
             }

             // The path is the consumables folder plus the product's imageName. Resources.Load
             // returns null when nothing is there, leaving the Image without a sprite.
             foodToEat.sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/ConsumableObjects/"+Singleton<ProductController>.I.productsFood.Find(x => x.id == Singleton<DailyMissionController>.I.currentMission.idFood).imageName);
             
         }
         else if (Singleton<DailyMissionController>.I.currentMission.type == DAILY_MISSION_TYPE.MINIGAME_GAMES_PLAYED )
         {
             
             foodMissionTypeContainer.SetActive(false);
             minigameMissionTypeContainer.SetActive(true);

             // texto , etc
             if (Singleton<DailyMissionController>.I.IsCurrentMissionAccomplished())
             {
                 
                 minigameMissionTypeContainer.GetComponent<Button>().interactable = false;
                 minigameMissionTypeContainer.GetComponent<CanvasGroup>().alpha = 0.5f;
                 minigameTitle.text = GameObjectTranslator.i18n("DailyMission.MissionAccomplished");
                 
             }
             else
             {
                 
                 // Same remaining-count text as the food case, but the name comes from the
                 // minigame found by idMinigame.
                 minigameTitle.text = String.Format(GameObjectTranslator.i18n("DailyMission.GamesPlayedType.Title"), Singleton<DailyMissionController>.I.currentMission.valueToReach - Singleton<DailyMissionController>.I.currentMission.currentValue, GameObjectTranslator.i18n(Singleton<MinigameDataController>.I.minigames.Find(x => x.id == Singleton<DailyMissionController>.I.currentMission.idMinigame).nameKey));
                 minigameMissionTypeContainer.GetComponent<Button>().interactable = true;
                 minigameMissionTypeContainer.GetComponent<CanvasGroup>().alpha = 1;

             }
             
             minigameIcon.sprite = Resources.Load<Sprite>("Sprites/MiniGames/Icons/"+Singleton<MinigameDataController>.I.minigames.Find(x => x.id == Singleton<DailyMissionController>.I.currentMission.idMinigame).imageName);
                          
         }
         else if (Singleton<DailyMissionController>.I.currentMission.type == DAILY_MISSION_TYPE.MINIGAME_HIGH_SCORE )
         {
             
             foodMissionTypeContainer.SetActive(false);
             minigameMissionTypeContainer.SetActive(true);

             // texto , etc
             if (Singleton<DailyMissionController>.I.IsCurrentMissionAccomplished())
             {
                 
                 minigameMissionTypeContainer.GetComponent<Button>().interactable = false;
                 minigameTitle.text = GameObjectTranslator.i18n("DailyMission.MissionAccomplished");
                 minigameMissionTypeContainer.GetComponent<CanvasGroup>().alpha = 0.5f;
                 
             }
             else
             {
               
                 // Unlike the other types, this text shows valueToReach itself, the score to
                 // reach, not an amount remaining.
                 minigameTitle.text = String.Format(GameObjectTranslator.i18n("DailyMission.MinigameScoreType.Title"), Singleton<DailyMissionController>.I.currentMission.valueToReach, GameObjectTranslator.i18n(Singleton<MinigameDataController>.I.minigames.Find(x => x.id == Singleton<DailyMissionController>.I.currentMission.idMinigame).nameKey));
                 minigameMissionTypeContainer.GetComponent<Button>().interactable = true;
                 minigameMissionTypeContainer.GetComponent<CanvasGroup>().alpha = 1;

             }
             
             
             minigameIcon.sprite = Resources.Load<Sprite>("Sprites/MiniGames/Icons/"+Singleton<MinigameDataController>.I.minigames.Find(x => x.id == Singleton<DailyMissionController>.I.currentMission.idMinigame).imageName);
             
             
             
         }
        
    }

    /// <summary>
    /// The reward depends only on the controller's day. Days 1 and 2 give a Price reward of (0, 5)
    /// and (0, 10). Days 3 to 5 give sticker packs with ids 1, 2 and 3. Any other day shows no
    /// popup but still marks the mission CLAIMED.
    /// </summary>
    public void CollectReward()
    {
        
        if (Singleton<DailyMissionController>.I.day == 1)
        {
            
            PopupRewardController.CreateWithReward(new Price(0, 5), TRANSACTION_TYPE.DAILY_MISSION_REWARD, GameObjectTranslator.i18n("DailyMission.RewardTitle"), null, false);
            
        }
        else if (Singleton<DailyMissionController>.I.day == 2)
        {
            
            PopupRewardController.CreateWithReward(new Price(0, 10), TRANSACTION_TYPE.DAILY_MISSION_REWARD, GameObjectTranslator.i18n("DailyMission.RewardTitle"), null, false);
            
        }
        else if (Singleton<DailyMissionController>.I.day == 3)
        {
            
            PopupStickersPackRewardController.CreateWithReward(Singleton<ProductController>.I.productsStickersPacks.Find(x => x.id == 1), 2, GameObjectTranslator.i18n("DailyMission.RewardTitle"), null);
            
        }
        else if (Singleton<DailyMissionController>.I.day == 4)
        {
                                
            PopupStickersPackRewardController.CreateWithReward(Singleton<ProductController>.I.productsStickersPacks.Find(x => x.id == 2), 1, GameObjectTranslator.i18n("DailyMission.RewardTitle"), null);
            
        }
        else if (Singleton<DailyMissionController>.I.day == 5)
        {
            
            PopupStickersPackRewardController.CreateWithReward(Singleton<ProductController>.I.productsStickersPacks.Find(x => x.id == 3), 1, GameObjectTranslator.i18n("DailyMission.RewardTitle"), null);
            
        }
        
        // Set as soon as the popup is created, not when it closes.
        Singleton<DailyMissionController>.I.currentMission.status = DAILY_MISSION_STATUS.CLAIMED;

        // Redraws at once so the tile shows CLAIMED without waiting for the next one-second tick.
        Load();
        
    }

    public void OpenMinigame()
    {
        var productDictionary = new Dictionary<string, object>();
        productDictionary.Add("type","Minigame");
        // Both shortcuts send the same event name and differ only in the type parameter.
        AnalyticsEvent.Custom("DailyMissionShortCutPressed",
            productDictionary);
        Singleton<SceneLoader>.I.Load("MinigamesScene", null, true, false, null);
        
    }

    public void OpenFoodShop()
    {
        var productDictionary = new Dictionary<string, object>();
        productDictionary.Add("type","Food");
        AnalyticsEvent.Custom("DailyMissionShortCutPressed",
            productDictionary);
        
        Singleton<SceneLoader>.I.Load("FoodShopScene", null, true, false, null);
        
    }
    
    public override void GoBack()
    {
        // Returns to MainScene, with the two boolean flags swapped from those the shortcut scene
        // loads pass.
        Singleton<SceneLoader>.I.Load("MainScene", null, false, true, null);
    }
    
    
}
