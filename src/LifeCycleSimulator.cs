/*
 * Binds UI toggles and sliders to the pet's status. Each frame, unless block is set, Update copies
 * the sick, playing and sleeping flags and the four needs into the controls. StartDrag sets block
 * so a slider being dragged is not overwritten, and EndDrag writes the slider values back to the
 * status. The multiplier slider shortens both this panel's tick and LifeCycleController's tick by
 * the same factor. Each tick adds 10 seconds to the elapsed-time label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeCycleSimulator : MonoBehaviour {


	public Toggle toggleSick;
	public Toggle togglePlaying;
	public Toggle toggleSleeping;

	public Slider sliderMultiplier;
	public Text multiplierValue;

	public Slider sliderHappy;
	public Slider sliderHealth;
	public Slider sliderHunger;
	public Slider sliderEnergy;
	public Slider sliderHygiene;


	public Text elapsedTime;
	float elapsedSeconds;
	public bool block;

	float lifeCycleTimeConstant = 10; //REALTIEM

	public float currentMultiplier = 1;
	
	void Start () {
		InvokeRepeating ("LifeCycleTick", 0, lifeCycleTimeConstant);
	}

	#region tools

	public void OnToggleSick() {
		Singleton<PlayerController>.I.status.isSick = toggleSick.isOn;
	}

	public void OnTogglePlaying() {
		Singleton<PlayerController>.I.status.isPlaying = togglePlaying.isOn;
	}

	public void OnToggleSleeping() {
		Singleton<PlayerController>.I.status.isSleeping = toggleSleeping.isOn;
	}

	public void SliderMultiplierValueChanged() {
		currentMultiplier = sliderMultiplier.value;
		// Both timers get 10 / multiplier seconds. A multiplier of 5 ticks every 2 s while each
		// tick still counts 10 s, so the label's clock runs five times faster.
		Singleton<LifeCycleController>.I.UpdateCycleTimeTick (lifeCycleTimeConstant / sliderMultiplier.value);
		UpdateCycleTimeTick (lifeCycleTimeConstant / sliderMultiplier.value);
		multiplierValue.text = "x " + sliderMultiplier.value;
	}

	public void UpdateCycleTimeTick( float value = 1 ) {
		CancelInvoke ("LifeCycleTick");
		InvokeRepeating ("LifeCycleTick", 0.1f/*start delay*/, value);
	}

	public void StartDrag () {
		block = true;
		// Dragging restarts the elapsed-time count from zero.
		elapsedSeconds = 0;
	}

	void LifeCycleTick() {
		elapsedSeconds += lifeCycleTimeConstant;
		// Shows hours, minutes and seconds: 3670 seconds shows as 1h 1m 10s.
		elapsedTime.text = "" + (int)(elapsedSeconds/3600) + "h  " + (int)(elapsedSeconds/60)%60 + "m  " + (int)(elapsedSeconds)%60 + "s";
	}

	public void EndDrag () {
		Singleton<PlayerController>.I.status.Happiness = (int)sliderHappy.value;
		Singleton<PlayerController>.I.status.Energy = (int)sliderEnergy.value;
		Singleton<PlayerController>.I.status.Hunger = (int)sliderHunger.value;
		Singleton<PlayerController>.I.status.Hygiene = (int)sliderHygiene.value;
		block = false;
	}

	void Update() {
		
		if ( block == true ) return;

		toggleSick.isOn = Singleton<PlayerController>.I.status.isSick;
		togglePlaying.isOn = Singleton<PlayerController>.I.status.isPlaying;
		toggleSleeping.isOn = Singleton<PlayerController>.I.status.isSleeping;
		sliderHappy.value = Singleton<PlayerController>.I.status.Happiness;
		sliderEnergy.value = Singleton<PlayerController>.I.status.Energy;
		sliderHunger.value = Singleton<PlayerController>.I.status.Hunger;
		sliderHygiene.value = Singleton<PlayerController>.I.status.Hygiene;
	}
	#endregion
}
