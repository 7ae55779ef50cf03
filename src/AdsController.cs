using System;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the ads: rewarded videos on request, and interstitials at most once every
/// GameController.minTimeBetweenAds seconds, never to a player who bought no-ads.
/// </summary>
public class AdsController : Singleton<AdsController>
{
	const string rewardedVideoPlacement = "rewardedVideo";
	const string interstitialPlacement = "video";

	float lastInterstitialTime = float.MinValue;

	public bool isVideoRewardAvailable()
	{
		return Advertisement.IsReady(rewardedVideoPlacement);
	}

	/// <summary>
	/// With pauseSounds the game's sounds are paused while the video plays.
	/// </summary>
	public void ShowRewardedVideo(Action<ShowResult> callback, bool pauseSounds)
	{
		if (pauseSounds)
		{
			SoundManager.PauseAll();
		}
		Advertisement.Show(rewardedVideoPlacement, new ShowOptions
		{
			resultCallback = result =>
			{
				if (pauseSounds)
				{
					SoundManager.ResumeAll();
				}
				callback(result);
			}
		});
	}

	/// <summary>
	/// callback gets Skipped when no interstitial is due.
	/// </summary>
	public void ShowIntersitial(Action<ShowResult> callback)
	{
		if (Singleton<PlayerController>.I.noAds || Time.realtimeSinceStartup - lastInterstitialTime < GC.I().minTimeBetweenAds || !Advertisement.IsReady(interstitialPlacement))
		{
			callback(ShowResult.Skipped);
			return;
		}
		lastInterstitialTime = Time.realtimeSinceStartup;
		Advertisement.Show(interstitialPlacement, new ShowOptions { resultCallback = callback });
	}
}
