/*
 * Shows the minigame pause menu and hands each choice back to the caller. Load stores four
 * callbacks, shows the popup on the modal canvas and runs the loaded callback at once. Continue,
 * Restart and Exit each run their own callback before hiding, and every callback is invoked
 * without a null check.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupMinigamesPauseController : GenericPanelController
{
    UnityAction onContinueCallback;
    UnityAction onRestartCallback;
    UnityAction onExitCallback;
	UnityAction onPopupLoadedCallback;

    public static void Load( UnityAction onPopupLoadedCallback, UnityAction onContinueCallback, UnityAction onRestartCallback, UnityAction onExitCallback)
	{
		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/MiniGames/PopupMinigamesPause")) as GameObject;
		// Layer 5 is Unity's built-in UI layer.
		popupPrefab.layer = 5;

		PopupMinigamesPauseController popup = popupPrefab.GetComponent<PopupMinigamesPauseController> ();
		popup.transform.SetParent(GameObject.Find("ModalCanvas").GetComponent<Transform>(), false);
		popup.onContinueCallback = onContinueCallback;
		popup.onRestartCallback = onRestartCallback;
		popup.onExitCallback = onExitCallback;
		popup.onPopupLoadedCallback = onPopupLoadedCallback;
		popup.gameObject.SetActive(true);
        popup.onPopupLoadedCallback();
	}

    void Update()
	{
		// Only the frame Escape goes down continues; holding it does not continue again each frame.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Continue();
		}
	}

    public override void OnEnable()
	{
		// There is no fade-in: the menu appears fully opaque at once and moves to the last sibling
		// so it draws above the other modal children.
		gameObject.GetComponent<CanvasGroup>().alpha = 1;
		gameObject.transform.SetAsLastSibling();
		currentLayer = this;
	}

    public void Continue()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        onContinueCallback();
		HidePanel();
	}
    public void Restart()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        onRestartCallback();
		HidePanel();
	}

    public void Exit()
    {
        // Exit plays no click sound, unlike Continue and Restart.
        onExitCallback();
		HidePanel();
    }
}
