/*
 * Describes the game's static catalog as plain serializable data. One GameConfigData instance
 * carries one list per kind of content: minigames, trophy prizes, shop items, monsters, stickers
 * and roulette prizes. Most shop kinds derive from ProductData, so they share an id, a name key,
 * an image name, offer, new and available flags, and a coins and diamonds price, and add only
 * their own fields. Entries point at each other by integer id rather than by object reference,
 * such as a global trophy prize naming a stickers pack id. The classes hold values only and
 * contain no behavior.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GameConfigData {
	/// <summary>
	/// Each list is a flat collection of entries. Nothing here looks entries up by id or checks
	/// that ids are unique.
	/// </summary>
	public List<MinigameData> minigamesData;
	public List<MinigameTrophyPrizeData> minigameTrophyPrizesData;
	public List<MinigameGlobalTrophyPrizeData> minigameGlobalTrophyPrizesData;
	public List<ClothesData> clothesData;
	public List<CoinsData> coinsData;
	public List<DecorationData> decorationData;
	public List<FarmData> farmData;
	public List<MonsterData> monstersData;
	public List<GardenData> gardenData;
	public List<FenceData> fenceData;
	public List<HouseData> houseData;
	public List<GrassData> grassData;
	public List<FountainData> fountainData;
	public List<DiamondsData> diamondsData;
	public List<FoodData> foodData;
	public List<IAPData> iapData;
	public List<PotionData> potionsData;
	public List<StickersPackData> stickersPacksData;
	public List<StickersSheetData> stickersSheetData;
	public List<RoulettePrizeData> roulettePrizesData;

	[Serializable]
	public class MinigameData {
		public int id;
		public string nameKey;
		public string descriptionKey;
		public string imageName;
		public int levelRequired;
		public int scoreForExp;
		public int order;
		/// <summary>
		/// Unlike the bool flags on ProductData, isNew, isComingSoon and available are ints here,
		/// so readers compare numbers instead of testing booleans.
		/// </summary>
		public int isNew;
		public int isComingSoon;
		public int available;
		/// <summary>
		/// Score bands for coin rewards, each pairing a scoreFrom to scoreTo range with its own
		/// rate.
		/// </summary>
		public List<MinigameCoinsPrizeData> coinsPrizes;
	}

	[Serializable]
	public class MinigameCoinsPrizeData {
		public int scoreFrom;
		public int scoreTo;
		/// <summary>
		/// A float, so a band can use a fractional rate rather than a whole number.
		/// </summary>
		public float scoreForCoin;
	}

	[Serializable]
	public class MinigameTrophyPrizeData {
		public int positionFrom;
		public int positionTo;
		public int trophies;
	}

	[Serializable]
	public class MinigameGlobalTrophyPrizeData {
		public int reachedTrophies;
		public int idStickersPack;
		public int amount;
	}

	[Serializable]
	public class ProductData {
		public int id;
		public string nameKey;
		public string imageName;
		public bool isOffer;
		public bool isNew;
		public bool available;

		public int coinsPrice;
		public int diamondsPrice;
	}

	[Serializable]
	public class ClothesData : ProductData {
		public int levelRequired;
		public string slotName;
		public string attachmentName;
		public double expMultiplier;
		public string type;
		public bool byDefault;
	}

	[Serializable]
	public class CoinsData : ProductData {
		public int rewardCoins;
		public int plusPercentage;
	}

	[Serializable]
	public class DecorationData : ProductData {
		public string locationRoom;
		public int levelRequired;
		public double expMultiplier;
		public string type;
		public bool byDefault;
	}

	[Serializable]
	public class FarmData : ProductData {
		public bool byDefault;
		public int capacity;
		public float timeSpawn;
	}

	[Serializable]
	public class GardenData : ProductData {
		/// <summary>
		/// A plain id rather than a nested object, so it stays valid only while the referenced food
		/// entry keeps that id.
		/// </summary>
		public int idProductFood;
		public int rewardQuantity;
		public string mediumImageName;
		public string fullImageName;
		public float timeCollect;
		public bool byDefault;
	}

	[Serializable]
	public class FenceData : ProductData {
		public bool byDefault;
		public int levelRequired;
	}

	[Serializable]
	public class HouseData : ProductData {
		public bool byDefault;
		public int levelRequired;
	}

	[Serializable]
	public class GrassData : ProductData {
		public bool byDefault;
		public int levelRequired;
	}

	[Serializable]
	public class FountainData : ProductData {
		public bool byDefault;
		public int likesRequired;
	}

	[Serializable]
	public class MonsterData {
		public int id;
		public int rewardCoins;
		public int rewardDiamonds;
		public int area;
		public bool rewardSpecialClothe;
		public string nameKey;
		public string imageName;
	}

	[Serializable]
	public class DiamondsData : ProductData {
		public string providerName;
		public int plusPercentage;
		public bool isBestDeal;
		public bool isPopular;
		public int totalDiamonds;
	}

	[Serializable]
	public class FoodData : ProductData {
		public bool payWithVideo;
		public int hunger;
		public int tasty;
		public int xp;
		public int levelRequired;
		public bool isDrinkable;
		/// <summary>
		/// Nested object rather than an id, so each food entry carries its own shelf id and
		/// section.
		/// </summary>
		public ShelfData shelf;
	}

	[Serializable]
	public class ShelfData {
		public int id;
		public int section;
	}

	[Serializable]
	public class IAPData : ProductData {
		public string providerName;	
		public bool isConsumable;
	}

	[Serializable]
	public class PotionData : ProductData {
		public string descriptionKey;
	}

	[Serializable]
	public class StickersPackData : ProductData {
		public int coinsMin;
		public int coinsMax;
		public int commonAmount;
		public int specialAmount;
		public int uniqueAmount;
	}

	[Serializable]
	public class StickersSheetData {
		public int id;
		public int rewardCoins;
		public int rewardDiamonds;
		public string imageName;
		public int rewardClothesId;

		public List<StickerData> stickers;
	}

	[Serializable]
	public class StickerData {
		public int id;
		public int quality;
		public string nameKey;
		public string imageName;
		public int idSheet;
	}

	[Serializable]
	public class RoulettePrizeData {
		public int id;
		public int coinsPrize;
		public int diamondsPrize;
		/// <summary>
		/// An integer value per prize; this class only stores it.
		/// </summary>
		public int chance;
	}
}
