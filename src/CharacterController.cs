using UnityEngine;

/// <summary>
/// The pet in the house: it goes to sleep and wakes up, eats, drinks potions and gets cleaned, keeping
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

	/// <summary>
	/// A plate's food dragged onto the pet is eaten, and the table shows what is left.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		ConsumablePlateElement plate = other.GetComponent<ConsumablePlateElement>();
		if (plate != null && plate.consumableObject is BoughtFoodObject && plate.consumableObject.currentQuantity > 0)
		{
			Eat((BoughtFoodObject)plate.consumableObject);
			FindObjectOfType<ConsumablesTableController>().Refresh();
		}
	}

	/// <summary>
	/// The pet eats one of the stock: its hunger value fills the pet, it counts for a daily
	/// mission to eat that food, and the tutorial's eating step is done.
	/// </summary>
	public void Eat(BoughtFoodObject food)
	{
		food.currentQuantity--;
		Singleton<PlayerController>.I.status.Hunger += ((FoodObject)food.GetProductObject()).hunger;
		DailyMissionObject mission = Singleton<DailyMissionController>.I.currentMission;
		if (mission.type == DAILY_MISSION_TYPE.EAT_FOOD && mission.idFood == food.id)
		{
			Singleton<DailyMissionController>.I.RefreshMissionEatFood(1);
		}
		characterAnimationController.SetAnimationByName("eat", false, .2f);
		if (TUT.IsActive() && TUT.Current() == GameController.TUTORIAL_STEP.STEP_008_EAT)
		{
			GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_009_MIMITOS_SAYS_A;
			FindObjectOfType<MainSceneController>().TutorialNextStep();
		}
		GC.I().Save();
	}

	public void CleanABit()
	{
		Singleton<PlayerController>.I.status.Hygiene += HYGIENE_PER_CLEAN;
		characterAnimationController.CheckDirtyStatus();
	}
}
