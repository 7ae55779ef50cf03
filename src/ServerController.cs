/*
 * Sends every game request to one form-posting web service and hands the server's reply back as a
 * string through caller callbacks. Each public method pairs one SERVER_ACTION code with an
 * optional SimpleJSON payload, often read from the PlayerController and DailyMissionController
 * singletons, and passes both to SendRequest. SendRequest adds the fields shared by all requests,
 * sets a Basic Authorization header and starts WWWController coroutines on this component for the
 * timeout and the load itself. Results arrive later through onOkCallback or onErrorCallback, so
 * nothing is returned to the caller, and any ordering between requests is up to the callers and
 * their callbacks.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Accessed through Singleton&lt;ServerController&gt;; the StartCoroutine calls in SendRequest need
/// this instance to stay alive while a request is running.
/// </summary>
public class ServerController : Singleton<ServerController>
{
    // si es true conecta con el servidor de dev en caso contrario conecta con el de prod
    public const bool development = false;

    public const string serverHTTP = "http://";
    public const string serverUrlDev = "wsdev.game.example";
    public const string serverUrProd = "ws.game.example";

    public const string authUserDev = "YOUR_DEV_AUTH_USER";
    public const string authUserProd = "YOUR_PROD_AUTH_USER";

    public const string authPasswordDev = "YOUR_DEV_AUTH_PASSWORD";
    public const string authPasswordProd = "YOUR_PROD_AUTH_PASSWORD";

    public const string webServiceUrl = "/ws.php";

    /// <summary>
    /// The numeric values, not the order of members, are what reach the server: SendRequest casts
    /// the action to int, so SAVE_GAME goes out as the field action=100020. Members can be
    /// reordered freely, but changing a value changes the request the server receives.
    /// </summary>
    public enum SERVER_ACTION
    {
        /// <summary>
        /// Sent with a null payload, so the request carries only the common fields.
        /// </summary>
        LOGIN                                     = 100010,

        /// <summary>
        /// SAVE_GAME, LOAD_GAME and SEARCH_GAME_FROM_CLOUD are used by SaveGameOnCloud, LoadGame
        /// and SearchGameFromCloud.
        /// </summary>
        SAVE_GAME                                 = 100020,
        LOAD_GAME                                 = 100030,
        SEARCH_GAME_FROM_CLOUD                    = 100040,

        /// <summary>
        /// The two minigame ranking actions take an idMinigame in the payload; the global ranking
        /// takes none.
        /// </summary>
        LOAD_GLOBAL_RANKING                       = 100100,
        LOAD_MINIGAME_GLOBAL_RANKING              = 100110,
        LOAD_MINIGAME_DAILY_RANKING               = 100120,

        /// <summary>
        /// Used by UpdateMinigameStatus, the only action here whose payload mixes a nested object
        /// with a top-level field.
        /// </summary>
        UPDATE_MINIGAME_STATUS                    = 100130,

        /// <summary>
        /// EARN_GLOBAL_TROPHIES_PRIZE sits one above GET_GLOBAL_TROPHIES_PRIZE, so both keep the
        /// 100150 group.
        /// </summary>
        GET_TROPHIES                              = 100140,
        GET_GLOBAL_TROPHIES_PRIZE                 = 100150,
        EARN_GLOBAL_TROPHIES_PRIZE                = 100151,

        /// <summary>
        /// Read and acknowledge pair: GetMinigamesDailyRankingsResults fetches,
        /// SetMinigamesDailyRankingsResultsAsNotified marks them, both without a payload.
        /// </summary>
        GET_MINIGAMES_DAILY_RANKING_RESULTS       = 100160,

        SET_MINIGAMES_DAILY_RANKING_RESULTS_AS_NOTIFIED = 100161,

        /// <summary>
        /// All three blog write actions send the entry id as the string field idEntry.
        /// </summary>
        GET_BLOG_LAST_ENTRIES                     = 100170,
        SET_BLOG_NEW_LIKE                         = 100171,
        SET_BLOG_NEW_VIEW                         = 100172,
        SET_BLOG_NEW_SUBSCRIPTION                 = 100173,

        /// <summary>
        /// Payload built in SendFeedback from the player id plus caller-supplied text.
        /// </summary>
        SEND_FEEDBACK                             = 100180,

        /// <summary>
        /// GET_SERVER_TIME is requested with the timeout coroutine turned off.
        /// </summary>
        GET_DAILY_RECORD                          = 100190,
        GET_SERVER_TIME                           = 100200,

        /// <summary>
        /// Prize list is fetched with no payload, and a prize is claimed by idPrize.
        /// </summary>
        GET_SUBSCRIPTION_PRIZE                    = 100210,
        EARN_SUBSCRIPTION_PRIZE                   = 100220,

        /// <summary>
        /// Kept apart from the 1000xx game actions; RemoteDebugLog sends it with no timeout.
        /// </summary>
        DEBUG_LOG                                 = 110000,
    };

    #region Predicates
    /// <summary>
    /// These four shared predicates select entries whose exportedToServer flag is false, so
    /// SaveGameOnCloud only uploads records not yet sent. They only read the flag and never set it.
    /// </summary>
    private static Predicate<CashTransaction> cashTransactionExportedToServerPredicate = delegate(CashTransaction x) { return x.exportedToServer == false; };
    private static Predicate<BoughtDiamondsObject> boughtDiamondsExportedToServerPredicate = delegate(BoughtDiamondsObject x) { return x.exportedToServer == false; };
    private static Predicate<BoughtCoinsObject> boughtCoinsExportedToServerPredicate = delegate(BoughtCoinsObject x) { return x.exportedToServer == false; };
    private static Predicate<BoughtIAPObject> boughtIAPExportedToServerPredicate = delegate(BoughtIAPObject x) { return x.exportedToServer == false; };
    #endregion

    #region Variables
    /// <summary>
    /// Post target of every request built in SendRequest; its text is serverURL followed by the
    /// webServiceUrl path.
    /// </summary>
    private string wsURL = "http://ws.game.example/ws.php";
    /// <summary>
    /// Returned by GetServerURL for callers that need the host without the web service path.
    /// </summary>
    private string serverURL = "http://ws.game.example";
	/// <summary>
	/// Never sent as is: SendRequest sends the value Util.GetMD5 returns for it as the secureKey
	/// field.
	/// </summary>
	private string password = "YOUR_SECURE_KEY_PASSWORD";
    /// <summary>
    /// Sent as the clientVersion field on every request, so the server can tell builds apart.
    /// </summary>
    public int clientVersion = 3;
    /// <summary>
    /// Seconds passed to WWWController.StartTimeOut; requests made with disableTimeout set never
    /// use it.
    /// </summary>
    private float connectionTimeout = 15f; //in seconds

    /// <summary>
    /// Public and mutable; SendRequest builds its headers from the form rather than from this
    /// dictionary.
    /// </summary>
    public Dictionary<string, string> hsHeader = new Dictionary<string, string> ();    
    #endregion

    /// <summary>
    /// Host part only, without the /ws.php path.
    /// </summary>
    public string GetServerURL ()
    {
        return serverURL;
    }

    /// <summary>
    /// Same URL SendRequest posts to.
    /// </summary>
    public string GetServerWebServiceURL ()
    {
        return wsURL;
    }

    /// <summary>
    /// Builds one form post and starts it without waiting: control returns at once and the result
    /// comes only through the callbacks. disableFeedbackFromServer and handleDisconnectionManually
    /// are passed through unchanged to WWWController.Load, and disableTimeout decides whether a
    /// timeout coroutine is started at all.
    /// </summary>
    void SendRequest (SERVER_ACTION action, SimpleJSON.JSONObject data, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null, bool disableTimeout = false, bool disableFeedbackFromServer = false, bool handleDisconnectionManually = true)
    {
        // A new form per call, so fields from one request never leak into another.
        WWWForm form = new WWWForm ();
        
        // The enum is cast to its integer code; the name is never sent.
        form.AddField ("action", (int)action);
        // Key derived from password on each call rather than cached.
        form.AddField ("secureKey", Util.GetMD5 (password));
        // uid and id are read from PlayerController at send time, so a request queued before login
        // carries whatever values the player has then.
        form.AddField ("uid", Singleton<PlayerController>.I.uid);
        form.AddField ("id", Singleton<PlayerController>.I.id);
        // Lets the server tell apart requests from different client builds.
        form.AddField ("clientVersion", clientVersion);
        // DateTime.Now is the device's local time, not UTC, formatted with a 24-hour clock and
        // zero padding, so 2 PM renders its hour as "14".
        form.AddField ("localLastConnection", DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss"));

        // With a null payload the data field is left out entirely and the action name is written
        // to the Unity log; an empty JSONObject, as LoadGame passes, still sends its serialized
        // form.
        if(data != null)
        {
            form.AddField("data", data.ToString());
        }
        else Debug.Log(action.ToString());


        // Starts from the headers the form itself reports, so the form's own content headers
        // travel with the added Authorization entry.
        Dictionary<string, string> headers = form.headers;

        // Basic scheme: the ASCII text user:password in Base64; for example the pair "a" and "b"
        // gives "a:b", which encodes to "YTpi", so the header would read "Basic YTpi".
        headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(authUserProd + ":" + authPasswordProd)));

        // One WWWController is shared by the timeout coroutine and the load coroutine, so both act
        // on the same object.
        WWWController w = new WWWController();
        // The timeout starts before the load; GetServerTime and RemoteDebugLog skip this branch.
        if(!disableTimeout)
            StartCoroutine(w.StartTimeOut(connectionTimeout));

        // Coroutines run on this component, so disabling or destroying it stops in-flight
        // requests.
        StartCoroutine(w.Load(wsURL, form.data, headers, onOkCallback, onErrorCallback, disableFeedbackFromServer, handleDisconnectionManually));
    }

    /// <summary>
    /// No payload: the server gets only the common fields such as uid, id and client version.
    /// </summary>
    public void Login (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        // Passing null means SendRequest also logs the action name locally.
        SendRequest (SERVER_ACTION.LOGIN, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// An empty payload rather than null, so a data field is posted and nothing is logged.
    /// </summary>
    public void LoadGame (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();

        SendRequest (SERVER_ACTION.LOAD_GAME, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Asks the server for a save tied to a cloud account id instead of the local uid.
    /// </summary>
    public void SearchGameFromCloud(UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();

        // Refreshes the stored Google Play id only when game services are ready; otherwise the
        // last stored value is sent.
        if (EasyMobile.GameServices.IsInitialized())
            Singleton<PlayerController>.I.googlePlayId = EasyMobile.GameServices.LocalUser.id;
        
        // The real id is stored on PlayerController first, so the editor override below changes
        // only the payload, not the player state.
        data["cloudId"] = Singleton<PlayerController>.I.googlePlayId;

        // * en editor provocamos que entre en 123 para poder hacer pruebas
        if (Application.isEditor)
            data["cloudId"] = "123";

        // The editor value above applies only inside the Unity editor; device builds send the real
        // id.
        SendRequest (SERVER_ACTION.SEARCH_GAME_FROM_CLOUD, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Serializes the whole local game state into one SAVE_GAME payload. Four purchase and
    /// transaction lists send only entries not yet exported, while the other lists, the daily
    /// mission, player and status blocks are sent in full every time.
    /// </summary>
    public void SaveGameOnCloud (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        // Nested paths such as data["device"]["deviceType"] are assigned directly, with no
        // explicit creation of the inner objects.
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        // Cached for the list sections; the later blocks read the singleton directly, which is the
        // same instance.
        PlayerController playerCtrl = Singleton<PlayerController>.I;

        // ** Device Data
        data["device"]["deviceType"]                = SystemInfo.deviceType.ToString();
        // Numeric SystemInfo values are converted to strings, so the server receives text for
        // every device field.
        data["device"]["deviceModel"]               = SystemInfo.deviceModel.ToString();
        data["device"]["deviceName"]                = SystemInfo.deviceName.ToString();
        data["device"]["operatingSystem"]           = SystemInfo.operatingSystem.ToString();
        data["device"]["processorType"]             = SystemInfo.processorType.ToString();
        data["device"]["processorFrequency"]        = SystemInfo.processorFrequency.ToString();
        data["device"]["processorCount"]            = SystemInfo.processorCount.ToString();
        data["device"]["systemMemorySize"]          = SystemInfo.systemMemorySize.ToString();
        data["device"]["graphicsMemorySize"]        = SystemInfo.graphicsMemorySize.ToString();

        // ** PlayerCashTransactions
        int j = 0;

        // FindAll returns a new list, so indexes below run over filtered entries only. For
        // example, five transactions with two already exported give three entries at indexes 0, 1
        // and 2.
        List<CashTransaction> filteredCashTransactions = playerCtrl.cashTransactions.FindAll(cashTransactionExportedToServerPredicate);

        // j is reset and incremented along with i, so each array starts at index 0; an empty list
        // writes nothing under its key.
        for (int i = 0; i < filteredCashTransactions.Count; i++)
        {
            // Enum type goes out as its name text, while the balances go out as numbers.
            data["playerCashTransactions"][j]["type"]                       = filteredCashTransactions[i].type.ToString();
            data["playerCashTransactions"][j]["coinsAmount"]                = filteredCashTransactions[i].coinsBalance;
            data["playerCashTransactions"][j]["diamondsAmount"]             = filteredCashTransactions[i].diamondsBalance;
            data["playerCashTransactions"][j]["date"]                       = filteredCashTransactions[i].date.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** PlayerBoughtDiamonds
        j = 0;

        // Only diamond purchases still flagged unexported are sent; exported ones are assumed to
        // be on the server already.
        List<BoughtDiamondsObject> filteredBoughtDiamonds = playerCtrl.boughtDiamonds.FindAll(boughtDiamondsExportedToServerPredicate);

        for (int i = 0; i < filteredBoughtDiamonds.Count; i++)
        {
            // The local id field is renamed idProductDiamonds in the payload; the other product
            // lists follow the same pattern with their own key names.
            data["playerBoughtDiamonds"][j]["idProductDiamonds"]            = filteredBoughtDiamonds[i].id;
            data["playerBoughtDiamonds"][j]["boughtDate"]                   = filteredBoughtDiamonds[i].boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** PlayerBoughtCoins
        j = 0;

        // Same unexported-only filtering as the diamond purchases.
        List<BoughtCoinsObject> filteredBoughtCoins = playerCtrl.boughtCoins.FindAll(boughtCoinsExportedToServerPredicate);

        for (int i = 0; i < filteredBoughtCoins.Count; i++)
        {
            data["playerBoughtCoins"][j]["idProductCoins"]                  = filteredBoughtCoins[i].id;
            data["playerBoughtCoins"][j]["boughtDate"]                      = filteredBoughtCoins[i].boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** PlayerProductsBought
        j = 0;

        // In-app purchases get the same unexported-only filtering, under the key playerBoughtIAP.
        List<BoughtIAPObject> filteredBoughtIapObj = playerCtrl.boughtIAP.FindAll(boughtIAPExportedToServerPredicate);

        for (int i = 0; i < filteredBoughtIapObj.Count; i++)
        {
            data["playerBoughtIAP"][j]["idProductIAP"]                      = filteredBoughtIapObj[i].id;
            data["playerBoughtIAP"][j]["boughtDate"]                        = filteredBoughtIapObj[i].boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** playerBoughtStickersPacks
        j = 0;
        // From here on the lists are not filtered: every item is sent on every save, so the server
        // receives the full current set.
        foreach (BoughtStickersPackObject item in playerCtrl.boughtStickersPacks)
        {
            data["playerBoughtStickersPacks"][j]["idProductStickersPack"]   = item.id;
            data["playerBoughtStickersPacks"][j]["currentQuantity"]         = item.currentQuantity;
            data["playerBoughtStickersPacks"][j]["cumulativeQuantity"]      = item.cumulativeQuantity;
            j++;
        }

        // ** playerBoughtClothes
        j = 0;
        // Equipped() is a method call, so the equipped state is computed at save time.
        foreach (BoughtClothesObject item in playerCtrl.boughtClothes)
        {
            data["playerBoughtClothes"][j]["idProductClothes"]              = item.id;
            // Booleans are sent as 1 or 0 here, unlike the player block where some flags are
            // assigned as booleans directly.
            data["playerBoughtClothes"][j]["equipped"]                      = (item.Equipped()? 1: 0);
            data["playerBoughtClothes"][j]["boughtDate"]                    = item.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** playerBoughtDecoration
        j = 0;
        foreach (BoughtDecorationObject item in playerCtrl.boughtDecoration)
        {
            data["playerBoughtDecoration"][j]["idProductDecoration"]        = item.id;
            data["playerBoughtDecoration"][j]["equipped"]                   = (item.Equipped()? 1: 0);
            data["playerBoughtDecoration"][j]["boughtDate"]                 = item.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** playerBoughtFarms
        j = 0;
        // Farms follow the same shape as clothes and decoration: id, equipped as 1 or 0, and the
        // purchase date.
        foreach (BoughtFarmObject item in playerCtrl.boughtFarms)
        {
            data["playerBoughtFarms"][j]["idProductFarm"]                   = item.id;
            data["playerBoughtFarms"][j]["equipped"]                        = (item.Equipped() ? 1 : 0);
            data["playerBoughtFarms"][j]["boughtDate"]                      = item.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** playerBoughtGardens
        j = 0;
        // Gardens add initialPlantDate and state on top of the usual purchase fields.
        foreach (BoughtGardenObject item in playerCtrl.boughtGardens)
        {
            data["playerBoughtGardens"][j]["idProductGarden"]               = item.id;
            data["playerBoughtGardens"][j]["equipped"]                      = (item.Equipped() ? 1 : 0);
            data["playerBoughtGardens"][j]["boughtDate"]                    = item.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
            // Uses the same date format as every other date in the payload.
            data["playerBoughtGardens"][j]["initialPlantDate"]              = item.initialPlantDate.ToString("yyyy-MM-dd HH:mm:ss");
            data["playerBoughtGardens"][j]["state"]                         = item.state;
            j++;
        }

        // ** playerDiscoveredMonsters
        j = 0;
        // Sent in full each save, with both the current amount and the total number of times
        // discovered.
        foreach (DiscoveredMonster item in playerCtrl.discoveredMonsters)
        {
            data["playerDiscoveredMonsters"][j]["idMonster"]               = item.id;
            data["playerDiscoveredMonsters"][j]["currentAmount"]           = item.currentAmount;
            data["playerDiscoveredMonsters"][j]["totalTimesAmount"]        = item.totalTimesAmount;
            data["playerDiscoveredMonsters"][j]["dateDiscovered"]          = item.discoveredDate.ToString("yyyy-MM-dd HH:mm:ss");
            j++;
        }

        // ** playerBoughtFood
        j = 0;
        // Food and potions send both the current and the cumulative quantity, so the server gets
        // the amount on hand and the running total.
        foreach (BoughtFoodObject item in playerCtrl.boughtFood)
        {
            data["playerBoughtFood"][j]["idProductFood"]                    = item.id;
            data["playerBoughtFood"][j]["cumulativeQuantity"]               = item.cumulativeQuantity;
            data["playerBoughtFood"][j]["currentQuantity"]                  = item.currentQuantity;
            j++;
        }

        // ** playerBoughtPotions
        j = 0;
        foreach (BoughtPotionObject item in playerCtrl.boughtPotions)
        {
            data["playerBoughtPotions"][j]["idProductPotion"]               = item.id;
            data["playerBoughtPotions"][j]["cumulativeQuantity"]            = item.cumulativeQuantity;
            data["playerBoughtPotions"][j]["currentQuantity"]               = item.currentQuantity;
            j++;
        }

        // ** playerAlbumSheetStatus
        j = 0;
        // Key names differ from the local fields: idAlbumSheet goes out as idStickersSheet.
        foreach (PlayerController.AlbumSheetStatus item in playerCtrl.albumSheetsStatus)
        {
            data["playerAlbumSheetStatus"][j]["idStickersSheet"]            = item.idAlbumSheet;
            data["playerAlbumSheetStatus"][j]["timesBurned"]                = item.timesBurned;
            j++;
        }
                  
        // ** playerStickerStatus
        j = 0;
        // One entry per sticker, with its quantity.
        foreach (PlayerController.StickerStatus item in playerCtrl.stickersStatus)
        {
            data["playerStickerStatus"][j]["idSticker"]                     = item.idSticker;
            data["playerStickerStatus"][j]["quantity"]                      = item.quantity;
            j++;
        }

        // ** dailyMission
        data["dailyMission"]["day"]                          = Singleton<DailyMissionController>.I.day;
        // Requires DailyMissionController to have a currentMission; every field below reads
        // through it.
        data["dailyMission"]["startDate"]                    = Singleton<DailyMissionController>.I.currentMission.startDate.ToString("yyyy-MM-dd HH:mm:ss");
        // Type and status are cast to int, so the server sees enum numbers rather than names.
        data["dailyMission"]["type"]                         = (int)Singleton<DailyMissionController>.I.currentMission.type;
        data["dailyMission"]["status"]                       = (int)Singleton<DailyMissionController>.I.currentMission.status;
        data["dailyMission"]["idMinigame"]                   = Singleton<DailyMissionController>.I.currentMission.idMinigame;
        data["dailyMission"]["currentValue"]                 = Singleton<DailyMissionController>.I.currentMission.currentValue;
        data["dailyMission"]["valueToReach"]                 = Singleton<DailyMissionController>.I.currentMission.valueToReach;
        data["dailyMission"]["idFood"]                       = Singleton<DailyMissionController>.I.currentMission.idFood;                  

        // ** player
        data["player"]["nick"]                               = Singleton<PlayerController>.I.Nick;
        // Coins, diamonds, exp and level are read through properties, so the values are what those
        // properties return at save time.
        data["player"]["coins"]                              = Singleton<PlayerController>.I.Coins;
        data["player"]["diamonds"]                           = Singleton<PlayerController>.I.Diamonds;
        data["player"]["exp"]                                = Singleton<PlayerController>.I.Exp;
        data["player"]["level"]                              = Singleton<PlayerController>.I.Level;
        data["player"]["dateOfBirth"]                        = Singleton<PlayerController>.I.dateOfBirth.ToString("yyyy-MM-dd HH:mm:ss");
        // Written here as 1 or 0; a later line assigns noAds again as a bool to the same key.
        data["player"]["noAds"]                              = (Singleton<PlayerController>.I.noAds ? 1 : 0);
        data["player"]["email"]                              = Singleton<PlayerController>.I.email;
        data["player"]["pushToken"]                          = Singleton<PlayerController>.I.pushToken;
        data["player"]["pushUserId"]                         = Singleton<PlayerController>.I.pushUserId;
        data["player"]["noAds"]                              = Singleton<PlayerController>.I.noAds;
        data["player"]["allMinigamesUnlocked"]               = Singleton<PlayerController>.I.allMinigamesUnlocked;
        data["player"]["subscribed"]                         = Singleton<PlayerController>.I.subscribed;

        // Same refresh of the Google Play id as in SearchGameFromCloud, done before the id is
        // written.
        if(EasyMobile.GameServices.IsInitialized())
            Singleton<PlayerController>.I.googlePlayId = EasyMobile.GameServices.LocalUser.id;
        
        // Stored value, written before the editor override so PlayerController keeps the real id.
        data["player"]["googlePlayId"]                       = Singleton<PlayerController>.I.googlePlayId;
        // Always sent as an empty string by this method.
        data["player"]["gameCenterId"]                       = string.Empty;

        data["player"]["email"]                              = Singleton<PlayerController>.I.email;

        // * en editor provocamos que entre en 123 para poder hacer pruebas
        if (Application.isEditor)
            data["player"]["googlePlayId"] = "123";

        // ** playerStatus
        data["playerStatus"]["currentRoom"]                  = (int)Singleton<PlayerController>.I.status.currentRoom;
        // Needs are read through properties such as Hunger and Energy, while isSick and isSleeping
        // are plain fields.
        data["playerStatus"]["hunger"]                       = Singleton<PlayerController>.I.status.Hunger;
        data["playerStatus"]["happiness"]                    = Singleton<PlayerController>.I.status.Happiness;
        data["playerStatus"]["energy"]                       = Singleton<PlayerController>.I.status.Energy;
        data["playerStatus"]["hygiene"]                      = Singleton<PlayerController>.I.status.Hygiene;
        data["playerStatus"]["isSick"]                       = Singleton<PlayerController>.I.status.isSick;
        data["playerStatus"]["isSleeping"]                   = Singleton<PlayerController>.I.status.isSleeping;
        data["playerStatus"]["expMultiplier"]                = Singleton<PlayerController>.I.status.ExpMultiplier;
        data["playerStatus"]["dailyMissionsCompleted"]       = Singleton<PlayerController>.I.status.dailyMissionsCompleted;
        data["playerStatus"]["dailyMissionsCyclesCompleted"] = Singleton<PlayerController>.I.status.dailyMissionsCyclesCompleted;

        // The payload is built entirely before sending; a change to player state after this call
        // is not included.
        SendRequest (SERVER_ACTION.SAVE_GAME, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// deviceInfo and message are passed through unchanged; the player id is sent both here and in
    /// the common id field.
    /// </summary>
    public void SendFeedback (string deviceInfo, string message, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();
        // Read from PlayerController at the moment the feedback is sent.
        data["idPlayer"] = Singleton<PlayerController>.I.id;
        data["deviceInfo"] = (deviceInfo);
        data["message"] = (message);

        SendRequest (SERVER_ACTION.SEND_FEEDBACK, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// No payload: the server picks the ranking from the common fields alone.
    /// </summary>
    public void LoadGlobalRanking (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.LOAD_GLOBAL_RANKING, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// The only public method that sets disableTimeout positionally, by the bare true below.
    /// </summary>
    public void GetServerTime (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        // The fifth argument is disableTimeout, so no timeout coroutine is started for this
        // request.
        SendRequest (SERVER_ACTION.GET_SERVER_TIME, null, onOkCallback, onErrorCallback, true, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Ids are sent as strings; the daily and global ranking requests differ only in their action
    /// code.
    /// </summary>
    public void LoadMinigameDailyRanking (int idMinigame, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        // ToString turns the id into text, so 7 is sent as "7".
        data["idMinigame"] = idMinigame.ToString ();

        SendRequest (SERVER_ACTION.LOAD_MINIGAME_DAILY_RANKING, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Same payload as LoadMinigameDailyRanking, sent with the global action code.
    /// </summary>
    public void LoadMinigameGlobalRanking (int idMinigame, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        data["idMinigame"] = idMinigame.ToString ();

        SendRequest (SERVER_ACTION.LOAD_MINIGAME_GLOBAL_RANKING, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// No payload; the player is identified only by the common fields.
    /// </summary>
    public void GetTrophies (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.GET_TROPHIES, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    public void GetGlobalTrophiesPrize (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.GET_GLOBAL_TROPHIES_PRIZE, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Lists available prizes; claiming one goes through EarnSubscriptionPrize with its id.
    /// </summary>
    public void GetSubscriptionPrize (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.GET_SUBSCRIPTION_PRIZE, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// idPrize is sent as a string, matching EarnGlobalTrophiesPrize.
    /// </summary>
    public void EarnSubscriptionPrize(int idPrize, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();
        data["idPrize"] = idPrize.ToString();

        SendRequest(SERVER_ACTION.EARN_SUBSCRIPTION_PRIZE, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// like is an int sent as text; its meaning is left to the server.
    /// </summary>
    public void SetBlogNewLike (int idBlogEntry, int like, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        data["idEntry"] = idBlogEntry.ToString();
        // Converted with ToString like the entry id, so 1 goes out as "1".
        data["like"] = like.ToString();

        SendRequest (SERVER_ACTION.SET_BLOG_NEW_LIKE, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Only the entry id is sent; the viewer is identified by the common uid and id fields.
    /// </summary>
    public void SetBlogNewView (int idBlogEntry, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        data["idEntry"] = idBlogEntry.ToString();

        SendRequest (SERVER_ACTION.SET_BLOG_NEW_VIEW, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Same payload shape as SetBlogNewView, sent with the subscription action code.
    /// </summary>
    public void SetBlogNewSubscription (int idBlogEntry, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        data["idEntry"] = idBlogEntry.ToString();

        SendRequest (SERVER_ACTION.SET_BLOG_NEW_SUBSCRIPTION, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }
    
    /// <summary>
    /// No payload; how many entries are returned is decided by the server.
    /// </summary>
    public void GetBlogLastEntries(UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.GET_BLOG_LAST_ENTRIES, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Claims a global trophy prize by id; the prize list comes from GetGlobalTrophiesPrize.
    /// </summary>
    public void EarnGlobalTrophiesPrize (int idPrize, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject ();
        data["idPrize"] = idPrize.ToString ();

        SendRequest (SERVER_ACTION.EARN_GLOBAL_TROPHIES_PRIZE, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Sends one minigame id as text and returns that minigame's daily record through onOkCallback.
    /// </summary>
    public void GetDailyRecord (int idMinigame, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();
        data["idMinigame"] = idMinigame.ToString();

        SendRequest(SERVER_ACTION.GET_DAILY_RECORD, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Pairs with SetMinigamesDailyRankingsResultsAsNotified, which the caller sends once results
    /// have been shown.
    /// </summary>
    public void GetMinigamesDailyRankingsResults (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.GET_MINIGAMES_DAILY_RANKING_RESULTS, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// No payload: the server works out which results to mark from the common player fields.
    /// </summary>
    public void SetMinigamesDailyRankingsResultsAsNotified (UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SendRequest (SERVER_ACTION.SET_MINIGAMES_DAILY_RANKING_RESULTS_AS_NOTIFIED, null, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Sends one minigame's counters as a nested minigameStatus object plus a top-level
    /// idDailyEvent.
    /// </summary>
    public void UpdateMinigameStatus(MinigameStatus minigameStatus, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();

        // Numeric fields are assigned as numbers here, unlike the ranking methods, which convert
        // ids to strings.
        data["minigameStatus"]["idMinigame"] = minigameStatus.id;
        data["minigameStatus"]["gamesPlayed"] = minigameStatus.gamesPlayed;
        data["minigameStatus"]["totalScoreEarned"] = minigameStatus.totalScoreEarned;
        data["minigameStatus"]["totalCoinsEarned"] = minigameStatus.totalCoinsEarned;
        data["minigameStatus"]["globalRecordScore"] = minigameStatus.globalRecordScore;
        data["minigameStatus"]["totalExp"] = minigameStatus.totalExp;
        data["minigameStatus"]["level"] = minigameStatus.level;
        data["minigameStatus"]["dailyRecordScore"] = minigameStatus.dailyRecordScore;
        // Comes from a method call rather than a field, so the value is computed when the request
        // is built.
        data["minigameStatus"]["currentScore"] = minigameStatus.GetCurrentScore();
        // Placed beside minigameStatus rather than inside it, so the server reads it at the
        // payload's top level.
        data["idDailyEvent"] = GC.I().idDailyEvent;

        SendRequest(SERVER_ACTION.UPDATE_MINIGAME_STATUS, data, onOkCallback, onErrorCallback, handleDisconnectionManually: true);
    }

    /// <summary>
    /// Ships a text stream to the server under the DEBUG_LOG action.
    /// </summary>
    public void RemoteDebugLog(string stream, UnityAction<string> onOkCallback = null, UnityAction<string> onErrorCallback = null)
    {
        SimpleJSON.JSONObject data = new SimpleJSON.JSONObject();
        data["stream"] = stream;

        // Runs without a timeout, so a slow log upload is never cut off by connectionTimeout.
        SendRequest(SERVER_ACTION.DEBUG_LOG, data, onOkCallback, onErrorCallback, disableTimeout: true, disableFeedbackFromServer: false, handleDisconnectionManually: true);
    }
}
