using System.Collections.Generic;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between scenes. A load may hand one parameter to the next scene (read there with GetParam),
/// show an interstitial ad first, play a sound, and load in the background (with the loading bar)
/// or at the end of the frame.
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
	Dictionary<string, string> parameters = new Dictionary<string, string>();

	/// <summary>
	/// paramKey, when given, is passed to the next scene with an empty value. Parameters of an earlier
	/// load are dropped.
	/// </summary>
	public void Load(string scene, string paramKey = null, bool loadAd = false, bool loadBarEnabled = true, AudioClip sfx = null)
	{
		SetParam(paramKey, string.Empty);

		if (sfx != null)
		{
			Singleton<SoundManager>.I.PlaySound(sfx);
		}

		if (loadAd)
		{
			// The scene loads once the ad has ended, whatever its result.
			Singleton<AdsController>.I.ShowIntersitial(result =>
			{
				StartLoad(scene, loadBarEnabled);
			});
		}
		else
		{
			StartLoad(scene, loadBarEnabled);
		}
	}

	public void Load(string scene, string paramKey, string paramValue)
	{
		SetParam(paramKey, paramValue);
		StartLoad(scene, true);
	}

	/// <summary>
	/// The value passed by the last load under key, or null.
	/// </summary>
	public string GetParam(string key)
	{
		string value;
		return parameters.TryGetValue(key, out value) ? value : null;
	}

	void SetParam(string key, string value)
	{
		parameters.Clear();
		if (key != null)
		{
			parameters[key] = value;
		}
	}

	/// <summary>
	/// With the loading bar the scene loads in the background; without it, at the end of this frame.
	/// </summary>
	void StartLoad(string scene, bool loadBarEnabled)
	{
		if (loadBarEnabled)
		{
			SceneManager.LoadSceneAsync(scene);
		}
		else
		{
			SceneManager.LoadScene(scene);
		}
	}
}
