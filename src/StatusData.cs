/*
 * Holds a player's saved progress as serializable data. It covers identity and account ids,
 * currency balances, experience, ownership records, minigame and sticker progress, per-room dirt
 * and the current daily mission. Owned and discovered items are small records keyed by the integer
 * id of the matching catalog entry. Dates are kept as strings rather than DateTime values.
 * Diamond, coin, IAP and cash transaction records carry a per-record exportedToServer flag.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class GameStatusData {

	public int id;

	public string uid;

	public string email;

	public string nick;
	
	/// <summary>
	/// Balances are stored directly as ints, separate from the cashTransactions records, and the
	/// class enforces no bounds on them.
	/// </summary>
	public int coins;

	public int diamonds;

	public int exp;

	/// <summary>
	/// Like every date in this class, a string, so its format is set by the code that writes and
	/// parses it.
	/// </summary>
	public string dateOfBirth;
	
	public bool noAds;
	
	public bool allMinigamesUnlocked;

	public bool allFoodUnlocked;

	public bool subscribed;

	public int remoteLogLevel;

	public string gameCenterId;

	public string googlePlayId;

	public string pushToken;

	public string pushUserId;

	public string saveDate;

	/// <summary>
	/// One entry per room, identified by DirtRoomData.room rather than by list position.
	/// </summary>
	public List<DirtRoomData> dirtRoomsData;
	
	public StatusData status;

	public List<BoughtDiamondsData> boughtDiamonds;

	public List<BoughtCoinsData> boughtCoins;

	public List<BoughtClothesData> boughtClothes;

	public List<BoughtDecorationData> boughtDecoration;
	
	public List<BoughtFarmData> boughtFarms;

	public List<BoughtFarmData> boughtFarm;

	public List<BoughtGardenData> boughtGardens;

	public List<BoughtFenceData> boughtFences;

	public List<BoughtHouseData> boughtHouses;

	public List<BoughtGrassData> boughtGrasses;

	public List<EarnedFountainData> earnedFountains;

	public List<DiscoveredMonsterData> discoveredMonsters;

	public List<BoughtFoodData> boughtFood;

	public List<BoughtPotionsData> boughtPotions;

	public List<BoughtStickersPacksData> boughtStickersPacks;
	
	public List<BoughtIAPData> boughtIAPData;

	/// <summary>
	/// Plain product ids, kept apart from the purchase records in boughtClothes.
	/// </summary>
	public List<int> clothesProductsNewChecked;

	public List<int> decorationProductsNewChecked;

	public List<CashTransactionsData> cashTransactions;
	
	public List<MinigameStatusData> minigamesStatus;

	public List<StickerStatusData> stickersStatus;
	
	public List<AlbumSheetStatusData> albumSheetsStatus;

	public DailyMissionData dailyMissionData;

	[System.Serializable]
	public class BoughtDiamondsData {
		public int id;
		public string boughtDate;
		public bool exportedToServer;
	}

	[System.Serializable]
	public class BoughtCoinsData {
		public int id;
		public string boughtDate;
		public bool exportedToServer;
	}

	[System.Serializable]
	public class BoughtClothesData {
		/// <summary>
		/// The equipped flag is stored per record, so finding what is worn means scanning the list.
		/// </summary>
		public int id;
		public string boughtDate;
		public bool equipped;
	}

	[System.Serializable]
	public class BoughtDecorationData {
		public int id;
		public string boughtDate;
		public bool equipped;
	}

	[System.Serializable]
	public class BoughtFarmData {
		public int id;
		public string boughtDate;
		public bool equipped;
	}

	[System.Serializable]
	public class BoughtGardenData {
		public int id;
		public string boughtDate;
		public bool equipped;
		/// <summary>
		/// initialPlantDate and state track a garden's progress alongside its ownership fields.
		/// </summary>
		public string initialPlantDate;
		public int state;
	}

	[System.Serializable]
	public class BoughtFenceData {
		public int id;
		public string boughtDate;
		public bool equipped;
	}

	[System.Serializable]
	public class BoughtHouseData {
		public int id;
		public string boughtDate;
		public bool equipped;
	}

	[System.Serializable]
	public class BoughtGrassData {
		public int id;
		public string boughtDate;
		public bool equipped;
	}

	[System.Serializable]
	public class EarnedFountainData {
		public int id;
		public string earnedDate;
		public bool equipped;
	}

	[System.Serializable]
	public class DiscoveredMonsterData {
		public int id;
		/// <summary>
		/// Two counters per monster: currentAmount and totalTimesAmount are stored and updated
		/// independently.
		/// </summary>
		public int currentAmount;
		public int totalTimesAmount;
		public string discoveredDate;
	}

	[System.Serializable]
	public class BoughtFoodData {
		public int id;
		/// <summary>
		/// currentQuantity and cumulativeQuantity are separate counters; the potion and sticker
		/// pack records use the same pair.
		/// </summary>
		public int currentQuantity;
		public int cumulativeQuantity;
	}

	[System.Serializable]
	public class BoughtPotionsData {
		public int id;
		public int currentQuantity;
		public int cumulativeQuantity;
	}

	[System.Serializable]
	public class BoughtIAPData {
		public int id;
		public string boughtDate;
		public bool exportedToServer;
	}

	[System.Serializable]
	public class BoughtStickersPacksData {
		public int id;
		public int currentQuantity;
		public int cumulativeQuantity;
	}

	[System.Serializable]
	public class CashTransactionsData {
		/// <summary>
		/// The type. Data.CashTransaction.CASH_TRANSACTION_TYPE.
		/// </summary>
		public int type;
		/// <summary>
		/// Both currency amounts share one record, and the type field above decides how that record
		/// is read.
		/// </summary>
		public int coinsAmount;
		public int diamondsAmount;
		public string transactionDate;
		public bool exportedToServer;
	}

	[System.Serializable]
	public class MinigameStatusData {
		/// <summary>
		/// One status record per minigame, matched by idMinigame rather than by list position.
		/// </summary>
		public int idMinigame;
		public int gamesPlayed;
		public int totalScoreEarned;
		public int totalCoinsEarned;
		public int globalRecordScore;
		public int dailyRecordScore;
		public int trophies;
		public int totalExp;
		public int level;
	}

	[System.Serializable]
	public class StickerStatusData {
		public int idSticker;
		public int quantity;
	}

	[System.Serializable]
	public class AlbumSheetStatusData {
		public int idAlbumSheet;
		public int timesBurned;
	}

	[System.Serializable]
	public class DailyMissionData {
		/// <summary>
		/// Only one mission is stored at a time. currentValue is tracked against valueToReach, and
		/// idMinigame and idFood are both present whatever the type.
		/// </summary>
		public string startDate;
		public int type;
		public int status;
		public int idMinigame;
		public int idFood;
		public int currentValue;
		public int valueToReach;
		public int day;
	}

	[Serializable]
	public class StatusData {
		public int currentRoom;
		/// <summary>
		/// hunger, happiness, energy and hygiene are plain ints with no range enforced by the
		/// class.
		/// </summary>
		public int hunger;
		public int happiness;
		public int energy;
		public int hygiene;
		public bool isSick;
		public bool isSleeping;

		/// <summary>
		/// The total trophies obtained in all minigames.
		/// </summary>
		public int globalTrophies;

		/// <summary>
		/// The exp multiplier.
		/// </summary>
		public double expMultiplier;
		public int dailyMissionsCompleted;
		public int dailyMissionsCyclesCompleted;
	}

	[Serializable]
	public class DirtElementData {
		/// <summary>
		/// An element kind and integer grid coordinates, all stored as plain ints.
		/// </summary>
		public int dirtElement;
		public int positionX;
		public int positionY;
	}

	[Serializable]
	public class DirtRoomData {
		public int room;
		public List<DirtElementData> dirtElements;
		/// <summary>
		/// Spiderwebs are stored as bare ints with no position, unlike the dirt elements above.
		/// </summary>
		public List<int> spiderwebElements;
		public int percentageOfBgDirt;
		public string lastCleaned;
	}

	[Serializable]
	public class DirtRoomData2 {
		public int room;
		public List<DirtElementData> dirtElements;
		public List<int> spiderwebElements;
		public int percentageOfBgDirt;
		public string lastCleaned;
	}

	[OnDeserialized]
	private void SetValuesOnDeserialized(StreamingContext context) {

	}

}
