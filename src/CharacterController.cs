using UnityEngine;

/// <summary>
/// The pet in the house: it goes to sleep and wakes up, drinks potions and gets cleaned, keeping
/// PlayerController.status in step; its look is left to its CharacterAnimationController.
/// </summary>
public class CharacterController : MonoBehaviour
{
	// Hygiene (of 10000) one sponge stroke adds; the shower strokes every tenth frame.
	const int HYGIENE_PER_CLEAN = 250;

	public CharacterAnimationController characterAnimationController;

	void Awake()
	{
		Singleton<PlayerController>.I.characterController = this;
	}

	/// <summary>
	/// Puts the pet to sleep; forceStatus applies the sleep again to a pet already asleep, as a
	/// bedroom does when it opens.
	/// </summary>
	public void GoSleep(bool forceStatus = false)
	{
		if (Singleton<PlayerController>.I.status.isSleeping && !forceStatus)
		{
			return;
		}
		Singleton<PlayerController>.I.status.isSleeping = true;
		characterAnimationController.SetAnimationForCurrentState();
	}

	public void WakeUp(bool forceStatus = false)
	{
		if (!Singleton<PlayerController>.I.status.isSleeping && !forceStatus)
		{
			return;
		}
		Singleton<PlayerController>.I.status.isSleeping = false;
		characterAnimationController.SetAnimationForCurrentState();
	}

	/// <summary>
	/// The pet drinks one potion of the stock: the energy potion fills its energy.
	/// </summary>
	public void TakePotion(BoughtPotionObject potion)
	{
		potion.currentQuantity--;
		Singleton<PlayerController>.I.status.Energy = PlayerController.Status.MAX_VALUE;
		characterAnimationController.SetAnimationByName("drink_potion", false, .2f);
		GC.I().Save();
	}

	public void CleanABit()
	{
		Singleton<PlayerController>.I.status.Hygiene += HYGIENE_PER_CLEAN;
		characterAnimationController.CheckDirtyStatus();
	}
}
