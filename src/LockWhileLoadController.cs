using DG.Tweening;
using UnityEngine;

/// <summary>
/// A full-screen overlay that blocks touches while something loads. Show creates it over
/// "ForcedModalCanvas" (it blocks at once, and its dimming fades in after delay seconds); Hide
/// removes it.
/// </summary>
public class LockWhileLoadController : MonoBehaviour
{
	static LockWhileLoadController instance;

	public static void Show(float delay = 0.5f, float fadeDuration = 0.3f)
	{
		if (instance == null)
		{
			GameObject overlay = Instantiate(Resources.Load("Prefabs/LockWhileLoad")) as GameObject;
			overlay.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
			instance = overlay.GetComponent<LockWhileLoadController>();
		}
		instance.transform.SetAsLastSibling();
		CanvasGroup canvasGroup = instance.GetComponent<CanvasGroup>();
		canvasGroup.blocksRaycasts = true;
		canvasGroup.alpha = 0;
		canvasGroup.DOFade(1.0f, fadeDuration).SetDelay(delay);
	}

	public static void Hide()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}
}
