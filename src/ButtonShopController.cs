using EazyTools.SoundManager;
using UnityEngine;

/// <summary>
/// The house's shop button: it opens and closes the menu of shops (clothes, food, potions and the
/// room's decorations); its badge counts the news for the room on show.
/// </summary>
public class ButtonShopController : MonoBehaviour
{
	public NotificationBadgeController badge;

	public GameObject shopMenu;

	public GameObject buttonClothes;
	public GameObject buttonFood;
	public GameObject buttonPotions;

	// The menu starts closed.
	void Awake()
	{
		shopMenu.SetActive(false);
	}

	public void PressShopButton()
	{
		Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
		shopMenu.SetActive(!shopMenu.activeSelf);
	}
}
