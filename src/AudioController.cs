/*
 * Fills the game's music and sound-effect clip fields when the singleton wakes. Initialize walks
 * the fields by reflection, and each AudioClip field that is still null is loaded from Resources
 * under "Audio/" plus the field's name. A clip already assigned in the Inspector is kept, so
 * calling Initialize again does not reload it.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the game's music and sound clips. Each clip is loaded from Resources/Audio under the name of
/// its field.
/// </summary>
public class AudioController : Singleton<AudioController>
{
	public AudioClip generalMusicBackground;
	public AudioClip introMusicBackground;
	public AudioClip introMusicBackgroundAdopt;
	public AudioClip sfxEggOpen;
	public AudioClip sfxMinigameCarEngine;
	public AudioClip sfxMinigameCountDown;
	public AudioClip sfxMinigameGameOver;
	public AudioClip sfxMinigameRunBoing;
	public AudioClip sfxMinigameRunGetRocket;
	public AudioClip sfxMinigameStackBreakBox;
	public AudioClip sfxMinigameStarCollect;
	public AudioClip sfxMinigameTrafficCarHorn1;
	public AudioClip sfxMinigameTrafficCarHorn2;
	public AudioClip sfxMinigameTrafficMoveCat;
	public AudioClip sfxPairSlimes;
	public AudioClip sfxPetClean;
	public AudioClip sfxPetShowerhead;
	public AudioClip sfxUIButtonBackClick;
	public AudioClip sfxUIButtonClick;
	public AudioClip sfxUIButtonClickFail;
	public AudioClip sfxUIButtonNewsClick;
	public AudioClip sfxUIBuyItem;
	public AudioClip sfxUIEarnPrize;
	public AudioClip sfxUILevelLock;
	public AudioClip sfxUIPageSwitch;
	public AudioClip sfxUIPopupCashPrizeShow;
	public AudioClip sfxUIPopupPrizeShow;
	public AudioClip sfxUIProductDropToCart;
	public AudioClip sfxUIRewardCoinTick;
	public AudioClip sfxUIRewardDiamondTick;
	public AudioClip sfxUISpinRouletteClick;
	public AudioClip sfxUISpinRouletteTicks;
	public AudioClip sfxUISwitchOff;
	public AudioClip sfxUISwitchOn;

	void Awake()
	{
		Initialize();
	}

	/// <summary>
	/// Loads every clip field that is still empty.
	/// </summary>
	public void Initialize()
	{
		// GetFields with no binding flags returns only public fields, so a private AudioClip field
		// would never be loaded here.
		foreach (FieldInfo field in GetType().GetFields())
		{
			if (field.FieldType == typeof(AudioClip) && (AudioClip)field.GetValue(this) == null)
			{
				// The field name is the asset path, e.g. sfxUIButtonClick loads
				// Audio/sfxUIButtonClick, so renaming a field needs the asset renamed too; a
				// missing asset leaves the field null.
				field.SetValue(this, Resources.Load<AudioClip>("Audio/" + field.Name));
			}
		}
	}
}
