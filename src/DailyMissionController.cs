/*
 * Keeps one daily mission at a time and a day counter that runs in five-day cycles.
 * ManageDailyMission drives it. On day 0 it starts a mission at once. Otherwise it waits until 24
 * hours have passed since the mission started, then starts a new one, resetting day to 0 first if
 * the target was missed. The Refresh methods feed progress in and move a RUNNING mission to
 * PENDING_TO_CLAIM once its target is reached.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DailyMissionObject {
	public DateTime startDate;
	public DAILY_MISSION_TYPE type;
	public DAILY_MISSION_STATUS status;
	public int idMinigame;
	public int idFood;
	int CurrentValue;
	public int  currentValue {
		get {
			return  CurrentValue;
		}
		set {
			CurrentValue = value;
		}
	}
	public int valueToReach;
}


public class DailyMissionController : Singleton<DailyMissionController>
{
	public int day;

	public DailyMissionObject currentMission;

	public void Initialize() {
		currentMission = new DailyMissionObject();
	}

	/// <summary>
	/// Claimed, aborted and pending-to-claim all count as accomplished; RUNNING and any other
	/// status return false.
	/// </summary>
	public bool IsCurrentMissionAccomplished() {
		return currentMission. status == DAILY_MISSION_STATUS.CLAIMED || currentMission. status == DAILY_MISSION_STATUS.ABORTED || currentMission.status == DAILY_MISSION_STATUS.PENDING_TO_CLAIM;
	}

	public void ManageDailyMission() {
		if ( day == 0 ) {
			StartRandomMission();

		} else {

			if ( currentMission != null ) { //NULL FOR OLD SAVES	


				// Seconds left in a 24-hour window. A mission started 30 hours ago gives 86400 -
				// 108000 = -21600, so it has expired. While the value is positive, nothing
				// changes.
				double remainingSleepTime = 24* 3600 - (DateTime.Now.Subtract(currentMission.startDate).TotalSeconds);


				if ( remainingSleepTime < 0 && currentMission.currentValue >= currentMission.valueToReach ) {
					UnityEngine.Debug.Log ("OK");
					StartRandomMission();

				} else if ( remainingSleepTime < 0 && currentMission.currentValue < currentMission.valueToReach ) {
					UnityEngine.Debug.Log ("KO" + currentMission.currentValue + " " + currentMission.startDate);
					day = 0; //will trigger a simple new mission
					StartRandomMission();
				} 


			}
		}


	}

	void StartRandomMission() {
		var values = Enum.GetValues(typeof(DAILY_MISSION_TYPE));
		System.Random random = new System.Random();
		DAILY_MISSION_TYPE missionType = (DAILY_MISSION_TYPE)values.GetValue(random.Next(values.Length));
		Debug.Log (Environment.StackTrace);
		// Day 0 is a first mission or one after a missed target: no mission was completed.
		if (day != 0)
			Singleton<PlayerController>.I.status.dailyMissionsCompleted++;

		// A fifth completed day closes a cycle: day drops to 0 and the increment below makes the
		// new mission day 1.
		if (day == 5) {
			Singleton<PlayerController>.I.status.dailyMissionsCyclesCompleted++;
			day = 0;
		}
		day++;
		currentMission = new DailyMissionObject();
		currentMission.startDate = DateTime.Now;
		currentMission.status = DAILY_MISSION_STATUS.RUNNING;

		currentMission.type = missionType;

		if ( missionType == DAILY_MISSION_TYPE.MINIGAME_GAMES_PLAYED || missionType == DAILY_MISSION_TYPE.MINIGAME_HIGH_SCORE  ){
			random = new System.Random();

			// solo los minijuegos que ya estén disponibles
			List<MinigameObject> tmpList = Singleton<MinigameDataController>.I.minigames .FindAll ( ( MinigameObject x) => {
				return x.levelRequired <= Singleton<PlayerController> .I.Level || Singleton<PlayerController> .I.allMinigamesUnlocked == true;
			});
			// Picks among minigames whose level requirement the player meets, or among all of them
			// when every minigame is unlocked; Next's upper bound is exclusive.
			currentMission.idMinigame = tmpList[random.Next(0, tmpList.Count)].id;

			if (missionType == DAILY_MISSION_TYPE.MINIGAME_GAMES_PLAYED) {
				currentMission.valueToReach = 5;
			} else if ( missionType == DAILY_MISSION_TYPE.MINIGAME_HIGH_SCORE) {
				// The high-score target is a fixed value per minigame, for example 50 for PIANO
				// and 10 for any id not listed.
				currentMission.valueToReach = GetAVGScoreForMinigame(currentMission.idMinigame);
			}

		} else if ( missionType == DAILY_MISSION_TYPE.EAT_FOOD ) {
			random = new System.Random();
			List<FoodObject> tmpList = Singleton<ProductController>.I.productsFood.FindAll ( ( FoodObject x) => {
				return  x.levelRequired <= Singleton<PlayerController> .I.Level;
			});
			currentMission.idFood = tmpList[random.Next(0, tmpList.Count)].id;
			currentMission.valueToReach = 5;
		}

	}

	int GetAVGScoreForMinigame (  int idMinigame ) {
		switch ((MINIGAME) idMinigame) {
		case MINIGAME.PIANO:
			return 50;
		case MINIGAME.BASKET:
			return 8;
		case MINIGAME.BUBBLES:
			return 25;
		case MINIGAME.FIND:
			return 8;
		case MINIGAME.RACE:
			return 7;
		case MINIGAME.RUN:
			return 15;
		case MINIGAME.TRAFFIC:
			return 5;
		case MINIGAME.TREE:
			return 13;
		case MINIGAME.TRAIN:
			return 10;
		case MINIGAME.STACK:
			return 15;
		default:
			return 10;
		}
	}

	public void CheckCurrentMission() {

	}


	public void RefreshMissionMinigameScoreStatus( int newScore ) {
		// Score missions overwrite progress with the latest score instead of adding to it. A
		// mission already pending stays pending, because only RUNNING is moved.
		currentMission.currentValue = newScore;
		if ( currentMission.status == DAILY_MISSION_STATUS.RUNNING &&  newScore >= currentMission.valueToReach) {
			currentMission.status = DAILY_MISSION_STATUS.PENDING_TO_CLAIM;
		}
	}

	public void RefreshMissionMinigameGamesPlayedStatus( int gamesPlayedToAdd ) {
		// Progress accumulates: with a target of 5, playing 3 games and then 2 reaches 5 and makes
		// the mission pending.
		currentMission.currentValue += gamesPlayedToAdd;
		if ( currentMission.status == DAILY_MISSION_STATUS.RUNNING && currentMission.currentValue >= currentMission.valueToReach) {
			currentMission.status = DAILY_MISSION_STATUS.PENDING_TO_CLAIM;
		}
	}

	public void RefreshMissionEatFood(int foodQuantityToAdd ) {
		currentMission.currentValue += foodQuantityToAdd;
		if ( currentMission.status == DAILY_MISSION_STATUS.RUNNING && currentMission.currentValue >= currentMission.valueToReach) {
			currentMission.status = DAILY_MISSION_STATUS.PENDING_TO_CLAIM;
		}
	}
}
