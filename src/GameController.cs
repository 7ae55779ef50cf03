/*
 * Keeps app-wide game state for a Unity pet game: settings flags, "new item" id lists, tutorial
 * steps and timing values shared through the singleton. Save writes the disk game through
 * GamePersistController and then mirrors flags and lists into PlayerPrefs, and Load reads them
 * back in the same shape. A one-second tick keeps local and server time moving. The pause and
 * focus handlers cancel pending local notifications and schedule fresh ones by simulating the
 * pet's life ahead while the app is away. On return they replay the missed time through
 * LifeCycleController. Notification delays are pushed into a 9:00 to 21:00 local window.
 */
using UnityEngine;
using System.Collections.Generic;
using EazyTools.SoundManager;
using DG.Tweening;
using System;
using System.Linq;
using EasyMobile;
using Assets.SimpleAndroidNotifications;

/// <summary>
/// Static helpers below read through Singleton&lt;GameController&gt;.I, so they work for callers
/// that hold no reference to this component.
/// </summary>
public class GameController : Singleton<GameController>
{
    /* Tutorial control */
    public enum TUTORIAL_STEP
    {
        /// <summary>
        /// NONE is the only state in which Save proceeds. Load restores either NONE or
        /// STEP_000_INITIAL, never a later step.
        /// </summary>
        NONE = 0,
        STEP_000_INITIAL,
        STEP_001_FIRST_WORDS_A,
        STEP_001_FIRST_WORDS_B,
        STEP_001_FIRST_WORDS_C,
        STEP_002_FORCE_GO_TO_KITCHEN,
        STEP_003_MIMITOS_SAYS_A,
        STEP_003_MIMITOS_SAYS_B,
        STEP_004_FORCE_GO_TO_SHOP,
        STEP_005_FOOD_SHOP,
        STEP_006_MIMITOS_SAYS_A,
        STEP_006_MIMITOS_SAYS_B,
        STEP_006_MIMITOS_SAYS_C,
        STEP_007_RETURN_TO_KITCHEN,
        STEP_007_MIMITOS_SAYS,
        STEP_008_EAT,
        STEP_009_MIMITOS_SAYS_A,
        STEP_010_ITEM_REPAIRED,
        STEP_099_FINISHED
    }

    public enum TUTORIAL_EXTERIOR_STEP
    {
        /// <summary>
        /// This step is neither written nor read by Save and Load, so it starts at NONE on each run
        /// unless set elsewhere in the running game.
        /// </summary>
        NONE = 0,
        STEP_000_INITIAL,
        STEP_001_TALK_A,
        STEP_002_TALK_B,
        STEP_003_TALK_GARDEN,
        STEP_004_TALK_FARM,
        STEP_005_TALK_C,
        STEP_006_TALK_D,
        STEP_007_FINISHED
    }

    /// <summary>
    /// Tick moves this forward by one each second once it is above zero. While it is zero or below
    /// it stays untouched.
    /// </summary>
    public double serverTime;
    /// <summary>
    /// Overwritten on every tick from Util.LocalTime.
    /// </summary>
    public double localTime;

    public DateTime saveDate;

    /// <summary>
    /// Stamped when the app pauses or loses focus. On resume the time since this stamp is replayed,
    /// and then the stamp is moved to now.
    /// </summary>
    public DateTime lastDate;

    /// <summary>
    /// Default of 30, replaced by the MIN_TIME_BETWEEN_ADS value when ManageSettings runs.
    /// </summary>
    public int minTimeBetweenAds = 30;

    public DateTime initialPackDateFrom;
    public DateTime initialPackDateTo;

    public int nextDailyRanking;
    public int nextSubscriptionPrizes;

    public int idDailyEvent;

    public bool appIsPaused;

    #region SETTINGS

    public LOG_TYPE remoteLogLevel;

    #endregion

    public bool introViewed;
    public bool firstLoad;
    public bool subscriptionInfoAdvertised;
    public bool purchasesChecked;
    public bool purchasesRestored;

    public string imageBannerNewsURLes;
    public string imageBannerNewsURLen;

    public bool bannerUpdateAdvertised;
    public string dateTimeBannerAdvertised = string.Empty;

    public int careCount;

    public double elapsedTimeSinceLastSession;

    public string temporalNick;

    /// <summary>
    /// Save writes each of these id lists as a pipe-joined string, and Load splits it back. For
    /// example [3, 7, 12] is stored as "3|7|12". An empty list is stored as an empty string, which
    /// Load skips, so the list already in memory is kept.
    /// </summary>
    public List<int> newMinigames = new List<int>();
    public List<int> newClothes = new List<int>();
    public List<int> newDecorations = new List<int>();
    public List<int> newFood = new List<int>();
    public List<int> newFarms = new List<int>();
    public List<int> newGardens = new List<int>();
    public List<int> newMonsters = new List<int>();
    public List<int> newFences = new List<int>();
    public List<int> newHouses = new List<int>();
    public List<int> newGrasses = new List<int>();
    public List<int> newFountains = new List<int>();
    public List<int> newStickers = new List<int>();

    public int lastReadedBlogEntryId;

    public bool versionRated;
    /// <summary>
    /// Both start true. Load also sets them true when the firstTimeExterior key is missing from
    /// stored preferences.
    /// </summary>
    public bool firstTimeFarm = true;
    public bool firstTimeExterior = true;

    public bool musicEnabled = true;
    public bool sfxEnabled = true;

    public TUTORIAL_STEP currentTutorialStep;
    public TUTORIAL_EXTERIOR_STEP currentTutorialExteriorStep;

    public bool askForPushIOS;

    public GameController()
    {

    }
    /// <summary>
    /// Static guard that makes a Save call return at once while another Save is still running.
    /// </summary>
    public static bool isSaving = false;
    /// <summary>
    /// Static shortcuts that return the tutorial steps held by the singleton instance.
    /// </summary>
    public static TUTORIAL_STEP GetCurrentTutorialStep()
    {
        return Singleton<GameController>.I.currentTutorialStep;
    }
    public static TUTORIAL_EXTERIOR_STEP GetCurrentTutorialExteriorStep()
    {
        return Singleton<GameController>.I.currentTutorialExteriorStep;
    }
    void Start()
    {
        ScheduleTick();
    }

    void ScheduleTick()
    {
        // Tick is called by name right away and then repeated every second. Renaming Tick would
        // silently stop this repeating call.
        InvokeRepeating("Tick", 0f, 1f);
    }

    void Tick()
    {
        localTime = Util.LocalTime();

        // A server time of zero or below is left alone. Once it is positive it gains one second
        // per tick, matching the one-second repeat rate.
        if (serverTime > 0)
        {
            serverTime += 1;
        }
    }

    /// <summary>
    /// Persists the disk game and the preference keys, in that order. Load expects exactly these
    /// keys.
    /// </summary>
    public void Save()
    {
        Debug.Log("Try To Save");
        // Re-entrant calls end here with nothing written.
        if (isSaving)
            return;
        // While any tutorial step is active, nothing is written at all: neither the disk game nor
        // the preferences.
        if (currentTutorialStep != TUTORIAL_STEP.NONE)
            return;
        // The purchase check is started when purchasesChecked is false. That flag is not changed
        // by this method.
        if (!GC.I().purchasesChecked)
        {
            InAppPurchasing.CheckPurchases();
        }
        Debug.Log("Save");
        isSaving = true;
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

        // The disk game is written before the preferences are touched.
        GamePersistController.SaveGameToDisk();

        // Writing this key tells Load that at least one save has happened. Load treats an absent
        // key as a fresh install.
        PlayerPrefs.SetInt("firstLoad", 0);
        Singleton<GameController>.I.firstLoad = false;

        // Booleans are stored as 1 or 0. Load reads only the value 1 as true.
        PlayerPrefs.SetInt("music", GC.I().musicEnabled ? 1 : 0);
        PlayerPrefs.SetInt("sfx", GC.I().sfxEnabled ? 1 : 0);

        // Stored as 0 for NONE and 1 for any other step. Load maps 0 back to NONE and anything
        // else to STEP_000_INITIAL.
        PlayerPrefs.SetInt("currentTutorialStep", GC.I().currentTutorialStep == TUTORIAL_STEP.NONE ? 0 : 1);
        PlayerPrefs.SetInt("versionRated", GC.I().versionRated ? 1 : 0);
        PlayerPrefs.SetInt("askForPushIOS", GC.I().askForPushIOS ? 1 : 0);
        PlayerPrefs.SetInt("introViewed", GC.I().introViewed ? 1 : 0);
        PlayerPrefs.SetInt("firstTimeFarm", GC.I().firstTimeFarm ? 1 : 0);
        PlayerPrefs.SetInt("firstTimeExterior", GC.I().firstTimeExterior ? 1 : 0);

        PlayerPrefs.SetInt("purchasesChecked", GC.I().purchasesChecked ? 1 : 0);
        PlayerPrefs.SetInt("purchasesRestored", GC.I().purchasesRestored ? 1 : 0);
        PlayerPrefs.SetInt("subscriptionInfoAdvertised", GC.I().subscriptionInfoAdvertised ? 1 : 0);

        PlayerPrefs.SetInt("bannerUpdateAdvertised", GC.I().bannerUpdateAdvertised ? 1 : 0);
        PlayerPrefs.SetString("bannerUpdateDatetimeAdvertised", GC.I().dateTimeBannerAdvertised != string.Empty ? GC.I().dateTimeBannerAdvertised : string.Empty);

        // Each list is converted to strings and joined with '|'. The separator must match the
        // split in Load.
        PlayerPrefs.SetString("newFood", string.Join("|", newFood.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newDecorations", string.Join("|", newDecorations.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newClothes", string.Join("|", newClothes.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newMinigames", string.Join("|", newMinigames.ConvertAll(i => i.ToString()).ToArray()));


        PlayerPrefs.SetString("newFarms", string.Join("|", newFarms.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newGardens", string.Join("|", newGardens.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newMonsters", string.Join("|", newMonsters.ConvertAll(i => i.ToString()).ToArray()));

        PlayerPrefs.SetString("newFences", string.Join("|", newFences.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newHouses", string.Join("|", newHouses.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newGrasses", string.Join("|", newGrasses.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newFountains", string.Join("|", newFountains.ConvertAll(i => i.ToString()).ToArray()));
        PlayerPrefs.SetString("newStickers", string.Join("|", newStickers.ConvertAll(i => i.ToString()).ToArray()));


        // Load ignores a stored value of zero and keeps the id it already holds.
        PlayerPrefs.SetInt("lastReadedBlogEntryId", lastReadedBlogEntryId);

        // Flushes all pending PlayerPrefs writes to storage in a single step.
        PlayerPrefs.Save();

        isSaving = false;
        sw.Stop();
        Debug.Log("Elapsed time to Save Game:" + sw.ElapsedMilliseconds);
    }

    public static bool isLoading = false;

    /// <summary>
    /// Restores the disk game, then the preference flags, the tutorial step, the id lists and the
    /// blog id. The statics isLoading and isSaving keep it from running twice at once.
    /// </summary>
    public void Load()
    {
        if (isLoading)
            return;
        isLoading = true;

        // The disk game is loaded before any preference keys are read.
        GamePersistController.LoadGameFromDisk();

        // No firstLoad key means Save has never completed, so the flags get default values instead
        // of being read from preferences.
        if (!PlayerPrefs.HasKey("firstLoad"))
        {
            Singleton<GameController>.I.firstLoad = true;

            GC.I().musicEnabled = true;
            GC.I().sfxEnabled = true;

            GC.I().versionRated = false;
            GC.I().askForPushIOS = false;

            GC.I().introViewed = false;

            GC.I().purchasesChecked = false;
            GC.I().purchasesRestored = false;
        }
        else
        {
            // Each flag becomes true only when the stored int is exactly 1. PlayerPrefs.GetInt
            // returns 0 for a missing key, so an absent flag reads as false.
            if (PlayerPrefs.GetInt("music") == 1)
            {
                GC.I().musicEnabled = true;
            }
            else
            {
                GC.I().musicEnabled = false;
            }

            if (PlayerPrefs.GetInt("sfx") == 1)
            {
                GC.I().sfxEnabled = true;
            }
            else
            {
                GC.I().sfxEnabled = false;
            }

            if (PlayerPrefs.GetInt("versionRated") == 1)
            {
                GC.I().versionRated = true;
            }
            else
            {
                GC.I().versionRated = false;
            }

            if (PlayerPrefs.GetInt("askForPushIOS") == 1)
            {
                GC.I().askForPushIOS = true;
            }
            else
            {
                GC.I().askForPushIOS = false;
            }

            if (PlayerPrefs.GetInt("introViewed") == 1)
            {
                GC.I().introViewed = true;
            }
            else
            {
                GC.I().introViewed = false;
            }

            if (PlayerPrefs.GetInt("purchasesChecked") == 1)
            {
                GC.I().purchasesChecked = true;
            }
            else
            {
                GC.I().purchasesChecked = false;
            }

            if (PlayerPrefs.GetInt("purchasesRestored") == 1)
            {
                GC.I().purchasesRestored = true;
            }
            else
            {
                GC.I().purchasesRestored = false;
            }

            if (PlayerPrefs.GetInt("subscriptionInfoAdvertised") == 1)
            {
                GC.I().subscriptionInfoAdvertised = true;
            }
            else
            {
                GC.I().subscriptionInfoAdvertised = false;
            }

            if (PlayerPrefs.GetInt("bannerUpdateAdvertised") == 1)
            {
                GC.I().bannerUpdateAdvertised = true;
            }
            else
            {
                GC.I().bannerUpdateAdvertised = false;
            }

            // A non-empty stored value is copied as it is. Otherwise the field is cleared to an
            // empty string.
            if (PlayerPrefs.GetString("bannerUpdateDatetimeAdvertised") != string.Empty)
            {
                GC.I().dateTimeBannerAdvertised = PlayerPrefs.GetString("bannerUpdateDatetimeAdvertised");
            }
            else
            {
                GC.I().dateTimeBannerAdvertised = string.Empty;
            }

            // Stored data that lacks this key gets both first-time flags set to true and an
            // immediate Save. That Save only writes when no tutorial step is active.
            if (!PlayerPrefs.HasKey("firstTimeExterior"))
            {
                GC.I().firstTimeFarm = true;
                GC.I().firstTimeExterior = true;
                GC.I().Save();
            }
            else
            {
                if (PlayerPrefs.GetInt("firstTimeFarm") == 1)
                {
                    GC.I().firstTimeFarm = true;
                }
                else
                {
                    GC.I().firstTimeFarm = false;
                }

                if (PlayerPrefs.GetInt("firstTimeExterior") == 1)
                {
                    GC.I().firstTimeExterior = true;
                }
                else
                {
                    GC.I().firstTimeExterior = false;
                }
            }
        }

        // A missing key reads as 0 and maps to NONE. Any nonzero value maps to STEP_000_INITIAL.
        GC.I().currentTutorialStep = PlayerPrefs.GetInt("currentTutorialStep") == 0 ? TUTORIAL_STEP.NONE : TUTORIAL_STEP.STEP_000_INITIAL;

        var readedNewFood = PlayerPrefs.GetString("newFood");

        if (readedNewFood != string.Empty)
        {
            // The stored string is split on '|' and each piece is parsed, so "3|7|12" becomes [3,
            // 7, 12]. A piece that is not a number makes int.Parse throw.
            GC.I().newFood = PlayerPrefs.GetString("newFood").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewDecorations = PlayerPrefs.GetString("newDecorations");

        if (readedNewDecorations != string.Empty)
        {
            GC.I().newDecorations = PlayerPrefs.GetString("newDecorations").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewFarms = PlayerPrefs.GetString("newFarms");

        if (readedNewFarms != string.Empty)
        {
            GC.I().newFarms = PlayerPrefs.GetString("newFarms").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewGardens = PlayerPrefs.GetString("newGardens");

        if (readedNewGardens != string.Empty)
        {
            GC.I().newGardens = PlayerPrefs.GetString("newGardens").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewMonsters = PlayerPrefs.GetString("newMonsters");

        if (readedNewMonsters != string.Empty)
        {
            GC.I().newMonsters = PlayerPrefs.GetString("newMonsters").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewFences = PlayerPrefs.GetString("newFences");

        if (readedNewFences != string.Empty)
        {
            GC.I().newFences = PlayerPrefs.GetString("newFences").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewHouses = PlayerPrefs.GetString("newHouses");

        if (readedNewHouses != string.Empty)
        {
            GC.I().newHouses = PlayerPrefs.GetString("newHouses").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewGrasses = PlayerPrefs.GetString("newGrasses");

        if (readedNewGrasses != string.Empty)
        {
            GC.I().newGrasses = PlayerPrefs.GetString("newGrasses").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }
        var readedNewFountains = PlayerPrefs.GetString("newFountains");
        if (readedNewFountains != string.Empty)
        {
            GC.I().newFountains = PlayerPrefs.GetString("newFountains").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }
        var readedNewStickers = PlayerPrefs.GetString("newStickers");
        if (readedNewStickers != string.Empty)
        {
            GC.I().newStickers = PlayerPrefs.GetString("newStickers").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewClothes = PlayerPrefs.GetString("newClothes");

        if (readedNewClothes != string.Empty)
        {
            GC.I().newClothes = PlayerPrefs.GetString("newClothes").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        var readedNewMinigames = PlayerPrefs.GetString("newMinigames");

        if (readedNewMinigames != string.Empty)
        {
            GC.I().newMinigames = PlayerPrefs.GetString("newMinigames").Split(new[] { '|' }).ToList().ConvertAll<int>(int.Parse);
        }

        // GetInt returns 0 when the key is missing. Zero keeps whatever id is already in memory.
        var readedLastReadedBlogEntryId = PlayerPrefs.GetInt("lastReadedBlogEntryId");

        if (readedLastReadedBlogEntryId != 0)
        {
            GC.I().lastReadedBlogEntryId = readedLastReadedBlogEntryId;
        }

        // Clears the guard so later Load calls can run again.
        isLoading = false;
    }

    /// <summary>
    /// Sets exportedToServer to true on every record in each of the player's shown lists where it
    /// was false. Records already marked are left unchanged. No data is sent or saved here.
    /// </summary>
    public void MarkAllElementsAsExported()
    {
        // FindAll builds a separate list of the matching items. Setting the flag during the loop
        // therefore does not change the collection being enumerated.
        foreach (var cashTransaction in Singleton<PlayerController>.I.cashTransactions.FindAll(x => (x.exportedToServer == false)))
        {
            cashTransaction.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtDiamonds.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtCoins.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtIAP.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtStickersPacks.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtClothes.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtDecoration.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtFarms.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtGardens.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.earnedFountains.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (var discoveredMonster in Singleton<PlayerController>.I.discoveredMonsters.FindAll(x => (x.exportedToServer == false)))
        {
            discoveredMonster.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtFood.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
        foreach (BoughtProductObject boughtData in Singleton<PlayerController>.I.boughtPotions.FindAll(x => (x.exportedToServer == false)))
        {
            boughtData.exportedToServer = true;
        }
    }

    /// <summary>
    /// Saves only when the player id is nonzero, which keeps a session without a player from
    /// writing empty data.
    /// </summary>
    void OnApplicationPause()
    {
        if (Singleton<PlayerController>.I.id != 0)
        {
            GC.I().Save();
        }
    }

    /// <summary>
    /// Handles both losing and regaining focus. It shares appIsPaused and lastDate with the pause
    /// handler below.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        // All pending and shown notifications are cancelled first, so the schedule made below
        // replaces the earlier ones instead of adding to them.
        NotificationManager.CancelAllDisplayed();
        NotificationManager.CancelAll();

        // Losing focus counts as paused.
        appIsPaused = !hasFocus;


        if (appIsPaused)
        {
            // The stamp is taken before scheduling, so the later replay starts from the moment the
            // app went away.
            lastDate = DateTime.Now;

            // Notifications are scheduled from the current pet state, before sounds are paused.
            ScheduleLocalNotifications();

            SoundManager.PauseAll();
        }
        else
        {
            // Regaining focus with a player id of zero or below does nothing, so no time is
            // replayed for a missing player.
            if (Singleton<PlayerController>.I.id > 0)
            {
                SoundManager.ResumeAll();

                Debug.Log("Elapsed Time from Focus:" + lastDate.ToString());

                // Example: leaving at 10:00:00 and returning at 10:05:00 gives 300 seconds, well
                // below the cap, so five minutes are replayed.
                var elapsedTime = DateTime.Now - lastDate;
                Debug.Log("ES:" + elapsedTime.TotalSeconds);


                //Max. time is about 15 days:
                //As lastDate is autosaved during app is paused, this means that a ForwardFromSaveDate is done in cascade
                // twice step;  onApplicationFocus + onApplicationPause
                // if we dont prevent this (to fix it); situation is:
                // Time is fw in FIRST CALL and LastDate is updated --> then worse SECOND CALL is made and sinces lastDate IS JUST UPDATED ON FW,
                // MORE time will be passed ON SECOND CALL
                //To fix it; only forward if time passed is less than 15 days once by call

                if (elapsedTime.TotalSeconds > 1314000)
                {
                    // 1314000 seconds is about 15.2 days. Past that limit lastDate is reset to
                    // now, so the forward call replays almost no time.
                    lastDate = DateTime.Now;
                }

                // Replays pet life from lastDate up to now. It runs only for a registered player,
                // meaning id > 0. The stamp moves to now, so the pause handler of the same resume
                // does not replay the time away again.
                Singleton<LifeCycleController>.I.ForwardFromSaveDate(lastDate, false);
                lastDate = DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Follows the same steps as the focus handler, but uses Unity's pause flag directly instead of
    /// its inverse.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        NotificationManager.CancelAllDisplayed();
        NotificationManager.CancelAll();

        // The last of the two handlers to run sets the final value of this shared flag.
        appIsPaused = pauseStatus;

        if (appIsPaused)
        {
            lastDate = DateTime.Now;

            ScheduleLocalNotifications();
         
            SoundManager.PauseAll();
        }
        else
        {
            if (Singleton<PlayerController>.I.id > 0)
            {
                SoundManager.ResumeAll();

                Debug.Log("Elapsed Time from Pause:" + lastDate.ToString());

                var elapsedTime = DateTime.Now - lastDate;
                Debug.Log("ES2:" + elapsedTime.TotalSeconds);


                //Max. time is about 15 days:
                //As lastDate is autosaved during app is paused, this means that a ForwardFromSaveDate is done in cascade
                // twice step;  onApplicationFocus + onApplicationPause
                // if we dont prevent this (to fix it); situation is:
                // Time is fw in FIRST CALL and LastDate is updated --> then worse SECOND CALL is made and sinces lastDate IS JUST UPDATED ON FW,
                // MORE time will be passed ON SECOND CALL
                //To fix it; only forward if time passed is less than 15 days once by call

                if (elapsedTime.TotalSeconds > 1314000)
                {
                    lastDate = DateTime.Now;    
                }

                // Replays pet life from lastDate for a registered player. It mirrors the focus
                // path, moving the stamp to now for the focus handler.
                Singleton<LifeCycleController>.I.ForwardFromSaveDate(lastDate, false);
                lastDate = DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Sends up to five local notifications: garden ready, sick or angry, hunger, and sleep
    /// finished. Hunger and sleep times come from running the life cycle forward in simulation. It
    /// does nothing for a player id of zero.
    /// </summary>
    void ScheduleLocalNotifications()
    {
        bool bHungerAdvertised = false;
        bool bSleepAdvertised = false;

        if (Singleton<PlayerController>.I.id != 0)
        {
            // Only the equipped garden is checked, and only when its state is PLANTED.
            BoughtGardenObject currentGarden = Singleton < PlayerController >.I.boughtGardens.Find(x => (x.equipped == true));
            if (currentGarden != null  && currentGarden.state == (int)GardenController.GARDEN_STATE.PLANTED)
            {
                // Ready time in seconds is the plant date in seconds plus timeCollect hours. For
                // example, a plant date of T with a timeCollect of 2 gives T + 7200.
                double state_0_optim_time = currentGarden.initialPlantDate.Ticks / (double)TimeSpan.TicksPerSecond +
                    (Singleton<ProductController>.I.productsGardens.Find(x => (x.id == currentGarden.id)).timeCollect * 3600.0f);

                // Seconds left until the garden is ready, measured from now. The notification is
                // set 30 seconds past that point and then moved into the daytime window.
                double elapsedTimeToCollect = state_0_optim_time - DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond;
                NotificationManager.SendWithAppIcon(GetNextLocalOptimTimeFromTimeSpan(TimeSpan.FromSeconds(elapsedTimeToCollect + 30)),
                    GameObjectTranslator.i18n("Notification.Garden.Title"),
                    GameObjectTranslator.i18n("Notification.Garden.Text"),
                    new Color(1, 0, 0),
                    NotificationIcon.Message);
            }

            // Sick takes precedence. The angry notification is only considered when the pet is not
            // sick. Both fire after 300 seconds, adjusted to the window.
            if (Singleton<PlayerController>.I.status.isSick)
            {
                NotificationManager.SendWithAppIcon(GetNextLocalOptimTimeFromTimeSpan(TimeSpan.FromSeconds(300)),
                                                        String.Format(GameObjectTranslator.i18n("Notification.Sick.Title"), Singleton<PlayerController>.I.Nick),
                                                        String.Format(GameObjectTranslator.i18n("Notification.Sick.Text"), Singleton<PlayerController>.I.Nick),
                                                        new Color(1, 0, 0),
                                                        NotificationIcon.Bell);
            }
            else
            {
                if (Singleton<PlayerController>.I.status.currentCharacterStatus == CHARACTER_STATUS.ANGRY)
                {
                    NotificationManager.SendWithAppIcon(GetNextLocalOptimTimeFromTimeSpan(TimeSpan.FromSeconds(300)),
                                                        String.Format(GameObjectTranslator.i18n("Notification.Angry.Title"), Singleton<PlayerController>.I.Nick),
                                                        String.Format(GameObjectTranslator.i18n("Notification.Angry.Text"), Singleton<PlayerController>.I.Nick),
                                                        new Color(1, 0, 0),
                                                        NotificationIcon.Clock);
                }
            }

            // Must run before the simulation ticks so they work on the simulated values rather
            // than the live status.
            Singleton<LifeCycleController>.I.PrepareForSimulate();

            double elapsedTimeFromEachCall = 0;
            // Covers 259200 seconds, which is 72 hours, in steps of lifeCycleWhereAppIsClosed. For
            // example, a step of 60 gives up to 4320 ticks.
            for (int i = 0; i < (259200f / Singleton<LifeCycleController>.I.lifeCycleWhereAppIsClosed); i++)
            {
                Singleton<LifeCycleController>.I.SimulateLifeCycleTick();

                // The first simulated tick at which hunger reaches zero or below sends one hunger
                // notification. Later ticks are ignored because of the flag.
                if (Singleton<PlayerController>.I.status.simulatedHunger <= 0) //Hungry!
                {
                    if (!bHungerAdvertised)
                    {
                        bHungerAdvertised = true;
                        NotificationManager.SendWithAppIcon(GetNextLocalOptimTimeFromTimeSpan(TimeSpan.FromSeconds(elapsedTimeFromEachCall + 30)),
                                                            String.Format(GameObjectTranslator.i18n("Notification.Hunger.Title"), Singleton<PlayerController>.I.Nick),
                                                            String.Format(GameObjectTranslator.i18n("Notification.Hunger.Text"), Singleton<PlayerController>.I.Nick),
                                                            new Color(1, 0, 0),
                                                            NotificationIcon.Biohazard);
                    }
                }


                // Fires once, on the first tick where simulated energy reaches the maximum while
                // the pet is sleeping.
                if (Singleton<PlayerController>.I.status.simulatedEnergy >= PlayerController.Status.MAX_VALUE && Singleton<PlayerController>.I.status.isSleeping)//Sleep 100%
                { 
                    if (!bSleepAdvertised)
                    {
                        bSleepAdvertised = true;
                        NotificationManager.SendWithAppIcon(GetNextLocalOptimTimeFromTimeSpan(TimeSpan.FromSeconds(elapsedTimeFromEachCall + 30)),
                                                            String.Format(GameObjectTranslator.i18n("Notification.Sleep.Title")
                                                            , Singleton<PlayerController>.I.Nick),                                     String.Format(GameObjectTranslator.i18n("Notification.Sleep.Text"), Singleton<PlayerController>.I.Nick),
                                                            new Color(1, 0, 0),
                                                            NotificationIcon.Cloud);
                    }
                }
                // The offset is added after the checks, so a hit on tick i is scheduled at i steps
                // plus 30 seconds. For example, tick 0 gives 30 seconds.
                elapsedTimeFromEachCall += (Singleton<LifeCycleController>.I.lifeCycleWhereAppIsClosed);

                // Once both notifications are sent, the rest of the simulation is skipped.
                if (bHungerAdvertised && bSleepAdvertised)
                {
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Returns a delay that lands between 9:00 and 21:00 local time, both ends included, by adding
	/// whole hours. It tries at most 24 times. Example: at 20:30 a one-hour delay targets 21:30,
	/// which is too late, so twelve hours are added to reach 09:30, and 13 hours is returned.
	/// </summary>
	public TimeSpan GetNextLocalOptimTimeFromTimeSpan(TimeSpan seconds)
	{
		for (int i = 0; i < 24; i++) //24 = 2 days max!
		{
			// DateTime.Now is read again on each pass, so the window is measured against the
			// current clock.
			DateTime targetNow = DateTime.Now + seconds;

			// The 9:00 and 21:00 bounds are taken on the target's own calendar day, not today's.
			if (DateTime.Compare(DateTime.Now + seconds, new DateTime(targetNow.Year, targetNow.Month, targetNow.Day, 9, 0, 0))  < 0 ||  
                DateTime.Compare(DateTime.Now + seconds, new DateTime(targetNow.Year, targetNow.Month, targetNow.Day, 21, 0, 0))  > 0 )
			{
				// Each miss pushes the delay one hour further.
				seconds = TimeSpan.FromSeconds(seconds.TotalSeconds + (60 * 60));
			}
			else
			{
				return seconds;
			}
		}
		// After 24 misses the last shifted delay is returned as it is, even if it still falls
		// outside the window.
		return seconds;
	}

    /// <summary>
    /// Callback that only writes a log line. It ignores the result string.
    /// </summary>
    private static void OnPushDataSendedToServer(string result)
    {
        Debug.Log("Push Data registered on Server");
    }

    /// <summary>
    /// Copies three integer settings from the JSON node into the matching fields. Any other keys in
    /// the node are not read.
    /// </summary>
    public void ManageSettings(SimpleJSON.JSONNode settings)
    {
        minTimeBetweenAds = settings["MIN_TIME_BETWEEN_ADS"].AsInt;
        nextDailyRanking = settings["NEXT_DAILY_RANKINGS"].AsInt;
        nextSubscriptionPrizes = settings["NEXT_SUBSCRIPTION_PRIZES"].AsInt;
    }
}
