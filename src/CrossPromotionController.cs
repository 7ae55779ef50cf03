/*
 * Fetches a cross-promotion offer and any pending reward from a web service, then downloads the
 * promotion's banner image. DownloadPromotionsFromServer posts a request through
 * SendRequestCrossAds, parses the JSON reply into currentPromotion and pendingReward, and sets the
 * flags that callers poll through ExistsPromotion, ExistsReward and IsBannerDownloaded. The banner
 * download starts only once currentPromotion is filled, because LoadImageAsync writes its texture
 * into that object. The time a promotion was last shown is kept in PlayerPrefs as a fixed-format,
 * invariant-culture string and is read back with the same format.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Text;

public class CrossPromotionController : Singleton<CrossPromotionController> {
	
	// Cross Ads version 2 web service URL
	public const string crossAdsUrl 					= "http://crossads.example";
	public const string crossAdsWebServiceUrl			= "/ws.php";
	public const string crossAdsAuthUser 				= "crossadv2Client";
	public const string crossAdsAuthPassword 			= "<cross-ads-password>";

	public CrossPromotionObject currentPromotion;
	public CrossPromotionRewardObject pendingReward;
	public string lastCrossAdAdvertisedDate;

	/// <summary>
	/// These flags stay false until a reply is parsed. Each reply overwrites them, and
	/// CrossAdsSetRewardAsEarned clears existReward.
	/// </summary>
	bool existPromotion = false;
	bool existReward = false;

	#region Public Methods

	public void DownloadPromotionsFromServer(){
		CrossAdsGetPromotionsAndRewards(
			(string response) => {

				JSONNode json = JSON.Parse(response);
				JSONNode reward = json["reward"];
				JSONNode promotion = json["promotion"];



				// When the reply carries no promotion node, existPromotion is reset and the
				// previous currentPromotion object is left in place.
				if(promotion != null){
					currentPromotion = new CrossPromotionObject{
						idPromotion = (int)promotion["id"],
						appStoreGameDestinationId = promotion["appStoreGameDestinationId"],
						bannerImageName = promotion["bannerImageName"],
						googlePlayGameDestinationId = promotion["googlePlayGameDestinationId"],
						idGameDestination = (int)promotion["idGameDestination"],
						premiumPrize = (int)promotion["premiumPrize"],
						standarPrize = (int)promotion["standarPrize"],
						premiumPrizeChance = (int)promotion["premiumPrizeChance"],
					};
					// The coroutine reads currentPromotion.bannerImageName, so it must start after
					// the assignment above. existPromotion becomes true before the banner arrives,
					// so callers also check IsBannerDownloaded.
					StartCoroutine(DownloadBanner());
					existPromotion = true;
				}else{
					existPromotion = false;
				}

				if(reward != null){
					pendingReward = new CrossPromotionRewardObject{
						idReward = (int)reward["id"],
						premiumPrize = (int)reward["premiumPrize"],
						standarPrize = (int)reward["standarPrize"],
					};
					existReward = true;
				}else{
					existReward = false;
				}
				
			}, (string error) =>
			{
				Debug.LogError(error);
			});
	}
	
	public void SetPromotionAsViewed(){
		// The fixed format and invariant culture let GetLastCrossAdAdvertisedDate parse the value
		// back exactly with TryParseExact.
		lastCrossAdAdvertisedDate = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		PlayerPrefs.SetString("lastCrossAdAdvertisedDate",lastCrossAdAdvertisedDate);
	}

	public System.DateTime GetLastCrossAdAdvertisedDate(){

		// PlayerPrefs returns an empty string for a missing key. That case and an unparsable
		// string both yield DateTime.MinValue instead of throwing.
		lastCrossAdAdvertisedDate = PlayerPrefs.GetString("lastCrossAdAdvertisedDate") != string.Empty ? PlayerPrefs.GetString("lastCrossAdAdvertisedDate") : string.Empty;
		if(lastCrossAdAdvertisedDate == string.Empty){
			return System.DateTime.MinValue;
		}
		System.DateTime convertedLastCrossAdAdvertisedDate;
		if(!System.DateTime.TryParseExact(lastCrossAdAdvertisedDate,"MM/dd/yyyy HH:mm:ss",System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out convertedLastCrossAdAdvertisedDate)){
			return System.DateTime.MinValue;
		}
		return convertedLastCrossAdAdvertisedDate;

		
	}

	public IEnumerator DownloadBanner(){

		// Spanish picks the es image folder and every other language falls back to en. For
		// example, bannerImageName "b.png" in Spanish requests crossAdsUrl + "/images/es/b.png".
		if(Singleton<LocalizationController>.I.GetCurrentLang() == LocalizationController.LANGUAGE.ES){
			yield return StartCoroutine(LoadImageAsync(crossAdsUrl+"/images/es/"+currentPromotion.bannerImageName));
		}else{
			yield return StartCoroutine(LoadImageAsync(crossAdsUrl+"/images/en/"+currentPromotion.bannerImageName));
		}
	}

	/// <summary>
	/// This is set only after a successful banner load, and nothing in this class sets it back to
	/// false.
	/// </summary>
	private bool isBannerDownloaded = false;

	private IEnumerator LoadImageAsync(string url) {
		
		WWW www = new WWW(url);
		yield return www;

		// On a download error the coroutine exits quietly, leaving bannerTexture unset and
		// isBannerDownloaded unchanged.
		if(!string.IsNullOrEmpty(www.error))
			yield break;
		
		Texture2D downloaded = www.texture;
		currentPromotion.bannerTexture = new Texture2D(downloaded.width, downloaded.height, TextureFormat.DXT1, false);
		www.LoadImageIntoTexture(currentPromotion.bannerTexture);
		Destroy(downloaded);
		currentPromotion.bannerTexture.filterMode = FilterMode.Trilinear;
		currentPromotion.bannerTexture.anisoLevel = 0;

		isBannerDownloaded = true;
		
	}

	public bool IsBannerDownloaded(){
		return isBannerDownloaded;
	}

	public bool ExistsPromotion(){
		return existPromotion;
	}

	public bool ExistsReward(){
		return existReward;
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// Cross ad gameIds: 
	/// 1 - Mimitos
	/// 2 - Shibo
	/// 3 - any other game
	/// </summary>
	/// <returns>The cros ad gameId.</returns>
	private int GetCrossAdGameId(){
		// The substrings are checked in order against the application identifier, and an
		// identifier containing neither maps to 3.
		if(Application.identifier.Contains("mimitos")){
			return 1;
		}else if(Application.identifier.Contains("shibo")){
			return 2;
		}else{
			return 3; 
		}
	}	

	public void CrossAdsGetPromotionsAndRewards(UnityEngine.Events.UnityAction<string> onOkCallback = null, UnityEngine.Events.UnityAction<string> onErrorCallback = null){
		JSONObject json = new JSONObject();
		// All values are sent as strings, and os is always "Android".
		json["idGameOrigin"] = GetCrossAdGameId().ToString();
		json["os"] = "Android";
		json["clientVersion"] = ServerController.I.clientVersion.ToString();
		json["idPlayer"] = PlayerController.I.id.ToString();
		SendRequestCrossAds(SERVER_ACTION.CROSS_ADS_GET_PROMOTIONS,json,onOkCallback,onErrorCallback,false,false,true);
	}

	public void CrossAdsSetNewReward(Price prize, UnityEngine.Events.UnityAction<string> onOkCallback = null, UnityEngine.Events.UnityAction<string> onErrorCallback = null){
		JSONObject json = new JSONObject();
		// This needs currentPromotion, which is set by a completed promotion download.
		json["idPromotion"] = currentPromotion.idPromotion.ToString();
		json["idPlayer"] = PlayerController.I.id.ToString();
		json["standarPrize"] = prize.Coins.ToString();
		json["premiumPrize"] = prize.Diamonds.ToString();
		SendRequestCrossAds(SERVER_ACTION.CROSS_ADS_SET_NEW_REWARD,json,onOkCallback,onErrorCallback,false,false,true);
	}

	public void CrossAdsSetRewardAsEarned(UnityEngine.Events.UnityAction<string> onOkCallback = null, UnityEngine.Events.UnityAction<string> onErrorCallback = null){
		JSONObject json = new JSONObject();
		// This needs pendingReward from an earlier download. existReward is cleared as soon as the
		// request starts, not when the server replies.
		json["idReward"] = pendingReward.idReward.ToString();
		SendRequestCrossAds(SERVER_ACTION.CROSS_ADS_SET_REWARD_AS_EARNED,json,onOkCallback,onErrorCallback,false,false,true);
		existReward = false;
	}

	private void SendRequestCrossAds(SERVER_ACTION action, JSONObject data, UnityEngine.Events.UnityAction<string> onOkCallback = null, UnityEngine.Events.UnityAction<string> onErrorCallback = null, bool disableTimeout = false, bool disableFeedbackFromServer = false, bool handleDisconnectionManually = true)
	{
		WWWForm form = new WWWForm();
		// The body is a form carrying the numeric action code and the JSON payload as text. For
		// example, fetching promotions sends action=900001.
		form.AddField("action",(int)action);
		form.AddField("data",data.ToString());
		
		System.Collections.Generic.Dictionary<string, string> headers = form.headers;
		
		// Basic authentication joins user and password with a colon, encodes the result as ASCII,
		// then converts it to Base64.
		headers.Add("Authorization", "Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(crossAdsAuthUser + ":" + crossAdsAuthPassword)));
		
		WWWController wwc = new WWWController();

		// A 10-second timeout coroutine runs alongside the load unless disableTimeout is true.
		// Every caller in this class passes false.
		if (!disableTimeout)
			StartCoroutine(wwc.StartTimeOut(10));
		
		StartCoroutine(
			wwc.Load(crossAdsUrl+crossAdsWebServiceUrl, form.data, headers,
			         onOkCallback,
			         onErrorCallback,
			         disableFeedbackFromServer,
			         handleDisconnectionManually));

	}

	#endregion
	/// <summary>
	/// These numeric codes are sent as the form's action field to select the server operation.
	/// </summary>
	public enum SERVER_ACTION{
		CROSS_ADS_GET_PROMOTIONS =900001,
		CROSS_ADS_SET_NEW_REWARD = 900002,
		CROSS_ADS_SET_REWARD_AS_EARNED = 900003,
	}

}
