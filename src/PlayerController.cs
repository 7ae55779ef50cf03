using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player: account, money, experience, the pet's needs and everything owned. GamePersistController
/// saves and loads it, ServerController sends it to the server.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
	/// <summary>
	/// The pet's needs, each from 0 to 10000 (full), and what it is doing.
	/// </summary>
	public class Status
	{
		public const int MAX_VALUE = 10000;

		public ROOM currentRoom;
		public bool isSick;
		public bool isSleeping;
		public bool isPlaying;
		public int globalTrophies;
		public int dailyMissionsCompleted;
		public int dailyMissionsCyclesCompleted;
		public CHARACTER_STATUS currentCharacterStatus;

		// Copies of the needs that LifeCycleController runs forward to plan reminders.
		public int simulatedEnergy;
		public int simulatedHappiness;
		public int simulatedHunger;
		public int simulatedHygiene;

		int hunger = MAX_VALUE;
		int happiness = MAX_VALUE;
		int energy = MAX_VALUE;
		int hygiene = MAX_VALUE;

		public int Hunger
		{
			get { return hunger; }
			set { hunger = Mathf.Clamp(value, 0, MAX_VALUE); }
		}

		public int Happiness
		{
			get { return happiness; }
			set { happiness = Mathf.Clamp(value, 0, MAX_VALUE); }
		}

		public int Energy
		{
			get { return energy; }
			set { energy = Mathf.Clamp(value, 0, MAX_VALUE); }
		}

		public int Hygiene
		{
			get { return hygiene; }
			set { hygiene = Mathf.Clamp(value, 0, MAX_VALUE); }
		}

		/// <summary>
		/// 1 plus the bonus of every worn clothes and placed decoration.
		/// </summary>
		public double ExpMultiplier
		{
			get
			{
				double multiplier = 1;
				foreach (BoughtClothesObject clothes in Singleton<PlayerController>.I.boughtClothes.FindAll(x => x.equipped))
				{
					multiplier += clothes.GetProductObject().expMultiplier;
				}
				foreach (BoughtDecorationObject decoration in Singleton<PlayerController>.I.boughtDecoration.FindAll(x => x.equipped))
				{
					multiplier += decoration.GetProductObject().expMultiplier;
				}
				return multiplier;
			}
		}

		public int GetAVGStatus()
		{
			return (Hunger + Happiness + Energy + Hygiene) / 4;
		}
	}

	/// <summary>
	/// A prize the server holds for the player until it is claimed.
	/// </summary>
	public class PendingPrize
	{
		public int id;
		public string type;
		public int diamondsPrize;
		public int stickersPackId;
		public int stickersPackAmount;
	}

	public class StickerStatus
	{
		public int idSticker;
		public int quantity;
	}

	public class AlbumSheetStatus
	{
		public int idAlbumSheet;
		public int timesBurned;
	}

	// Below this happiness the pet is angry.
	const int ANGRY_HAPPINESS = 2000;

	public int id;
	public string uid;
	public string email;
	public DateTime dateOfBirth = DateTime.Now;
	public bool noAds;
	public bool allMinigamesUnlocked;
	public bool allFoodUnlocked;
	public bool subscribed;
	public string googlePlayId;
	public string gameCenterId;
	public string pushToken;
	public string pushUserId;

	public Status status;

	public List<int> newProductsClothesChecked;
	public List<int> newProductsDecorationChecked;

	public List<BoughtDiamondsObject> boughtDiamonds;
	public List<BoughtCoinsObject> boughtCoins;
	public List<BoughtIAPObject> boughtIAP;
	public List<BoughtClothesObject> boughtClothes;
	public List<BoughtDecorationObject> boughtDecoration;
	public List<BoughtFarmObject> boughtFarms;
	public List<BoughtGardenObject> boughtGardens;
	public List<EarnedFountainObject> earnedFountains;
	public List<DiscoveredMonster> discoveredMonsters;
	public List<BoughtFoodObject> boughtFood;
	public List<BoughtPotionObject> boughtPotions;
	public List<BoughtStickersPackObject> boughtStickersPacks;
	public List<CashTransaction> cashTransactions;
	public List<MinigameStatus> minigamesStatus;
	public List<StickerStatus> stickersStatus;
	public List<AlbumSheetStatus> albumSheetsStatus;
	public List<DirtRoomData> roomsDirtData;
	public List<PendingPrize> pendingPrizes;

	// The pet in the main scene; its components set these when they wake up.
	public CharacterController characterController;
	public CharacterAnimationController characterAnimationController;

	public string Nick { get; set; }
	// A new player's coins: the tutorial has the player buy five foods and repair a decoration,
	// which the served catalogue prices at up to 5 x 20 and 50 coins.
	public int Coins { get; set; } = 150;
	public int Diamonds { get; set; }
	public int Exp { get; set; }

	/// <summary>
	/// The level the experience has reached, by MinigameDataController's level table.
	/// </summary>
	public int Level
	{
		get
		{
			MinigameDataController mdc = Singleton<MinigameDataController>.I;
			// The table is built with the catalogue; before it arrives it is built here.
			if (mdc.levelData == null)
				mdc.LoadLevelData();
			return mdc.GetLevelForCustomExp(Exp);
		}
	}

	void Awake()
	{
		InitializeProperties();
	}

	/// <summary>
	/// Empties every owned list and the pet's status, and gives each room a clean dirt record,
	/// before a game is loaded or started.
	/// </summary>
	public void InitializeProperties()
	{
		status = new Status();

		newProductsClothesChecked = new List<int>();
		newProductsDecorationChecked = new List<int>();

		boughtDiamonds = new List<BoughtDiamondsObject>();
		boughtCoins = new List<BoughtCoinsObject>();
		boughtIAP = new List<BoughtIAPObject>();
		boughtClothes = new List<BoughtClothesObject>();
		boughtDecoration = new List<BoughtDecorationObject>();
		boughtFarms = new List<BoughtFarmObject>();
		boughtGardens = new List<BoughtGardenObject>();
		earnedFountains = new List<EarnedFountainObject>();
		discoveredMonsters = new List<DiscoveredMonster>();
		boughtFood = new List<BoughtFoodObject>();
		boughtPotions = new List<BoughtPotionObject>();
		boughtStickersPacks = new List<BoughtStickersPackObject>();
		cashTransactions = new List<CashTransaction>();
		minigamesStatus = new List<MinigameStatus>();
		stickersStatus = new List<StickerStatus>();
		albumSheetsStatus = new List<AlbumSheetStatus>();
		pendingPrizes = new List<PendingPrize>();

		roomsDirtData = new List<DirtRoomData>();
		foreach (ROOM room in Enum.GetValues(typeof(ROOM)))
		{
			DirtRoomData dirtRoomData = new DirtRoomData();
			dirtRoomData.room = room;
			dirtRoomData.lastCleaned = DateTime.Now;
			dirtRoomData.dirtElements = new List<DirtElement>();
			dirtRoomData.spiderwebElements = new List<SPIDERWEB_ELEMENT>();
			roomsDirtData.Add(dirtRoomData);
		}
	}

	/// <summary>
	/// Gives a new player its own id for the server.
	/// </summary>
	public void GenerateUID()
	{
		uid = Util.GetNewUID();
	}

	/// <summary>
	/// Gives a new player, for free, the clothes and the house decorations the catalogue marks as
	/// default (the exterior ones come with the first visit outside).
	/// </summary>
	public void BuyDefaultProducts()
	{
		foreach (ClothesObject clothes in Singleton<ProductController>.I.productsClothes.FindAll(x => x.byDefault && !boughtClothes.Exists(b => b.id == x.id)))
		{
			Singleton<CashTransactionsController>.I.BuyClothes(clothes, false, true);
		}
		foreach (DecorationObject decoration in Singleton<ProductController>.I.productsDecoration.FindAll(x => x.byDefault && x.locationRoom != "EXTERIOR" && !boughtDecoration.Exists(b => b.id == x.id)))
		{
			Singleton<CashTransactionsController>.I.BuyDecoration(decoration, false, true);
		}
	}

	/// <summary>
	/// The pet's mood from its needs.
	/// </summary>
	public CHARACTER_STATUS GetCharacterStatus()
	{
		if (status.Happiness < ANGRY_HAPPINESS)
			return CHARACTER_STATUS.ANGRY;
		return CHARACTER_STATUS.NONE;
	}
}
