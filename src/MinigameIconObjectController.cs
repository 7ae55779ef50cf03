/*
 * Drives one minigame button. LoadMinigame must be called first: it binds the data and the press
 * callback, fills the translated title and icon, and sets the lock and "new" badges. OpenMinigame
 * then reports the press, passing null while the player's level is below the requirement and
 * allMinigamesUnlocked is false, and otherwise passing the minigame after clearing its "new" mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using EazyTools.SoundManager;

using DG.Tweening;

public class MinigameIconObjectController : MonoBehaviour 
{
	public Image icon;
	public Text title;
	public MinigameObject minigameObject;

	public GameObject levelBadge;
	public GameObject newBadge;
	public Text requiredLevel;

	UnityAction<MinigameObject> onOpenMinigamePressed;

	public void LoadMinigame(MinigameObject minigameObject, UnityAction<MinigameObject> onOpenMinigamePressed)
	{
		this.minigameObject = minigameObject;
		this.onOpenMinigamePressed = onOpenMinigamePressed;

		title.text = GameObjectTranslator.i18n(this.minigameObject.nameKey);
		icon.sprite = Resources.Load<Sprite>("Sprites/MiniGames/Icons/" + this.minigameObject.imageName);

		RefreshLockByLevel ();

		if (GC.I().newMinigames.Contains(this.minigameObject.id) && !PlayerController.I.allMinigamesUnlocked)
		{
			newBadge.SetActive (true);
			// Pulses the badge between its current scale and 1.25 every 0.9 seconds, looping
			// without end.
			newBadge.GetComponent <RectTransform>().DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.9f).SetLoops (-1, LoopType.Yoyo);
		} else 
		{
			newBadge.SetActive(false);
		}
	}

	public void RefreshLockByLevel(){
		if (PlayerController.I.Level < this.minigameObject.levelRequired && !PlayerController.I.allMinigamesUnlocked)
		{
			levelBadge.SetActive (true);
			requiredLevel.text = minigameObject.levelRequired.ToString ();
		} else {
			levelBadge.SetActive (false);
		}
	}
		
	public void OpenMinigame()
	{
		if (PlayerController.I.Level < this.minigameObject.levelRequired && !PlayerController.I.allMinigamesUnlocked)
		{
			onOpenMinigamePressed (null);
		} else
		{
            SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);

			if (GC.I().newMinigames.Contains(this.minigameObject.id))
			{
				GC.I().newMinigames.Remove(this.minigameObject.id);
				// Saved right away so the cleared mark is kept.
				GC.I().Save();
			}

			onOpenMinigamePressed (this.minigameObject);
		}
	}
}
