/*
 * Holds the minigame catalogue, prize tables, daily ranking results and a generated experience
 * table for player levels 2 to 101. LoadLevelData fills levelData and must run before GetLevelData
 * or GetLevelForCustomExp read it. ResetSingleton empties the catalogue, prize lists and ranking
 * results but leaves levelData untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinigameDataController : Singleton<MinigameDataController> 
{
	public class TrophiesPrize
	{
		public int positionFrom;
		public int positionTo;
		public int trophies;
	}

	public class GlobalTrophiesPrize
	{
		public int reachedTrophies;
		public int idStickersPack;
		public int amount;
	}

	public class LevelData
	{
		public int level;
		public Price reward;
		public int startExpForLevel;
		public int totalExpForLevel;
		public int expForLevel;
	}

	public class DailyRankingResult
	{
		public int idMinigame;
		public int position;
		public int trophies;
		public int dailyRecordScore;
		public int notified;
	}

	public List<DailyRankingResult> dailyRankingResults;
	public List<LevelData> levelData;
	public List<MinigameObject> minigames;
	public List<TrophiesPrize> trophiesPrizes;
	public List<GlobalTrophiesPrize> globalTrophiesPrizes;

	/// <summary>
	/// Returns null when no minigame has the id; if ids repeat, the first in list order wins.
	/// </summary>
	public MinigameObject GetMinigamesById(int id){
		return minigames.Find(x => x.id == id);
	}

	public override void ResetSingleton(){
		if (minigames != null) {
			minigames.Clear ();
		}

		if (trophiesPrizes != null) {
			trophiesPrizes.Clear ();
		}
		if (globalTrophiesPrizes != null) {
			globalTrophiesPrizes.Clear ();
		}

		// Assigned a new list rather than cleared, so it exists even if it was never set.
		dailyRankingResults = new List<DailyRankingResult>();
	}



	/// <summary>
	/// Entry i holds level i+2, so inside the loop levelData[level-4] is two levels back and
	/// levelData[level-3] one back. Traced: level 2 needs 100 exp and rewards 100, level 3 needs
	/// 200 and rewards 120, and level 4 needs 100 + 200/3 + 100 = 266 (integer division) and
	/// rewards 100 + 120/4 + 25 = 155.
	/// </summary>
	public void LoadLevelData(){
		levelData = new List<LevelData> ();
		int allExp = 0;
		for (int level = 2; level <= 101; level++)
		{
			var data = new LevelData ();
			data.level = level;

            if (level == 2)
            {
                data.totalExpForLevel = 100;
                data.expForLevel = 100;
                data.startExpForLevel = 0;
                data.reward = new Price(100);
            } else if (level == 3){
                data.expForLevel = 200;
                data.startExpForLevel = levelData[0].totalExpForLevel;
                data.totalExpForLevel += data.expForLevel;
                data.reward = new Price(120);
			} else {
			    data.expForLevel = levelData[level - 4].expForLevel + levelData[level - 3].expForLevel / 3 + 100;
				data.startExpForLevel = levelData[level - 3].totalExpForLevel;
				data.totalExpForLevel += data.expForLevel;
                data.reward = new Price(levelData[level - 4].reward.Coins + (levelData[level - 3].reward.Coins / 4) + 25);
            }

            allExp += data.expForLevel;
			// totalExpForLevel ends as the running sum, the cumulative exp at which this level is
			// reached: 100, 300 and 566 for levels 2 to 4.
			data.totalExpForLevel = allExp;
			levelData.Add (data);
		}
	}
		
	public LevelData GetLevelData(int level)
	{
		return levelData.Find (x => x.level == level);
	}
	/// <summary>
	/// Finds the entry whose range [startExpForLevel, totalExpForLevel) holds customExp and returns
	/// the level before it, at least 1. Exp that no entry holds, past the table's end, is the last level.
	/// </summary>
	public int GetLevelForCustomExp(int customExp)
	{
		
		// With the table above, 150 exp falls in level 3's range [100, 300) and yields 2, while 50
		// falls in level 2's range and yields 1.
		var data = levelData.Find (x => ((x.totalExpForLevel > customExp) && !(x.startExpForLevel > customExp)));
		var lvl = data == null ? levelData[levelData.Count - 1].level : data.level-1;
		if (lvl < 1) {
			lvl = 1;
		}

		return lvl;
	}
}
