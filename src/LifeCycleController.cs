/*
 * Drives the pet's needs over time. Start runs two timers. Every 10 seconds a life tick changes
 * energy, happiness, hunger and hygiene by deltas built from the current flags and needs, then
 * recomputes the character status. Every half second a status tick refreshes the animation when
 * that status has changed. The same update methods can instead write simulated copies of the
 * needs, after PrepareForSimulate seeds them. ForwardFromSaveDate replays missed time as ticks and
 * may make the pet sick after a long absence.
 */
using System;
using UnityEngine;

public class LifeCycleController : Singleton<LifeCycleController> {

	float lifeCycleTimeConstant = 10; //REALTIEM


	float statusCycleTimeConstant = .5f; //REALTIEM
	public void Init () {
		
	}


	public float lifeCycleWhereAppIsClosed = 80;
	private int energyFactor = 1;

	void Start () {
		InvokeRepeating ("LifeCycleTick", 0, lifeCycleTimeConstant);
		InvokeRepeating ("StatusCycleTick", 0, statusCycleTimeConstant);
		RemoteSettings.Updated += HandleRemoteSettings;
	}

	void HandleRemoteSettings ()
	{
		// The EnergiaX3 remote setting divides the extra energy cost of playing; GetInt falls back
		// to 1 when the key is absent.
		energyFactor = RemoteSettings.GetInt( "EnergiaX3", 1);
	}

	/// <summary>
	/// Restarts only the life tick at a new period, after a 0.1 s delay; the status tick keeps its
	/// half-second period.
	/// </summary>
	public void UpdateCycleTimeTick( float value = 1) {
		CancelInvoke ("LifeCycleTick");
		InvokeRepeating ("LifeCycleTick", 0.1f/*start delay*/, value);
	}

	void LifeCycleTick() {
		UpdateEnergy(false);
		UpdateHappiness(false);
		UpdateHunger(false);
		UpdateHygiene(false);
		UpdateStatus ();
	}

	CHARACTER_STATUS lastStatus = CHARACTER_STATUS.NONE;
	void StatusCycleTick() {
		if (Singleton<PlayerController>.I.characterController != null && Singleton<PlayerController>.I.characterController.characterAnimationController != null
				&& Singleton<PlayerController>.I.characterController.characterAnimationController.gameObject.activeInHierarchy) {
			string currentAnimationName = Singleton<PlayerController>.I.characterController.characterAnimationController.GetCurrentAnimationName ();
			// While drink_potion is playing, lastStatus is not updated, so the status change is
			// applied on a later tick once that animation ends.
			if (Singleton<PlayerController>.I.status.currentCharacterStatus != lastStatus
			    && currentAnimationName != "drink_potion") {
				lastStatus = Singleton<PlayerController>.I.status.currentCharacterStatus;
				Singleton<PlayerController>.I.characterController.characterAnimationController.SetAnimationForCurrentState ();
			}
		}


	}


	/// <summary>
	/// Seeds the simulated needs from the real ones; SimulateLifeCycleTick then changes only these
	/// copies.
	/// </summary>
	public void PrepareForSimulate() {
		Singleton<PlayerController> .I.status.simulatedEnergy = Singleton<PlayerController> .I.status.Energy;
		Singleton<PlayerController> .I.status.simulatedHygiene = Singleton<PlayerController> .I.status.Hygiene;
		Singleton<PlayerController> .I.status.simulatedHunger = Singleton<PlayerController> .I.status.Hunger;
		Singleton<PlayerController> .I.status.simulatedHappiness = Singleton<PlayerController> .I.status.Happiness;
	}

	public void SimulateLifeCycleTick() {

		UpdateEnergy(true);
		UpdateHappiness(true);
		UpdateHunger(true);
		UpdateHygiene(true);

	}

	void UpdateStatus() {
		Singleton<PlayerController> .I.status.currentCharacterStatus = Singleton<PlayerController>.I.GetCharacterStatus ();
	}


	void UpdateEnergy(bool simulate = false) {
		int delta = -15;
		int deltaHunger = 0;
		int deltaHygiene = 0;
		int deltaSick = 0;

		if (Singleton<PlayerController> .I.status.isPlaying) {
			// With the default factor of 1, playing costs 25 more energy per tick; with a factor
			// of 3 it costs 25 / 3 = 8 in integer division.
			delta -= 25 / energyFactor;
		}


		if (Singleton<PlayerController> .I.status.isSleeping) {
			delta += 70; // SI ESTA SLEPING LAS OTRAS VARIABLES NO AFECTAN EN NADA
		} else {
			//SOLO SE APLICAN LOS EFECTOS SI NO ESTA DURMIENDO
			deltaHunger = (int)Util.RemapBy0_100 (-50, 5, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Hunger);
			deltaHygiene = (int)Util.RemapBy0_100 (-15, 0, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Hygiene);
		}
		deltaSick = Singleton<PlayerController> .I.status.isSick ? -150 : 0;

		// Awake, not playing and not sick, with hunger and hygiene terms of 0, delta is -15.
		// Sleeping adds 70 and drops those terms, giving +55, and a sick pet loses a further 150
		// either way.
		delta = delta + deltaHunger + deltaHygiene + deltaSick;


		if (simulate) {
			Singleton<PlayerController> .I.status.simulatedEnergy += delta;
		} else {
			Singleton<PlayerController> .I.status.Energy += delta;
		}
	}

	void UpdateHunger(bool simulate = false) {
		int delta = -8;
		int deltaSleeping = 0;
		int deltaHappiness = 0;

		if (Singleton<PlayerController> .I.status.isPlaying) {
			delta -= 40;
		}

		if (Singleton<PlayerController> .I.status.isSleeping) {
			deltaSleeping = -20;
		} else {
			//SOLO SE APLICAN LOS EFECTOS SI NO ESTA DURMIENDO
			deltaHappiness = (int)Util.RemapBy0_100 (-1, -10, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Happiness);
		}

		delta = delta + deltaSleeping + deltaHappiness;

		// Only a loss is halved when the pet is sick; -28 becomes -14, and a gain is left as it
		// is.
		if (delta < 0) {
			delta = Singleton<PlayerController> .I.status.isSick ? delta / 2 : delta;
		}
		if (simulate) {
			Singleton<PlayerController> .I.status.simulatedHunger += delta;
		} else {
			Singleton<PlayerController>.I.status.Hunger += delta;
		}
	}

	void UpdateHappiness(bool simulate = false) {
		int delta = -7;
		int deltaHygiene = 0;
		int deltaHunger = 0;

		//Negativo
		if (Singleton<PlayerController> .I.status.isPlaying) { 
			// Playing adds 400 happiness per tick, but the hygiene and hunger terms then use the
			// wider -150 to 10 bounds instead of -30 to 7.
			delta += 400;
			deltaHygiene = (int)Util.RemapBy0_100 (-150, 10, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Hygiene);
			deltaHunger = (int)Util.RemapBy0_100 (-150, 10, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Hunger);

		} else {
			deltaHygiene = (int)Util.RemapBy0_100 (-30, 7, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Hygiene);
			deltaHunger = (int)Util.RemapBy0_100 (-30, 7, 0, PlayerController.Status.MAX_VALUE, Singleton<PlayerController> .I.status.Hunger);
		}
		//Positivo
		delta += Singleton<PlayerController> .I.status.isSleeping ? 15 : 0;
	
		delta = delta + deltaHygiene + deltaHunger; 

		delta += Singleton<PlayerController> .I.status.isSick ? -50 : 0;

		if (simulate) {
			Singleton<PlayerController> .I.status.simulatedHappiness += delta;
		} else {
			Singleton<PlayerController>.I.status.Happiness += delta;
		}
	}

	void UpdateHygiene(bool simulate = false) {
		// Hygiene falls by 20 per tick, or by 60 while playing. Sleeping gives back 10, so a pet
		// that is sleeping and not playing loses 10.
		int delta = -20;

		//Negativo
		if (Singleton<PlayerController> .I.status.isPlaying) {
			delta -= 40; 
		}

		//Positivo
		delta += Singleton<PlayerController> .I.status.isSleeping ? 10 : 0;

		if (simulate) {
			Singleton<PlayerController> .I.status.simulatedHygiene += delta;
		} else {
			Singleton<PlayerController>.I.status.Hygiene += delta;
		}
	}

	public void ForwardFromSaveDate( DateTime saveDate, bool fromRestart) {
		DateTime currentTime = DateTime.Now; 
		double totalSeconds = (currentTime - saveDate).TotalSeconds;
		// By default there is one tick per 80 seconds away. The loop runs while i < numberTicks,
		// so 200 seconds gives 2.5 and three ticks.
		double numberTicks = totalSeconds / lifeCycleWhereAppIsClosed;

		if (fromRestart) {//pasa cuando es la primera vez despues de un restartGame
			GC.I().elapsedTimeSinceLastSession = totalSeconds;
		} else {
			GC.I().elapsedTimeSinceLastSession += totalSeconds;
		}
		for (int i = 0; i < numberTicks; i++) {
			LifeCycleTick ();
		}

		// After more than four days away while sleeping, or more than two days while awake (next
		// check), an average status under 2000 makes the pet sick with a 50% chance. The two
		// checks exclude each other, so there is at most one roll.
		if (Singleton<PlayerController> .I.status.isSleeping && totalSeconds > 3600 * 24 * 4 && Singleton<PlayerController> .I.status.GetAVGStatus () < 2000 &&  UnityEngine.Random.value < 0.5f ) {
			Singleton<PlayerController>.I.status.isSick = true;
		}



		if (Singleton<PlayerController> .I.status.isSleeping == false && totalSeconds > 3600 * 24 *2 && Singleton<PlayerController> .I.status.GetAVGStatus () < 2000 &&  UnityEngine.Random.value < 0.5f) {
			Singleton<PlayerController>.I.status.isSick = true;
		}

	}
}
