/*
 * Moves the game's runtime state between the live singleton controllers and two serializable
 * snapshot objects. One is a config snapshot of minigames, prize tables, product catalogs,
 * monsters, sticker sheets and roulette prizes; the other is a status snapshot of the player
 * profile, stats, owned items, transactions, daily mission and room dirt. SaveGameToDisk builds
 * both and writes them with BinaryFormatter under Application.persistentDataPath, and
 * LoadGameFromDisk reads them back, applying config before status. A second load path fills the
 * same controllers from SimpleJSON nodes sent by a server. Both load paths go through shared Load*
 * helpers, each of which builds one runtime object and appends it to a singleton list, so the
 * target lists must be reset or recreated before a load or entries pile up.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class GamePersistController : MonoBehaviour
{
	/// <summary>
	/// Only used in editor builds, where it is appended to both save file names. Changing it makes
	/// the editor look for a new pair of files, so LoadGameFromDisk finds none and takes its
	/// fresh-start branch.
	/// </summary>
	static string saveGameVersion = "13.35"; //Important! you have to change this text each time a new save version is deployed.
	public static int REALSaveGameVersion = 3;

	#region GAME STATUS FULL EXPORT

	#region Serialize and Save Game Config

	/// <summary>
	/// Copies every catalog held by the minigame, product, album, farm and roulette controllers
	/// into plain GameConfigData lists that BinaryFormatter can write. LoadGameConfigFromDisk
	/// reverses the copy field by field. Any field added here must also be read there, or it is
	/// lost on the next load.
	/// </summary>
	public static GameConfigData GetGameConfigDataForSerialize()
	{
		// A null minigame list is the only case that yields null. SaveGameToDisk then writes the
		// status file but skips the config file.
		if(Singleton<MinigameDataController>.I.minigames == null)
			return null;

		GameConfigData gcd;
		MinigameDataController mdc = Singleton<MinigameDataController>.I;
		ProductController pc = Singleton<ProductController>.I;
		AlbumController ac = Singleton<AlbumController>.I;
		FarmController fac = Singleton<FarmController>.I;
		RouletteController rc = Singleton<RouletteController>.I;

		gcd = new GameConfigData();

		// The top-level list is created before the loop, so an empty minigame catalog still
		// produces an empty list rather than null.
		gcd.minigamesData = new List<GameConfigData.MinigameData> ();
		foreach(MinigameObject mini in mdc.minigames)
		{
			GameConfigData.MinigameData md = new GameConfigData.MinigameData ();
			md.id = mini.id;
			md.nameKey = mini.nameKey;
			md.descriptionKey = mini.descriptionKey;
			md.imageName = mini.imageName;
			md.levelRequired = mini.levelRequired;
			md.scoreForExp = mini.scoreForExp;
			md.order = mini.order;
			// The three minigame flags are stored as 1/0 integers. LoadGameConfigFromDisk turns
			// any nonzero value back into true, so 1 becomes true and 0 becomes false.
			md.isNew = mini.isNew ? 1 : 0;
			md.isComingSoon = mini.isComingSoon ? 1 : 0;
			md.available = mini.available ? 1 : 0;

			// Each minigame carries its own coin prize bands nested inside it. The server JSON
			// instead keeps them in one flat list keyed by idMinigame.
			md.coinsPrizes = new List<GameConfigData.MinigameCoinsPrizeData>();
			foreach(MinigameObject.CoinPrize cp in mini.coinsPrizes)
			{
				GameConfigData.MinigameCoinsPrizeData mcp = new GameConfigData.MinigameCoinsPrizeData();
				mcp.scoreFrom = cp.scoreFrom;
				mcp.scoreTo = cp.scoreTo;
				mcp.scoreForCoin = cp.scoreForCoin;
				md.coinsPrizes.Add(mcp);
			}
			gcd.minigamesData.Add(md);
		}

		gcd.minigameTrophyPrizesData = new List<GameConfigData.MinigameTrophyPrizeData>();
		// Trophy prizes are global to the minigame controller and are not tied to any single
		// minigame.
		foreach(var trophiesPrize in mdc.trophiesPrizes)
		{
			GameConfigData.MinigameTrophyPrizeData mdmd = new GameConfigData.MinigameTrophyPrizeData();
			mdmd.positionFrom = trophiesPrize.positionFrom;
			mdmd.positionTo = trophiesPrize.positionTo;
			mdmd.trophies = trophiesPrize.trophies;
			gcd.minigameTrophyPrizesData.Add(mdmd);
		}

		gcd.minigameGlobalTrophyPrizesData = new List<GameConfigData.MinigameGlobalTrophyPrizeData>();
		foreach(var globalTrophiesPrize in mdc.globalTrophiesPrizes)
		{
			GameConfigData.MinigameGlobalTrophyPrizeData mdmd = new GameConfigData.MinigameGlobalTrophyPrizeData();
			mdmd.reachedTrophies = globalTrophiesPrize.reachedTrophies;
			mdmd.idStickersPack = globalTrophiesPrize.idStickersPack;
			mdmd.amount = globalTrophiesPrize.amount;
			gcd.minigameGlobalTrophyPrizesData.Add(mdmd);
		}

		// Clothes, decoration, coins, diamonds, food, IAP, potions and sticker packs are iterated
		// with no null check, so each of those ProductController lists must exist when saving.
		gcd.clothesData = new List<GameConfigData.ClothesData> ();
		foreach(ClothesObject clothes in pc.productsClothes)
		{
			// CreateProductData fills the base fields shared by all products (id, price, image,
			// name key, flags). Util.ToDerived supplies the clothes-specific DTO from that base
			// object, and the lines below set only the clothes fields.
			GameConfigData.ClothesData cd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.ClothesData>(CreateProductData (clothes));
			cd.levelRequired = clothes.levelRequired;
			cd.slotName = clothes.slotName;
			cd.attachmentName = clothes.attachmentName;
			cd.type = clothes.type;
			cd.byDefault = clothes.byDefault;
			cd.expMultiplier = clothes.expMultiplier;

			gcd.clothesData.Add(cd);
		}

		gcd.decorationData = new List<GameConfigData.DecorationData> ();
		foreach(DecorationObject decoration in pc.productsDecoration)
		{
			GameConfigData.DecorationData dd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.DecorationData>(GamePersistController.CreateProductData (decoration));
			dd.levelRequired = decoration.levelRequired;
			dd.byDefault = decoration.byDefault;
			dd.locationRoom = decoration.locationRoom;
			dd.expMultiplier = decoration.expMultiplier;
			dd.type = decoration.type;

			gcd.decorationData.Add(dd);
		}

		gcd.farmData = new List<GameConfigData.FarmData> ();
		// Farm, garden, fountain and monster sources may be null. In that case the matching DTO
		// list is left empty rather than null, so the loader's null guards pass and the loop adds
		// nothing.
		if(pc.productsFarm != null)
		{
			foreach(var farm in pc.productsFarm)
			{
				GameConfigData.FarmData fd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.FarmData>(GamePersistController.CreateProductData (farm));
				fd.byDefault = farm.byDefault;
				fd.capacity = farm.capacity;
				fd.timeSpawn = farm.timeSpawn;

				gcd.farmData.Add(fd);
			}
		}

		gcd.gardenData = new List<GameConfigData.GardenData> ();
		if(pc.productsGardens != null)
		{
			foreach(var garden in pc.productsGardens)
			{
				GameConfigData.GardenData gd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.GardenData>(GamePersistController.CreateProductData (garden));
				gd.idProductFood = garden.idProductFood;
				gd.mediumImageName = garden.mediumImageName;
				gd.fullImageName = garden.fullImagName;
				gd.rewardQuantity = garden.rewardQuantity;
				gd.timeCollect = garden.timeCollect;
				gd.byDefault = garden.byDefault;

				gcd.gardenData.Add(gd);
			}
		}

		gcd.monstersData = new List<GameConfigData.MonsterData> ();
		// Monsters come from FarmController, not ProductController. They have no price or product
		// base fields, so they are copied into a MonsterData directly.
		if(fac.monsters != null)
		{
			foreach(var mons in fac.monsters)
			{
				GameConfigData.MonsterData md = new GameConfigData.MonsterData ();
				md.id = mons.id;
				md.rewardCoins = mons.rewardCoins;
				md.rewardDiamonds = mons.rewardDiamonds;
				md.rewardSpecialClothe = mons.rewardSpecialClothe;
				md.area = mons.area;
				md.nameKey = mons.nameKey;
				md.imageName = mons.imageName;

				gcd.monstersData.Add(md);
			}
		}

		gcd.fountainData = new List<GameConfigData.FountainData> ();
		if(pc.productsFountains != null)
		{
			foreach(var fountain in pc.productsFountains)
			{
				GameConfigData.FountainData fd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.FountainData>(GamePersistController.CreateProductData (fountain));
				fd.byDefault = fountain.byDefault;
				fd.likesRequired = fountain.likesRequired;
				gcd.fountainData.Add(fd);
			}
		}

		gcd.coinsData = new List<GameConfigData.CoinsData> ();
		foreach(CoinsObject coins in pc.productsCoins)
		{
			GameConfigData.CoinsData cd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.CoinsData>(CreateProductData (coins));
			cd.plusPercentage = coins.plusPercentage;
			// Only the coin part of the reward Price is kept. LoadCoinsObject rebuilds it as
			// Price(rewardCoins, 0), so a reward of 500 round-trips as Price(500, 0).
			cd.rewardCoins = coins.rewardCoins.Coins;
			gcd.coinsData.Add(cd);
		}

		gcd.diamondsData = new List<GameConfigData.DiamondsData> ();
		foreach(DiamondsObject diamond in pc.productsDiamonds)
		{
			GameConfigData.DiamondsData dd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.DiamondsData>(CreateProductData (diamond));
			dd.plusPercentage = diamond.plusPercentage;
			dd.isBestDeal = diamond.isBestDeal;
			dd.isPopular = diamond.isPopular;
			dd.providerName = diamond.providerName;
			// Saved as a plain number. The disk loader rebuilds it as Price(0, totalDiamonds), so
			// the value comes back in the diamonds slot with zero coins.
			dd.totalDiamonds = diamond.totalDiamonds.GetValue();
			gcd.diamondsData.Add(dd);
		}

		gcd.foodData = new List<GameConfigData.FoodData> ();
		foreach(FoodObject food in pc.productsFood)
		{
			GameConfigData.FoodData fd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.FoodData>(CreateProductData (food));
			fd.hunger = food.hunger;
			fd.tasty = food.tasty;
			fd.isDrinkable = food.isDrinkable;
			fd.levelRequired = food.levelRequired;
			fd.payWithVideo = food.payWithVideo;
			fd.xp = food.xp;
			// The food's shelf is flattened into its own ShelfData. The loader dereferences
			// food.shelf without a check, so it must be non-null for every saved food entry.
			fd.shelf = new GameConfigData.ShelfData ();
			fd.shelf.id = food.shelf.id;
			fd.shelf.section = food.shelf.section;
			gcd.foodData.Add(fd);
		}

		gcd.iapData = new List<GameConfigData.IAPData> ();
		foreach(IAPObject iaps in pc.productsIAP)
		{
			// IAP products only keep id, provider and consumable flag on load. Any price, image or
			// name key copied here is replaced by the loader's fixed values.
			GameConfigData.IAPData id = Util.ToDerived<GameConfigData.ProductData, GameConfigData.IAPData>(CreateProductData (iaps));
			id.isConsumable = iaps.isConsumable;
			id.providerName = iaps.providerName;
			gcd.iapData.Add(id);
		}

		gcd.potionsData = new List<GameConfigData.PotionData> ();
		foreach(PotionObject potions in pc.productsPotions)
		{
			GameConfigData.PotionData pd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.PotionData>(CreateProductData (potions));
			pd.descriptionKey = potions.descriptionKey;
			gcd.potionsData.Add(pd);
		}

		gcd.stickersPacksData = new List<GameConfigData.StickersPackData> ();
		foreach(StickersPackObject sp in pc.productsStickersPacks)
		{
			GameConfigData.StickersPackData spd = Util.ToDerived<GameConfigData.ProductData, GameConfigData.StickersPackData>(CreateProductData (sp));

			spd.coinsMax = sp.coinsMax;
			spd.coinsMin = sp.coinsMin;
			spd.commonAmount = sp.commonAmount;
			spd.specialAmount = sp.specialAmount;
			spd.uniqueAmount = sp.uniqueAmount;
			gcd.stickersPacksData.Add(spd);
		}

		gcd.stickersSheetData = new List<GameConfigData.StickersSheetData> ();
		// Sheets and their stickers are written as a nested tree: each StickersSheetData owns its
		// StickerData list.
		foreach(StickersSheet ss in ac.stickersSheets)
		{
			GameConfigData.StickersSheetData ssd = new GameConfigData.StickersSheetData ();
			ssd.id = ss.id;
			ssd.imageName = ss.imageName;
			ssd.rewardCoins = ss.reward.Coins;
			ssd.rewardDiamonds = ss.reward.Diamonds;
			ssd.rewardClothesId = ss.rewardClothesId;
			ssd.stickers = new List<GameConfigData.StickerData> ();
			foreach(Sticker stick in ss.stickers)
			{
				GameConfigData.StickerData sd = new GameConfigData.StickerData ();
				sd.id = stick.id;
				sd.imageName = stick.imageName;
				sd.nameKey = stick.nameKey;
				// The quality enum is stored as its integer value. LoadSticker casts it back to
				// STICKER_QUALITY, so reordering that enum changes what old saves mean.
				sd.quality = (int)stick.quality;
				// Each sticker also records its sheet's id. The loader attaches a sticker only
				// when this matches the enclosing sheet, so for files written here every sticker
				// passes.
				sd.idSheet = ss.id;
				ssd.stickers.Add (sd);
			}
			gcd.stickersSheetData.Add(ssd);
		}

		gcd.roulettePrizesData = new List<GameConfigData.RoulettePrizeData> ();
		// Prize amounts are split into separate coin and diamond integers. The loader reassembles
		// them into one Price together with the chance value.
		foreach(var roulettePrize in rc.roulettePrizes)
		{
			GameConfigData.RoulettePrizeData rpd = new GameConfigData.RoulettePrizeData();

			rpd.id = roulettePrize.id;
			rpd.coinsPrize = roulettePrize.prize.Coins;
			rpd.diamondsPrize = roulettePrize.prize.Diamonds;
			rpd.chance = roulettePrize.chance;

			gcd.roulettePrizesData.Add(rpd);
		}
			
		return gcd;
	}

	#endregion

	#region Serialize and Save Game Status

	/// <summary>
	/// Copies the player's profile, status, owned items, history, current daily mission and
	/// per-room dirt into a GameStatusData for BinaryFormatter. Most dates are written with the
	/// fixed pattern "yyyy-MM-dd HH:mm:ss", which LoadGameStatusFromDisk reads with ParseExact.
	/// Farm, garden, fountain and monster dates use parameterless ToString and are read back with
	/// DateTime.Parse.
	/// </summary>
	public static GameStatusData GetGameStatusDataForSerialize()
	{
		GameStatusData gsd;
		PlayerController pc = Singleton<PlayerController>.I;

		gsd = new GameStatusData ();
		gsd.id = pc.id;
		gsd.uid = pc.uid;
		gsd.email = pc.email;
		gsd.nick = pc.Nick;
		gsd.coins = pc.Coins;
		gsd.diamonds = pc.Diamonds;
		gsd.exp = pc.Exp;
		// The pattern must stay identical to the ParseExact pattern in LoadGameStatusFromDisk. Any
		// mismatch makes loading the saved file throw FormatException.
		gsd.dateOfBirth = pc.dateOfBirth.ToString("yyyy-MM-dd HH:mm:ss");
		gsd.noAds = pc.noAds;
		gsd.allMinigamesUnlocked = pc.allMinigamesUnlocked;
		gsd.allFoodUnlocked = pc.allFoodUnlocked;
		gsd.subscribed = pc.subscribed;
		gsd.googlePlayId = pc.googlePlayId;
		gsd.gameCenterId = pc.gameCenterId;
		gsd.pushToken = pc.pushToken;
		gsd.pushUserId = pc.pushUserId;
		// Stamped with local time when the snapshot is built. On load it becomes
		// GameController.saveDate and is passed to LifeCycleController.ForwardFromSaveDate to
		// advance the state by the time spent away.
		gsd.saveDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

		gsd.status = new GameStatusData.StatusData ();
		// The ROOM enum is stored as its integer value and cast back to ROOM by the loader.
		gsd.status.currentRoom = (int)pc.status.currentRoom;
		gsd.status.hunger = pc.status.Hunger;
		gsd.status.happiness = pc.status.Happiness;
		gsd.status.energy = pc.status.Energy;
		gsd.status.hygiene = pc.status.Hygiene;
		gsd.status.isSick = pc.status.isSick;
		gsd.status.isSleeping = pc.status.isSleeping;
		gsd.status.globalTrophies = pc.status.globalTrophies;
		gsd.status.dailyMissionsCompleted = pc.status.dailyMissionsCompleted;
		gsd.status.dailyMissionsCyclesCompleted = pc.status.dailyMissionsCyclesCompleted;

		// The "already checked" new-product lists are copied by value into fresh lists. If the
		// player's list is null, the snapshot still carries an empty list.
		gsd.clothesProductsNewChecked = new List<int> ();
		if(pc.newProductsClothesChecked != null)
		{
			foreach(int index in pc.newProductsClothesChecked)
			{
				if(gsd.clothesProductsNewChecked != null)
					gsd.clothesProductsNewChecked.Add(index);
			}
		}

		gsd.decorationProductsNewChecked = new List<int> ();
		if(pc.newProductsDecorationChecked != null)
		{
			foreach(int index in pc.newProductsDecorationChecked)
			{
				if(gsd.decorationProductsNewChecked != null)
					gsd.decorationProductsNewChecked.Add(index);
			}
		}

		gsd.boughtDiamonds = new List<GameStatusData.BoughtDiamondsData> ();
		// Bought diamonds, coins and IAPs each keep the product id, a fixed-format purchase date,
		// and whether the purchase was already exported to the server.
		foreach(BoughtProductObject bpo in pc.boughtDiamonds)
		{
			GameStatusData.BoughtDiamondsData bpd = new GameStatusData.BoughtDiamondsData ();
			bpd.id = bpo.id;
			bpd.boughtDate = bpo.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
			bpd.exportedToServer = bpo.exportedToServer;
			gsd.boughtDiamonds.Add(bpd);
		}

		gsd.boughtCoins = new List<GameStatusData.BoughtCoinsData> ();
		foreach(BoughtProductObject bpo in pc.boughtCoins)
		{
			GameStatusData.BoughtCoinsData bpd = new GameStatusData.BoughtCoinsData ();
			bpd.id = bpo.id;
			bpd.boughtDate = bpo.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
			bpd.exportedToServer = bpo.exportedToServer;
			gsd.boughtCoins.Add(bpd);
		}

		gsd.boughtIAPData = new List<GameStatusData.BoughtIAPData> ();
		foreach(BoughtProductObject bpo in pc.boughtIAP)
		{
			GameStatusData.BoughtIAPData bpd = new GameStatusData.BoughtIAPData ();
			bpd.id = bpo.id;
			bpd.boughtDate = bpo.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
			bpd.exportedToServer = bpo.exportedToServer;
			gsd.boughtIAPData.Add(bpd);
		}
			
		gsd.boughtClothes = new List<GameStatusData.BoughtClothesData> ();
		foreach(BoughtClothesObject bpo in pc.boughtClothes)
		{
			GameStatusData.BoughtClothesData bpd = new GameStatusData.BoughtClothesData ();
			bpd.id = bpo.id;
			bpd.boughtDate = bpo.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
			// The equipped state is read through Equipped() here. LoadPlayerBoughtClothes restores
			// it by setting the equipped field directly.
			bpd.equipped = bpo.Equipped();
			gsd.boughtClothes.Add(bpd);
		}

		gsd.boughtDecoration = new List<GameStatusData.BoughtDecorationData> ();
		foreach(BoughtDecorationObject bpo in pc.boughtDecoration)
		{
			GameStatusData.BoughtDecorationData bpd = new GameStatusData.BoughtDecorationData ();
			bpd.id = bpo.id;
			bpd.boughtDate = bpo.boughtDate.ToString("yyyy-MM-dd HH:mm:ss");
			bpd.equipped = bpo.Equipped();
			gsd.boughtDecoration.Add(bpd);
		}

		gsd.boughtFarms = new List<GameStatusData.BoughtFarmData> ();
		foreach(BoughtFarmObject bpo in pc.boughtFarms)
		{
			GameStatusData.BoughtFarmData bpd = new GameStatusData.BoughtFarmData ();
			bpd.id = bpo.id;
			// Parameterless ToString formats with the current culture's default pattern. The
			// loader parses it back with DateTime.Parse under the same culture.
			bpd.boughtDate = bpo.boughtDate.ToString();
			bpd.equipped = bpo.equipped;
			gsd.boughtFarms.Add(bpd);
		}

		gsd.boughtGardens = new List<GameStatusData.BoughtGardenData> ();
		foreach(BoughtGardenObject bpo in pc.boughtGardens)
		{
			GameStatusData.BoughtGardenData bpd = new GameStatusData.BoughtGardenData ();
			bpd.id = bpo.id;
			bpd.boughtDate = bpo.boughtDate.ToString();
			bpd.equipped = bpo.equipped;
			// Gardens also keep when planting started and a numeric state. Both are handed back to
			// LoadPlayerBoughtGardens unchanged.
			bpd.initialPlantDate = bpo.initialPlantDate.ToString();
			bpd.state = bpo.state;
			gsd.boughtGardens.Add(bpd);
		}

		gsd.earnedFountains = new List<GameStatusData.EarnedFountainData> ();
		foreach(EarnedFountainObject bpo in pc.earnedFountains)
		{
			GameStatusData.EarnedFountainData bpd = new GameStatusData.EarnedFountainData ();
			bpd.id = bpo.id;
			// The earned date is read from the fountain's boughtDate member.
			// LoadPlayerEarnedFountains writes it back to that same member.
			bpd.earnedDate = bpo.boughtDate.ToString();
			bpd.equipped = bpo.equipped;
			gsd.earnedFountains.Add(bpd);
		}

		gsd.discoveredMonsters = new List<GameStatusData.DiscoveredMonsterData> ();
		foreach(DiscoveredMonster bpm in pc.discoveredMonsters)
		{
			GameStatusData.DiscoveredMonsterData bpd = new GameStatusData.DiscoveredMonsterData ();
			bpd.id = bpm.id;
			bpd.currentAmount = bpm.currentAmount;
			bpd.totalTimesAmount = bpm.totalTimesAmount;
			bpd.discoveredDate = bpm.discoveredDate.ToString();
			gsd.discoveredMonsters.Add(bpd);
		}

		gsd.boughtFood = new List<GameStatusData.BoughtFoodData> ();
		// Food, potions and sticker packs keep two counters: the quantity currently held and a
		// cumulative total.
		foreach(BoughtFoodObject bfo in pc.boughtFood)
		{
			GameStatusData.BoughtFoodData bfd = new GameStatusData.BoughtFoodData ();
			bfd.id = bfo.id;
			bfd.currentQuantity = bfo.currentQuantity;
			bfd.cumulativeQuantity = bfo.cumulativeQuantity;
			gsd.boughtFood.Add(bfd);
		}

		gsd.boughtPotions = new List<GameStatusData.BoughtPotionsData> ();
		foreach(BoughtPotionObject bpo in pc.boughtPotions)
		{
			GameStatusData.BoughtPotionsData bpd = new GameStatusData.BoughtPotionsData ();
			bpd.id = bpo.id;
			bpd.currentQuantity = bpo.currentQuantity;
			bpd.cumulativeQuantity = bpo.cumulativeQuantity;
			gsd.boughtPotions.Add(bpd);
		}

		gsd.boughtStickersPacks = new List<GameStatusData.BoughtStickersPacksData> ();
		foreach(BoughtStickersPackObject bsp in pc.boughtStickersPacks)
		{
			GameStatusData.BoughtStickersPacksData bspd = new GameStatusData.BoughtStickersPacksData ();
			bspd.id = bsp.id;
			bspd.currentQuantity = bsp.currentQuantity;
			bspd.cumulativeQuantity = bsp.cumulativeQuantity;
			gsd.boughtStickersPacks.Add(bspd);
		}

		gsd.cashTransactions = new List<GameStatusData.CashTransactionsData> ();
		// The coin and diamond balances of each transaction are saved as
		// coinsAmount/diamondsAmount. On load they are passed to the CashTransaction constructor
		// together with the type.
		foreach(CashTransaction ct in pc.cashTransactions)
		{
			GameStatusData.CashTransactionsData ctd = new GameStatusData.CashTransactionsData ();
			ctd.coinsAmount = ct.coinsBalance;
			ctd.diamondsAmount = ct.diamondsBalance;
			ctd.transactionDate = ct.date.ToString("yyyy-MM-dd HH:mm:ss");
			ctd.type = (int)ct.type;
			ctd.exportedToServer = ct.exportedToServer;
			gsd.cashTransactions.Add(ctd);
		}
			
		gsd.minigamesStatus = new List<GameStatusData.MinigameStatusData> ();
		// Per-minigame progress is keyed by the minigame id. On load it is matched to nothing and
		// simply appended to PlayerController.minigamesStatus.
		foreach(MinigameStatus ms in pc.minigamesStatus)
		{
			GameStatusData.MinigameStatusData msd = new GameStatusData.MinigameStatusData ();
			msd.idMinigame = ms.id;
			msd.dailyRecordScore = ms.dailyRecordScore;
			msd.gamesPlayed = ms.gamesPlayed;
			msd.globalRecordScore = ms.globalRecordScore;
			msd.level = ms.level;
			msd.totalCoinsEarned = ms.totalCoinsEarned;
			msd.totalExp = ms.totalExp;
			msd.totalScoreEarned = ms.totalScoreEarned;
			msd.trophies = ms.trophies;

			gsd.minigamesStatus.Add (msd);
		}
			
		gsd.stickersStatus = new List<GameStatusData.StickerStatusData> ();
		// Sticker ownership is stored as id and quantity pairs, and album sheet state as id and
		// burn-count pairs.
		foreach(PlayerController.StickerStatus ss in pc.stickersStatus)
		{
			GameStatusData.StickerStatusData ssd = new GameStatusData.StickerStatusData ();
			ssd.idSticker = ss.idSticker;
			ssd.quantity = ss.quantity;

			gsd.stickersStatus.Add (ssd);
		}
			
		gsd.albumSheetsStatus = new List<GameStatusData.AlbumSheetStatusData> ();
		foreach(PlayerController.AlbumSheetStatus ass in pc.albumSheetsStatus)
		{
			GameStatusData.AlbumSheetStatusData assd = new GameStatusData.AlbumSheetStatusData ();
			assd.idAlbumSheet = ass.idAlbumSheet;
			assd.timesBurned = ass.timesBurned;

			gsd.albumSheetsStatus.Add (assd);
		}

		gsd.dailyMissionData = new GameStatusData.DailyMissionData ();

		// The current mission is dereferenced without a check, so
		// DailyMissionController.currentMission must be set before saving. LoadGameFromDisk
		// ensures this by calling Initialize first.
		GameStatusData.DailyMissionData dmd = new GameStatusData.DailyMissionData ();
		DailyMissionObject dmo = Singleton<DailyMissionController>.I.currentMission;
		dmd.idMinigame = dmo.idMinigame;
		dmd.idFood = dmo.idFood;
		dmd.currentValue = dmo.currentValue;
		dmd.valueToReach = dmo.valueToReach;
		dmd.startDate = dmo.startDate.ToString("yyyy-MM-dd HH:mm:ss");
		dmd.status = (int)dmo.status;
		dmd.type = (int)dmo.type;
		// The controller's day counter travels inside the mission record. LoadDailyMission writes
		// it back to the controller, not to the mission.
		dmd.day = Singleton<DailyMissionController>.I.day;

		gsd.dailyMissionData = dmd;

		gsd.dirtRoomsData = new List<GameStatusData.DirtRoomData>();
		// Each room's dirt is saved as its room id, background dirt percentage, last-cleaned date,
		// dirt elements and spiderweb elements.
		foreach(DirtRoomData drd in Singleton<PlayerController>.I.roomsDirtData)
		{
			GameStatusData.DirtRoomData drds = new GameStatusData.DirtRoomData();
			drds.dirtElements = new List<GameStatusData.DirtElementData>();
			drds.spiderwebElements = new List<int>();

			foreach(DirtElement de in drd.dirtElements)
			{
				GameStatusData.DirtElementData def = new GameStatusData.DirtElementData();
				def.dirtElement = (int)de.dirtElement;
				// Positions are cast to int, which truncates the fraction. An element at x 12.7 is
				// saved as 12 and reloaded as 12.0.
				def.positionX = (int)de.position.x;
				def.positionY = (int)de.position.y;
				drds.dirtElements.Add(def);
			}

			foreach(var spiderwebElement in drd.spiderwebElements)
			{
				// Spiderweb elements are enum values stored as integers. LoadDirtRoom casts them
				// back to SPIDERWEB_ELEMENT.
				int spiderwebElementSerializable = (int)spiderwebElement;
				drds.spiderwebElements.Add(spiderwebElementSerializable);
			}



			drds.room = (int)drd.room;
			drds.percentageOfBgDirt = drd.percentageOfBgDirt;
			drds.lastCleaned = drd.lastCleaned.ToString("yyyy-MM-dd HH:mm:ss");
			gsd.dirtRoomsData.Add(drds);
		}

		return gsd;
	}

	#endregion

	/// <summary>
	/// Device builds use a fixed file name under persistentDataPath. Editor builds embed
	/// saveGameVersion, so with the value above the editor file is "/saveGameStatus13.35.dat".
	/// </summary>
	public static string GetSaveGameStatusFullPath()
	{
		string name = "/saveGameStatus.dat"; //WARNING! CHANGE THIS IF YOU CREATE A NEW CANAL TO PUSH THE APP

		if(Application.isEditor)
			name = "/saveGameStatus" + saveGameVersion + ".dat";

		// The name starts with a slash because it is concatenated directly onto
		// persistentDataPath.
		return Application.persistentDataPath + name;
	}

	/// <summary>
	/// Mirrors the status path, so the config and status files always share the same folder and the
	/// same editor suffix.
	/// </summary>
	public static string GetSaveGameConfigFullPath()
	{
		string name = "/saveGameConfig.dat"; //WARNING! CHANGE THIS IF YOU CREATE A NEW CANAL TO PUSH THE APP

		if(Application.isEditor)
			name = "/saveGameConfig" + saveGameVersion + ".dat";

		return Application.persistentDataPath + name;
	}

	/// <summary>
	/// Writes the status snapshot first, then the config snapshot. When the config snapshot is null
	/// only the status file is refreshed. LoadGameFromDisk needs both files present, so a status
	/// file with no config file still leads to a fresh start.
	/// </summary>
	public static void SaveGameToDisk()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream fileToSaveGameStatus = null;

		BinaryFormatter bfCfg = new BinaryFormatter();
		FileStream fileToSaveGameConfig = null;

		// FileMode.Truncate fails on a missing file, hence the Exists check choosing between
		// Truncate and Create. Either way the write starts at an empty file, so a shorter new
		// snapshot leaves no leftover bytes from an older one.
		if (File.Exists (GetSaveGameStatusFullPath ()))
			fileToSaveGameStatus = File.Open (GetSaveGameStatusFullPath (), FileMode.Truncate); //v13.3.2
		else
			fileToSaveGameStatus = File.Open (GetSaveGameStatusFullPath (), FileMode.Create);

		// The status snapshot is built and serialized in one step. BinaryFormatter needs every
		// type in the GameStatusData graph to be serializable.
		bf.Serialize(fileToSaveGameStatus, GetGameStatusDataForSerialize());		
		fileToSaveGameStatus.Close();
		fileToSaveGameStatus.Dispose ();

		// The config snapshot is built only after the status file is closed, so an early return
		// here still leaves the new status on disk.
		GameConfigData configData = GetGameConfigDataForSerialize ();
		if (configData == null)
			return;

		if (File.Exists (GetSaveGameConfigFullPath ()))
			fileToSaveGameConfig = File.Open (GetSaveGameConfigFullPath (), FileMode.Truncate); //v13.3.2
		else
			fileToSaveGameConfig = File.Open (GetSaveGameConfigFullPath (), FileMode.Create);

		bfCfg.Serialize (fileToSaveGameConfig, configData);
		fileToSaveGameStatus.Close ();
		fileToSaveGameConfig.Dispose ();
	}

	/// <summary>
	/// Copies the base product fields into a ProductData DTO. If the product's price is null (as
	/// for IAPs, and for diamonds loaded from disk), the two price fields keep ProductData's
	/// initial values.
	/// </summary>
	public static GameConfigData.ProductData CreateProductData(ProductObject data)
	{
		GameConfigData.ProductData productData = new GameConfigData.ProductData ();

		productData.id = data.id;
		if (data.price != null) {
			productData.coinsPrice = data.price.Coins;
			productData.diamondsPrice = data.price.Diamonds;
		}

		productData.imageName = data.imageName;
		productData.nameKey = data.nameKey;
		productData.available = data.available;
		productData.isNew = data.isNew;
		productData.isOffer = data.isOffer;

		return productData;
	}

	/// <summary>
	/// Entry point for restoring a saved game. It resets the player and daily mission controllers,
	/// then either restores both files or, when either file is missing, clears PlayerPrefs and
	/// gives the player a new UID.
	/// </summary>
	public static void LoadGameFromDisk()
	{			
		// Runs before either branch, so restoring and starting fresh both begin from the
		// controllers' initial state. The status loaders only append to the player's lists.
		Singleton<PlayerController>.I.InitializeProperties();
		Singleton<DailyMissionController>.I.Initialize();

		#region GAME STATUS FULL EXPORT

		// Both files are required. A lone status file is ignored, because status entries refer to
		// products and minigames defined by the config.
		if(File.Exists(GetSaveGameConfigFullPath()) && File.Exists(GetSaveGameStatusFullPath()))
		{
			//game config
			BinaryFormatter bfCfg = new BinaryFormatter();
			FileStream fileCfg = File.Open(GetSaveGameConfigFullPath(), FileMode.Open);
			// The cast expects the file to hold a GameConfigData graph written by SaveGameToDisk.
			GameConfigData gcd = (GameConfigData)bfCfg.Deserialize(fileCfg);
			fileCfg.Close();
			fileCfg.Dispose();

			// Config is applied before the status file is even opened, so catalogs are in place
			// when player ownership records are restored.
			LoadGameConfigFromDisk(gcd);

			//game status
			BinaryFormatter bf = new BinaryFormatter();
			FileStream fileSt = File.Open(GetSaveGameStatusFullPath(), FileMode.Open);
			GameStatusData gsd = (GameStatusData)bf.Deserialize(fileSt);
			fileSt.Close();
			fileSt.Dispose();

			LoadGameStatusFromDisk(gsd);
		}
		else
		{
			// The fresh-start path deletes every PlayerPrefs key for the app before creating a new
			// identity.
			PlayerPrefs.DeleteAll();
			Singleton<PlayerController>.I.GenerateUID();
		}
		#endregion
	}

	#endregion

	#region GAME STATUS FULL IMPORT

	#region Load From Disk

	/// <summary>
	/// Rebuilds the minigame, product, farm, album and roulette catalogs from a deserialized
	/// GameConfigData. Each controller is reset just before its section is refilled, because the
	/// Load* helpers only append. The order matters: for example, FarmController is reset after the
	/// product section and right before monsters, which live in FarmController.
	/// </summary>
	public static void LoadGameConfigFromDisk(GameConfigData gcd)
	{
		Singleton<MinigameDataController>.I.ResetSingleton();

		// The list is recreated after the reset and before LoadMinigame appends to it.
		// LoadLevelData runs against this still-empty list.
		Singleton<MinigameDataController>.I.minigames = new List<MinigameObject>();
		Singleton<MinigameDataController>.I.LoadLevelData();

		foreach(GameConfigData.MinigameData mini in gcd.minigamesData)
		{
			// Flags saved as 1/0 integers are turned back into bools, so any nonzero value counts
			// as true.
			MinigameObject mo = LoadMinigame(mini.id, mini.nameKey, mini.descriptionKey, mini.imageName, mini.levelRequired, mini.scoreForExp, mini.order,
				mini.isNew == 0 ? false : true, mini.isComingSoon == 0 ? false : true, mini.available == 0 ? false : true);

			foreach(GameConfigData.MinigameCoinsPrizeData mcp in mini.coinsPrizes)
				LoadMinigamePrize(mo, mcp.scoreFrom, mcp.scoreTo, mcp.scoreForCoin);

		}

		// Both trophy prize lists are recreated here, because LoadMinigameTrophiesPrizes and
		// LoadMinigameGlobalTrophiesPrizes add to whatever list is present.
		Singleton<MinigameDataController>.I.trophiesPrizes = new List<MinigameDataController.TrophiesPrize>();
		foreach(GameConfigData.MinigameTrophyPrizeData mtpd in gcd.minigameTrophyPrizesData)
			LoadMinigameTrophiesPrizes(mtpd.positionFrom, mtpd.positionTo, mtpd.trophies);

		Singleton<MinigameDataController>.I.globalTrophiesPrizes = new List<MinigameDataController.GlobalTrophiesPrize>();
		foreach(GameConfigData.MinigameGlobalTrophyPrizeData mtpd in gcd.minigameGlobalTrophyPrizesData)
			LoadMinigameGlobalTrophiesPrizes(mtpd.reachedTrophies, mtpd.idStickersPack, mtpd.amount);

		Singleton<ProductController>.I.ResetSingleton();

		foreach(GameConfigData.DiamondsData diamonds in gcd.diamondsData)
		{
			// Diamond packs are rebuilt with a null price, an empty name key and isNew false. Only
			// id, image, availability and offer flag come from the file.
			DiamondsObject diamondsObject = Util.ToDerived<ProductObject, DiamondsObject>(CreateProductObject (diamonds.id, null, diamonds.imageName, string.Empty,
				diamonds.available, false, diamonds.isOffer));
			// The saved diamond count goes into the diamonds slot of a new Price with zero coins.
			LoadDiamondsObject (diamondsObject, new Price (0, diamonds.totalDiamonds), diamonds.providerName, diamonds.plusPercentage, 
				diamonds.isBestDeal, diamonds.isPopular);
		}

		foreach(GameConfigData.CoinsData coins in gcd.coinsData)
		{
			// Coin packs are priced in diamonds only, and any saved coin price is dropped.
			Price p = new Price(0, coins.diamondsPrice);

			CoinsObject coinsObject = Util.ToDerived<ProductObject, CoinsObject> (CreateProductObject (coins.id, p, coins.imageName, string.Empty,
				coins.available, false, false));
			LoadCoinsObject (coinsObject, coins.rewardCoins, coins.plusPercentage);
		}

		foreach(GameConfigData.IAPData iaps in gcd.iapData)
		{
			// IAP entries are rebuilt with null price, empty image and name key, available true
			// and both flags false. Only the id, provider name and consumable flag come from the
			// file.
			IAPObject iap = Util.ToDerived<ProductObject, IAPObject>(CreateProductObject (iaps.id, null, string.Empty, string.Empty, true, false, false));
			LoadIAPObject (iap, iaps.providerName, iaps.isConsumable);
		}

		foreach(GameConfigData.ClothesData clothes in gcd.clothesData)
		{
			// Clothes, decoration, garden, fountain, farm, food and potion prices use both saved
			// coin and diamond amounts.
			Price p = new Price(clothes.coinsPrice, clothes.diamondsPrice);

			ClothesObject clothesObject = Util.ToDerived<ProductObject, ClothesObject> (CreateProductObject (clothes.id, p, clothes.imageName, 
				clothes.nameKey, clothes.available, clothes.isNew, clothes.isOffer));
			LoadClothesObject (clothesObject, clothes.type, clothes.slotName, clothes.attachmentName, clothes.levelRequired, 
				clothes.expMultiplier, clothes.byDefault);
		}

		foreach(GameConfigData.DecorationData decorations in gcd.decorationData)
		{
			Price p = new Price(decorations.coinsPrice, decorations.diamondsPrice);

			DecorationObject decoObject = Util.ToDerived<ProductObject, DecorationObject> (CreateProductObject (decorations.id, p, decorations.imageName, 
				decorations.nameKey, decorations.available, decorations.isNew, decorations.isOffer));
			LoadDecorationObject (decoObject, decorations.type, decorations.locationRoom, decorations.levelRequired, decorations.expMultiplier, decorations.byDefault);
		}

		// Garden, fountain, farm and monster lists may be null in a deserialized snapshot, so each
		// is guarded. The other catalog lists are iterated without a check.
		if(gcd.gardenData != null)
		{
			foreach(var garden in gcd.gardenData)
			{
				Price p = new Price(garden.coinsPrice, garden.diamondsPrice);

				GardenObject gardenObject = Util.ToDerived<ProductObject, GardenObject>(CreateProductObject (garden.id, p, garden.imageName, 
					garden.nameKey, garden.available, garden.isNew, garden.isOffer));
				LoadGardenObject(gardenObject, garden.idProductFood, garden.timeCollect, garden.rewardQuantity, garden.mediumImageName,
					garden.fullImageName, garden.byDefault);
			}
		}

		if(gcd.fountainData != null)
		{
			foreach(var fountain in gcd.fountainData)
			{
				Price p = new Price(fountain.coinsPrice, fountain.diamondsPrice);

				FountainObject fountObject = Util.ToDerived<ProductObject, FountainObject>(CreateProductObject (fountain.id, p, fountain.imageName, 
					fountain.nameKey, fountain.available, fountain.isNew, fountain.isOffer));
				LoadFountainObject (fountObject, fountain.likesRequired, fountain.byDefault);
			}
		}

		if(gcd.farmData != null)
		{
			foreach(var farm in gcd.farmData)
			{
				Price p = new Price(farm.coinsPrice, farm.diamondsPrice);

				FarmObject farmObject = Util.ToDerived<ProductObject, FarmObject>(CreateProductObject (farm.id, p, farm.imageName, farm.nameKey,
					farm.available, farm.isNew, farm.isOffer));
				LoadFarmObject (farmObject, farm.timeSpawn, farm.capacity, farm.byDefault);
			}
		}

		// The reset empties FarmController before LoadMonsterObject appends the saved monsters to
		// it.
		Singleton<FarmController>.I.ResetSingleton();

		if(gcd.monstersData != null)
		{
			foreach(var mons in gcd.monstersData)
			{
				Monster monster = new Monster ();
				LoadMonsterObject (monster, mons.id, mons.rewardCoins, mons.rewardDiamonds, mons.area, mons.rewardSpecialClothe, mons.nameKey, mons.imageName);
			}
		}

		foreach(GameConfigData.FoodData food in gcd.foodData)
		{
			Price p = new Price(food.coinsPrice, food.diamondsPrice);

			FoodObject foodObject = Util.ToDerived<ProductObject, FoodObject>(CreateProductObject (food.id, p, food.imageName, food.nameKey,
				food.available, food.isNew, food.isOffer));
			
			// The shelf is dereferenced directly, so a null shelf in any saved food entry throws
			// here.
			LoadFoodObject (foodObject, food.xp, food.tasty, food.hunger, food.levelRequired, food.payWithVideo, food.isDrinkable, food.shelf.id, food.shelf.section);
		}

		foreach(GameConfigData.PotionData potion in gcd.potionsData)
		{
			Price p = new Price(potion.coinsPrice, potion.diamondsPrice);

			PotionObject potionObject = Util.ToDerived<ProductObject, PotionObject>(CreateProductObject (potion.id, p, potion.imageName, potion.nameKey,
				potion.available, potion.isNew, potion.isOffer));
			LoadPotionObject (potionObject, potion.descriptionKey);
		}

		foreach(GameConfigData.StickersPackData sp in gcd.stickersPacksData)
		{
			// Sticker packs are priced in diamonds only and are always rebuilt as available, not
			// new and not on offer.
			Price p = new Price(0, sp.diamondsPrice);

			StickersPackObject stickersPackObj = Util.ToDerived<ProductObject, StickersPackObject>(CreateProductObject (sp.id, p, sp.imageName, sp.nameKey,
				true, false, false));
			LoadStickersPackObject (stickersPackObj, sp.coinsMin, sp.coinsMax, sp.commonAmount, sp.specialAmount, sp.uniqueAmount);
		}

		// Album sheets are cleared before LoadStickersSheet registers each saved sheet.
		Singleton<AlbumController>.I.ResetSingleton();

		foreach(GameConfigData.StickersSheetData ssd in gcd.stickersSheetData)
		{
			StickersSheet ss = LoadStickersSheet (ssd.id, ssd.imageName, new Price (ssd.rewardCoins, ssd.rewardDiamonds), ssd.rewardClothesId);
			foreach(GameConfigData.StickerData esd in ssd.stickers)
			{
				// A sticker is attached only when its recorded sheet id matches the sheet being
				// rebuilt; any sticker that does not match is skipped.
				if(esd.idSheet == ssd.id)
					LoadSticker (ss, esd.id, esd.quality, esd.nameKey, esd.imageName);
			}
		}

		// Roulette prizes are cleared and then re-added in saved order through
		// LoadRoulettePrizeObject.
		Singleton<RouletteController>.I.ResetSingleton();
		foreach(var rouletteData in gcd.roulettePrizesData)
		{
			Price p = new Price(rouletteData.coinsPrize, rouletteData.diamondsPrize);
			LoadRoulettePrizeObject(rouletteData.id, p, rouletteData.chance);
		}
	}

	/// <summary>
	/// Restores the player from a deserialized GameStatusData. Catalogs are expected to be loaded
	/// already. The player's lists must exist, since every section below appends to them. Each
	/// ParseExact call throws FormatException if a stored date does not match the fixed pattern.
	/// </summary>
	public static void LoadGameStatusFromDisk(GameStatusData gsd)
	{
		// Passing null as the format provider makes ParseExact use the current culture. With a
		// fixed numeric pattern like this one, that culture rarely changes the result.
		DateTime dateOfBirth = DateTime.ParseExact(gsd.dateOfBirth, "yyyy-MM-dd HH:mm:ss", null); 

		LoadPlayer(gsd.id, gsd.uid, gsd.nick, gsd.email, gsd.coins, gsd.diamonds, gsd.exp, dateOfBirth,
			gsd.noAds, gsd.allMinigamesUnlocked, gsd.allFoodUnlocked, gsd.subscribed, gsd.gameCenterId, gsd.googlePlayId, gsd.pushToken, gsd.pushUserId);
		
		// LoadPlayerStatus also resets and re-initializes LifeCycleController. It runs before the
		// save date is forwarded below, so forwarding acts on the freshly initialized instance.
		LoadPlayerStatus ((ROOM)(gsd.status.currentRoom), gsd.status.hunger, gsd.status.happiness, 
			gsd.status.energy, gsd.status.hygiene, gsd.status.isSick, gsd.status.isSleeping,
			gsd.status.globalTrophies, gsd.status.dailyMissionsCompleted, gsd.status.dailyMissionsCyclesCompleted);

		// The save date is stored on GameController first, then handed to ForwardFromSaveDate.
		Singleton<GameController>.I.saveDate = DateTime.ParseExact (gsd.saveDate, "yyyy-MM-dd HH:mm:ss", null);
		Singleton<LifeCycleController>.I.ForwardFromSaveDate (Singleton<GameController>.I.saveDate, true);

		// The saved "new product checked" ids are appended only when the player's list exists. If
		// it does not, they are dropped without error.
		if(gsd.clothesProductsNewChecked != null)
		{
			foreach(int index in gsd.clothesProductsNewChecked)
			{
				if(Singleton<PlayerController>.I.newProductsClothesChecked != null)
					Singleton<PlayerController>.I.newProductsClothesChecked.Add(index);
			}
		}

		if(gsd.decorationProductsNewChecked != null)
		{
			foreach(int index in gsd.decorationProductsNewChecked)
			{
				if(Singleton<PlayerController>.I.newProductsDecorationChecked	 != null)
					Singleton<PlayerController>.I.newProductsDecorationChecked.Add(index);
			}
		}
			
		//LOAD ALBUM SHEETS
		foreach(GameStatusData.AlbumSheetStatusData assd in gsd.albumSheetsStatus) 
			LoadPlayerAlbumSheetStatus (assd.idAlbumSheet, assd.timesBurned);

		//LOAD DAILY MISSION
		DateTime missionStartDate = DateTime.ParseExact (gsd.dailyMissionData.startDate, "yyyy-MM-dd HH:mm:ss", null);
		// Replaces the mission and day that DailyMissionController.Initialize set up in
		// LoadGameFromDisk.
		LoadDailyMission(missionStartDate, gsd.dailyMissionData.type, gsd.dailyMissionData.status, 
			gsd.dailyMissionData.idMinigame, gsd.dailyMissionData.idFood, 
			gsd.dailyMissionData.currentValue, gsd.dailyMissionData.valueToReach, gsd.dailyMissionData.day);

		//LOAD DIRT ROOM
		foreach(GameStatusData.DirtRoomData drd in gsd.dirtRoomsData)
		{
			// Each saved room must already have an entry in PlayerController.roomsDirtData.
			// LoadDirtRoom updates that entry in place rather than adding one.
			DateTime lastCleaned = DateTime.ParseExact (drd.lastCleaned, "yyyy-MM-dd HH:mm:ss", null);
			LoadDirtRoom(lastCleaned, drd.room, drd.percentageOfBgDirt, drd.dirtElements, drd.spiderwebElements);
		}

		//LOAD STICKERS  
		foreach(GameStatusData.StickerStatusData ssd in gsd.stickersStatus)
			LoadPlayerStickerStatus (ssd.idSticker, ssd.quantity);


		//LOAD MINIGAMES 
		foreach(GameStatusData.MinigameStatusData msd in gsd.minigamesStatus)
			LoadPlayerMinigameStatus (msd.idMinigame, msd.gamesPlayed, msd.totalScoreEarned, msd.totalCoinsEarned, msd.globalRecordScore, msd.dailyRecordScore,
				msd.trophies, msd.totalExp, msd.level);

		//LOAD BOUGHTSTICKERSPACKS
		foreach(GameStatusData.BoughtStickersPacksData bspd in gsd.boughtStickersPacks)
			LoadPlayerBoughtStickersPacks (bspd.id, bspd.currentQuantity, bspd.cumulativeQuantity);

		//LOAD BOUGHTPOTIONS
		foreach(GameStatusData.BoughtPotionsData bpod in gsd.boughtPotions)
			LoadPlayerBoughtPotions (bpod.id, bpod.currentQuantity, bpod.cumulativeQuantity);

		//LOAD BOUGHT IAPS
		foreach(GameStatusData.BoughtIAPData bo in gsd.boughtIAPData)
			LoadPlayerBoughtIAP (bo.id, DateTime.ParseExact(bo.boughtDate, "yyyy-MM-dd HH:mm:ss", null), bo.exportedToServer);

		//LOAD BOUGHTFOOD
		foreach(GameStatusData.BoughtFoodData bfd in gsd.boughtFood)
			LoadPlayerBoughtFood (bfd.id, bfd.currentQuantity, bfd.cumulativeQuantity);

		//LOAD BOUGHTCOINS
		foreach(GameStatusData.BoughtCoinsData bod in gsd.boughtCoins)
			LoadPlayerBoughtCoins (bod.id, DateTime.ParseExact(bod.boughtDate, "yyyy-MM-dd HH:mm:ss", null), bod.exportedToServer);
		
		//LOAD BOUGHTDIAMONDS	
		foreach(GameStatusData.BoughtDiamondsData bdd in gsd.boughtDiamonds)
			LoadPlayerBoughtDiamonds (bdd.id, DateTime.ParseExact(bdd.boughtDate, "yyyy-MM-dd HH:mm:ss", null), bdd.exportedToServer);
		
		//LOAD BOUGHTCLOTHES
		foreach(GameStatusData.BoughtClothesData bcd in gsd.boughtClothes)
			LoadPlayerBoughtClothes (bcd.id, bcd.equipped, DateTime.ParseExact(bcd.boughtDate, "yyyy-MM-dd HH:mm:ss", null));

		//LOAD BOUGHTDECORATION
		foreach(GameStatusData.BoughtDecorationData bfd in gsd.boughtDecoration)
			LoadPlayerBoughtDecoration (bfd.id, bfd.equipped, DateTime.Parse(bfd.boughtDate));

		// Farms, gardens, fountains and monsters are null-guarded and parse their
		// culture-formatted dates with DateTime.Parse. The sections above assume non-null lists
		// and exact-format dates.
		if(gsd.boughtFarms != null)
		{
			foreach(GameStatusData.BoughtFarmData bfd in gsd.boughtFarms)
				LoadPlayerBoughtFarms(bfd.id, bfd.equipped, DateTime.Parse(bfd.boughtDate));
		}

		if(gsd.boughtGardens != null)
		{
			foreach(GameStatusData.BoughtGardenData bfd in gsd.boughtGardens)
				LoadPlayerBoughtGardens(bfd.id, bfd.equipped, DateTime.Parse(bfd.boughtDate),DateTime.Parse(bfd.initialPlantDate), bfd.state);
		}

		if(gsd.earnedFountains != null)
		{
			foreach(GameStatusData.EarnedFountainData bfd in gsd.earnedFountains)
				LoadPlayerEarnedFountains(bfd.id, bfd.equipped, DateTime.Parse(bfd.earnedDate));
		}

		if(gsd.discoveredMonsters != null)
		{
			foreach(GameStatusData.DiscoveredMonsterData bfd in gsd.discoveredMonsters)
				LoadPlayerDiscoveredMonsters(bfd.id, bfd.currentAmount, bfd.totalTimesAmount, DateTime.Parse(bfd.discoveredDate));
		}

		// Transactions are restored last, each with its original date and export flag.
		foreach(GameStatusData.CashTransactionsData ctd in gsd.cashTransactions)
			LoadPlayerCashTransactions (ctd.type, ctd.coinsAmount, ctd.diamondsAmount, DateTime.ParseExact(ctd.transactionDate, "yyyy-MM-dd HH:mm:ss", null), ctd.exportedToServer);


	}

	#endregion

	#region Load From Server

	/// <summary>
	/// Rebuilds all catalogs from server JSON. Its layout differs from the disk snapshot. Coin
	/// prizes for minigames and stickers for sheets arrive as flat arrays filtered by an id field.
	/// Monsters, sticker sheets, stickers and roulette config sit at the top level, while products
	/// are grouped under "products". Typed values come from SimpleJSON's implicit conversions and
	/// As* accessors.
	/// </summary>
	public static void LoadGameConfigFromServer(JSONNode gameConfigData)
	{
		Singleton<MinigameDataController>.I.ResetSingleton();

		Singleton<MinigameDataController>.I.minigames = new List<MinigameObject>();
		// Same preparation as the disk path: the minigame list is recreated and LoadLevelData runs
		// before any minigame is added.
		Singleton<MinigameDataController>.I.LoadLevelData();

		JSONNode minigames = gameConfigData["minigames"];

		// Minigame definitions live under "list". Coin prizes, trophy prizes and global trophy
		// prizes are sibling arrays in the same "minigames" node.
		JSONArray nodesMinigame = minigames["list"].AsArray;

		foreach(JSONNode minigame in nodesMinigame)
		{
			int id = minigame["id"];
			string nameKey = minigame["nameKey"];
			string descriptionKey = minigame["descriptionKey"];
			string imageName = minigame["imageName"];
			int levelRequired = minigame["levelRequired"];
			int scoreForExp = minigame["scoreForExp"];
			int order = minigame["order"];
			bool isNew = minigame["isNew"];
			bool isComingSoon = minigame["isComingSoon"];
			bool available = minigame["available"];

			MinigameObject mo = LoadMinigame(id, nameKey, descriptionKey, imageName, levelRequired, scoreForExp, 
				order, isNew, isComingSoon, available);
				
			//minigame prizes
			JSONArray nodesMinigameCoinPrizes = minigames["coinsPrizes"].AsArray;
			foreach(JSONNode minigameCoinPrize in nodesMinigameCoinPrizes)
			{
				// A prize row belongs to this minigame when its idMinigame equals the minigame's
				// id, both read as integers.
				if(minigameCoinPrize["idMinigame"].AsInt == minigame["id"].AsInt)
				{
					int scoreFrom = minigameCoinPrize["scoreFrom"];
					int scoreTo = minigameCoinPrize["scoreTo"];
					float scoreForCoin = minigameCoinPrize["scoreForCoin"];

					LoadMinigamePrize(mo, scoreFrom, scoreTo, scoreForCoin);
				}
			}
		}
		Singleton<MinigameDataController>.I.trophiesPrizes = new List<MinigameDataController.TrophiesPrize>();
		//minigame prizes
		JSONArray nodesMinigameTrophiesPrizes = minigames["trophiesPrizes"].AsArray;
		foreach(JSONNode minigameTrophiesPrize in nodesMinigameTrophiesPrizes)
		{
			int positionFrom = minigameTrophiesPrize["positionFrom"];
			int positionTo = minigameTrophiesPrize["positionTo"];
			int trophies = minigameTrophiesPrize["trophies"];
			LoadMinigameTrophiesPrizes(positionFrom, positionTo, trophies);
		}
	
		Singleton<MinigameDataController>.I.globalTrophiesPrizes = new List<MinigameDataController.GlobalTrophiesPrize>();
		//global trophies prizes
		JSONArray nodesMinigameGlobalTrophiesPrizes = minigames["globalTrophiesPrizes"].AsArray;
		foreach(JSONNode minigameGlobalTrophiesPrize in nodesMinigameGlobalTrophiesPrizes)
		{
			int reachedTrophies = minigameGlobalTrophiesPrize["reachedTrophies"];
			int idStickersPack = minigameGlobalTrophiesPrize["idStickersPack"];
			int amount = minigameGlobalTrophiesPrize["amount"];
			LoadMinigameGlobalTrophiesPrizes(reachedTrophies, idStickersPack, amount);
		}

		// Unlike the disk path, FarmController is reset here together with ProductController,
		// before any product is read.
		Singleton<ProductController>.I.ResetSingleton();
		Singleton<FarmController>.I.ResetSingleton();

		JSONNode products = gameConfigData["products"];
		JSONNode monsters = gameConfigData["monsters"];


		JSONArray nodesDiamonds = products["diamonds"].AsArray;
		foreach(JSONNode diamonds in nodesDiamonds)
		{
			// Diamond packs get a zero Price here rather than null. Their amount comes from the
			// "diamonds" key and goes into totalDiamonds.
			DiamondsObject diamondsObject = Util.ToDerived<ProductObject, DiamondsObject>(CreateProductObject ((int)diamonds["id"], new Price(0, 0), 
				(string)diamonds["imageName"], string.Empty, (bool)diamonds["available"], false, (bool)diamonds["isOffer"]));
			LoadDiamondsObject (diamondsObject, new Price (0, (int)diamonds["diamonds"]), (string)diamonds["providerName"], (int)diamonds["plusPercentage"], 
				(bool)diamonds["isBestDeal"], (bool)diamonds["isPopular"]);
		}

		JSONArray nodesIAP = products["iap"].AsArray;
		foreach(JSONNode iaps in nodesIAP)
		{
			// IAP entries carry only id, provider name and consumable flag. The rest is fixed:
			// zero price, empty strings, available, not new, not on offer.
			IAPObject iap = Util.ToDerived<ProductObject, IAPObject>(CreateProductObject ((int)iaps["id"], new Price(0, 0), string.Empty, string.Empty, 
				true, false, false));
			LoadIAPObject (iap, (string)iaps["providerName"], (bool)iaps["isConsumable"]);
		}

		JSONArray nodesCoins = products["coins"].AsArray;
		foreach(JSONNode coins in nodesCoins)
		{
			// A coin pack's cost is read from its "diamonds" key and its payout from
			// "rewardCoins".
			Price p = new Price(0, (int)coins["diamonds"]);

			CoinsObject coinsObject = Util.ToDerived<ProductObject, CoinsObject> (CreateProductObject ((int)coins["id"], p, (string)coins["imageName"], 
				string.Empty, (bool)coins["available"], false, false));
			LoadCoinsObject (coinsObject, (int)coins["rewardCoins"], (int)coins["plusPercentage"]);
		}

		JSONArray nodesClothes = products["clothes"].AsArray;
		foreach(JSONNode clothes in nodesClothes)
		{
			// Either price key may be absent; the null checks then fall back to 0. For example,
			// {"coins":150} with no diamonds key gives Price(150, 0).
			Price p = new Price(clothes["coins"] != null ? clothes["coins"].AsInt : 0, clothes["diamonds"] != null ? clothes["diamonds"].AsInt : 0);

			ClothesObject clothesObject = Util.ToDerived<ProductObject, ClothesObject> (CreateProductObject ((int)clothes["id"], p, (string)clothes["imageName"], 
				(string)clothes["nameKey"], (bool)clothes["available"], (bool)clothes["isNew"], (bool)clothes["isOffer"]));
			LoadClothesObject (clothesObject, (string)clothes["type"], (string)clothes["slotName"], (string)clothes["attachmentName"], (int)clothes["levelRequired"], 
				clothes["expMultiplier"].AsDouble, clothes["byDefault"].AsBool);
		}

		JSONArray nodesDecoration = products["decoration"].AsArray;
		foreach(JSONNode decoration in nodesDecoration)
		{
			Price p = new Price(decoration["coins"] != null ? decoration["coins"].AsInt : 0, decoration["diamonds"] != null ? decoration["diamonds"].AsInt : 0);

			DecorationObject decoObject = Util.ToDerived<ProductObject, DecorationObject> (CreateProductObject ((int)decoration["id"], p, (string)decoration["imageName"], 
				(string)decoration["nameKey"], (bool)decoration["available"], (bool)decoration["isNew"], (bool)decoration["isOffer"]));
			LoadDecorationObject (decoObject, (string)decoration["type"], (string)decoration["locationRoom"], 
				(int)decoration["levelRequired"], decoration["expMultiplier"].AsDouble, (bool)decoration["byDefault"]);
		}

		// Farms, gardens, fountains and monsters are optional sections, skipped when the array is
		// missing. Diamonds, IAP, coins, clothes, decoration, food, potions and sticker packs are
		// read without that check.
		if(products["farms"].AsArray != null)
		{
			JSONArray nodesFarm = products["farms"].AsArray;
			foreach(JSONNode farm in nodesFarm)
			{
				Price p = new Price(farm["coins"] != null ? farm["coins"].AsInt : 0, farm["diamonds"] != null ? farm["diamonds"].AsInt : 0);

				FarmObject farmObject = Util.ToDerived<ProductObject, FarmObject>(CreateProductObject ((int)farm["id"], p, (string)farm["imageName"], 
					(string)farm["nameKey"], (bool)farm["available"],(bool) farm["isNew"], (bool)farm["isOffer"]));
				LoadFarmObject (farmObject, farm["timeSpawn"].AsFloat, farm["capacity"].AsInt, farm["byDefault"].AsBool);
			}
		}

		if(products["gardens"].AsArray != null)
		{
			JSONArray nodesGarden = products["gardens"].AsArray;
			foreach(JSONNode garden in nodesGarden)
			{
				Price p = new Price(garden["coins"] != null ? garden["coins"].AsInt : 0, garden["diamonds"] != null ? garden["diamonds"].AsInt : 0);

				GardenObject gardenObject = Util.ToDerived<ProductObject, GardenObject>(CreateProductObject ((int)garden["id"], p, (string)garden["imageName"], 
					(string)garden["nameKey"], garden["available"].AsBool, garden["isNew"].AsBool, garden["isOffer"].AsBool));
				LoadGardenObject(gardenObject, garden["idProductFood"].AsInt, garden["timeCollect"].AsFloat, garden["rewardQuantity"].AsInt, (string)garden["mediumImageName"],(string)garden["fullImageName"], (bool)garden["byDefault"]);
			}
		}

		if(products["fountains"].AsArray != null)
		{
			JSONArray nodesFountains = products["fountains"].AsArray;
			foreach(JSONNode fountain in nodesFountains)
			{
				Price p = new Price(fountain["coins"] != null ? fountain["coins"].AsInt : 0, fountain["diamonds"] != null ? fountain["diamonds"].AsInt : 0);

				FountainObject fountObject = Util.ToDerived<ProductObject, FountainObject>(CreateProductObject ((int)fountain["id"], p, (string)fountain["imageName"], 
					(string)fountain["nameKey"], fountain["available"].AsBool, fountain["isNew"].AsBool, fountain["isOffer"].AsBool));
				LoadFountainObject (fountObject, (int)fountain["likesRequired"], (bool)fountain["byDefault"]);
			}
		}

		// Monsters are read from the top-level "monsters" array, not from "products".
		if(gameConfigData["monsters"].AsArray != null)
		{
			JSONArray nodesMonsters = gameConfigData["monsters"].AsArray;
			foreach(JSONNode mons in nodesMonsters)
			{
				Monster monster = new Monster ();
				LoadMonsterObject (monster, mons["id"].AsInt, mons["rewardCoins"].AsInt, mons["rewardDiamonds"].AsInt, mons["area"].AsInt, mons["rewardSpecialClothe"].AsBool, mons["nameKey"], mons["imageName"]);
			}
		}

		JSONArray nodesFood = products["food"].AsArray;
		foreach(JSONNode food in nodesFood)
		{
			Price p = new Price(food["coins"] != null ? food["coins"].AsInt : 0, food["diamonds"] != null ? food["diamonds"].AsInt : 0);

			FoodObject foodObject = Util.ToDerived<ProductObject, FoodObject>(CreateProductObject ((int)food["id"], p, (string)food["imageName"], 
				(string)food["nameKey"], (bool)food["available"], (bool)food["isNew"], (bool)food["isOffer"]));
			// The food's shelf is given as two flat keys, "idShelf" and "section". LoadFoodObject
			// combines them into a FoodShelf.
			LoadFoodObject (foodObject, (int)food["xp"], (int)food["tasty"], (int)food["hunger"], (int)food["levelRequired"], (bool)food["payWithVideo"],
				(bool)food["isDrinkable"], (int)food["idShelf"], (int)food["section"]);
		}

		JSONArray nodesPotions = products["potions"].AsArray;
		foreach(JSONNode potion in nodesPotions)
		{
			Price p = new Price(potion["coins"] != null ? potion["coins"].AsInt : 0, potion["diamonds"] != null ? potion["diamonds"].AsInt : 0);

			PotionObject potionObject = Util.ToDerived<ProductObject, PotionObject>(CreateProductObject ((int)potion["id"], p, (string)potion["imageName"], 
				(string)potion["nameKey"], (bool)potion["available"], (bool)potion["isNew"], (bool)potion["isOffer"]));
			LoadPotionObject (potionObject, (string)potion["descriptionKey"]);
		}

		// The JSON key is "stickerPacks". Packs are priced in diamonds only and always built
		// available, not new and not on offer.
		JSONArray nodesStickersPacks = products["stickerPacks"].AsArray;
		foreach(JSONNode sp in nodesStickersPacks)
		{
			Price p = new Price(0, (int)sp["diamonds"]);

			StickersPackObject stickersPackObj = Util.ToDerived<ProductObject, StickersPackObject>(CreateProductObject ((int)sp["id"], p, (string)sp["imageName"], 
				(string)sp["nameKey"], true, false, false));
			LoadStickersPackObject (stickersPackObj, (int)sp["coinsMin"],(int)sp["coinsMax"], (int)sp["commonAmount"], (int)sp["specialAmount"], (int)sp["uniqueAmount"]);
		}


		Singleton<AlbumController>.I.ResetSingleton();
		// Stickers come from one flat top-level array that is rescanned for each sheet. A sticker
		// is added to a sheet when its idSheet equals the sheet's id.
		JSONNode nodesStickersSheets = gameConfigData["stickersSheets"];
		foreach(JSONNode stickerSheets in nodesStickersSheets.AsArray)
		{
			StickersSheet ss = LoadStickersSheet ((int)stickerSheets["id"], (string)stickerSheets["imageName"], new Price((int)stickerSheets["rewardCoins"], (int)stickerSheets["rewardDiamonds"]), (int)stickerSheets["rewardClothesId"]);

			JSONArray nodesStickers = gameConfigData["stickers"].AsArray;

			foreach(JSONNode stickers in nodesStickers)
			{
				if(stickers["idSheet"].AsInt == stickerSheets["id"].AsInt)
					LoadSticker (ss, (int)stickers["id"], (int)stickers["quality"], (string)stickers["nameKey"], (string)stickers["imageName"]);
			}
		}

		Singleton<RouletteController>.I.ResetSingleton();
		// Roulette prizes come from "rouletteConfig", with separate coin and diamond prize keys
		// combined into one Price.
		JSONArray nodesRouletteConfig = gameConfigData["rouletteConfig"].AsArray;
		foreach(JSONNode config in nodesRouletteConfig)
			LoadRoulettePrizeObject((int)config["id"], 
									new Price((int)config["coinsPrize"], (int)config["diamondsPrize"]), 
									(int)config["chance"]);
		
	}

	/// <summary>
	/// Appends one sticker to the given sheet. The sheet's list must already exist, as
	/// LoadStickersSheet guarantees. The integer quality is cast straight to STICKER_QUALITY.
	/// </summary>
	public static void LoadSticker(StickersSheet stickersSheet, int id, int quality, string nameKey, string imageName)
	{
		Sticker sticker = new Sticker();
		sticker.id = id;
		sticker.quality = (STICKER_QUALITY)quality;
		sticker.nameKey = nameKey;
		sticker.imageName = imageName;

		stickersSheet.stickers.Add(sticker);
	}

	/// <summary>
	/// Adds one prize to RouletteController's list without checking for duplicate ids. Both callers
	/// reset the controller first.
	/// </summary>
	public static void LoadRoulettePrizeObject(int id, Price prize, int chance)
	{
		RoulettePrize roulettePrize = new RoulettePrize();
		roulettePrize.id = id;
		roulettePrize.prize = prize;
		roulettePrize.chance = chance;
	

		Singleton<RouletteController>.I.roulettePrizes.Add(roulettePrize);
	}

	/// <summary>
	/// Creates a sheet with an empty sticker list and registers it with AlbumController before any
	/// sticker is added. It returns the sheet so the caller can fill it through LoadSticker.
	/// </summary>
	public static StickersSheet LoadStickersSheet(int id, string imageName, Price reward, int rewardClothesId)
	{
		StickersSheet ss = new StickersSheet();
		ss.id = id;
		ss.imageName = imageName;
		ss.reward = reward;
		ss.rewardClothesId = rewardClothesId;
		ss.stickers = new List<Sticker>();

		Singleton<AlbumController>.I.stickersSheets.Add(ss);

		return ss;
	}


	/// <summary>
	/// Creates a minigame with an empty coin prize list and appends it to
	/// MinigameDataController.minigames. That list must exist, which both config loaders ensure by
	/// recreating it first.
	/// </summary>
	public static MinigameObject LoadMinigame(int id, string nameKey, string descriptionKey, string imageName, int levelRequired, int scoreForExp, int order,
		bool isNew, bool isComingSoon, bool available)
	{
		MinigameObject minigameObject = new MinigameObject();
		minigameObject.id = id;
		minigameObject.nameKey = nameKey;
		minigameObject.descriptionKey = descriptionKey;
		minigameObject.imageName = imageName;
		minigameObject.levelRequired = levelRequired;
		minigameObject.order = order;
		minigameObject.isNew = isNew;
		minigameObject.isComingSoon = isComingSoon;
		minigameObject.available = available;
		minigameObject.scoreForExp = scoreForExp;

		minigameObject.coinsPrizes = new List<MinigameObject.CoinPrize>();

		Singleton<MinigameDataController>.I.minigames.Add(minigameObject);

		return minigameObject;
	}

	/// <summary>
	/// Adds one score band to the minigame's prize list. Bands are kept in the order they are
	/// loaded, with no sorting or overlap check.
	/// </summary>
	public static void LoadMinigamePrize(MinigameObject minigame, int scoreFrom, int scoreTo, float scoreForCoin)
	{
		MinigameObject.CoinPrize cp = new MinigameObject.CoinPrize();
		cp.scoreFrom = scoreFrom;
		cp.scoreTo = scoreTo;
		cp.scoreForCoin = scoreForCoin;

		minigame.coinsPrizes.Add(cp);
	}

	/// <summary>
	/// Adds one finishing-position band with its trophy award to the controller's trophy prize
	/// list.
	/// </summary>
	public static void LoadMinigameTrophiesPrizes(int positionFrom, int positionTo, int trophies)
	{
		MinigameDataController.TrophiesPrize trophiesPrize = new MinigameDataController.TrophiesPrize();
		trophiesPrize.positionFrom = positionFrom;
		trophiesPrize.positionTo = positionTo;
		trophiesPrize.trophies = trophies;

		Singleton<MinigameDataController>.I.trophiesPrizes.Add(trophiesPrize);
	}

	/// <summary>
	/// Adds one prize for reaching a global trophy count, expressed as a sticker pack id and an
	/// amount.
	/// </summary>
	public static void LoadMinigameGlobalTrophiesPrizes(int reachedTrophies, int idStickersPack, int amount)
	{
		MinigameDataController.GlobalTrophiesPrize globalTrophiesPrize = new MinigameDataController.GlobalTrophiesPrize();
		globalTrophiesPrize.reachedTrophies = reachedTrophies;
		globalTrophiesPrize.idStickersPack = idStickersPack;
		globalTrophiesPrize.amount = amount;

		Singleton<MinigameDataController>.I.globalTrophiesPrizes.Add(globalTrophiesPrize);
	}

	/// <summary>
	/// Fills the diamond-pack fields and registers the pack in ProductController.productsDiamonds.
	/// totalDiamonds arrives as a Price with the count in its diamonds slot.
	/// </summary>
	public static void LoadDiamondsObject(DiamondsObject diamondsObject, Price totalDiamonds, string providerName, int plusPercentage, 
		bool isBestDeal, bool isPopular)
	{
		diamondsObject.totalDiamonds = totalDiamonds;
		diamondsObject.providerName = providerName;
		diamondsObject.plusPercentage = plusPercentage;
		diamondsObject.isBestDeal = isBestDeal;
		diamondsObject.isPopular = isPopular;

		Singleton<ProductController>.I.productsDiamonds.Add(diamondsObject);
	}

	/// <summary>
	/// Sets the store provider name and consumable flag, then registers the IAP in
	/// ProductController.productsIAP.
	/// </summary>
	public static void LoadIAPObject(IAPObject iap, string providerName, bool isConsumable)
	{
		iap.providerName = providerName;
		iap.isConsumable = isConsumable;

		Singleton<ProductController>.I.productsIAP.Add(iap);
	}

	/// <summary>
	/// The coin reward is wrapped in a Price with zero diamonds. The saver later reads it back
	/// through rewardCoins.Coins.
	/// </summary>
	public static void LoadCoinsObject(CoinsObject coinsObject, int rewardCoins, int plusPercentage)
	{
		coinsObject.rewardCoins = new Price (rewardCoins, 0);
		coinsObject.plusPercentage = plusPercentage;

		Singleton<ProductController>.I.productsCoins.Add(coinsObject);
	}

	/// <summary>
	/// Sets the clothing-specific fields on the already-built base product and appends it to
	/// productsClothes.
	/// </summary>
	public static void LoadClothesObject(ClothesObject clothesObject, string type, string slotName, string attachmentName, int levelRequired,
		double expMultiplier, bool byDefault)
	{
		clothesObject.type = type;
		clothesObject.slotName = slotName;
		clothesObject.attachmentName = attachmentName;
		clothesObject.levelRequired = levelRequired;
		clothesObject.expMultiplier = expMultiplier;
		clothesObject.byDefault = byDefault;

		Singleton<ProductController>.I.productsClothes.Add(clothesObject);
	}

	/// <summary>
	/// Sets the decoration fields, including the room name it belongs to as a string, and appends
	/// it to productsDecoration.
	/// </summary>
	public static void LoadDecorationObject(DecorationObject decorationObject, string type, string locationRoom, int levelRequired, 
		double expMultiplier, bool byDefault)
	{
		decorationObject.type = type;
		decorationObject.locationRoom = locationRoom;
		decorationObject.levelRequired = levelRequired;
		decorationObject.expMultiplier = expMultiplier;
		decorationObject.byDefault = byDefault;
		Singleton<ProductController>.I.productsDecoration.Add(decorationObject);
	}

	/// <summary>
	/// Sets the farm's spawn time, capacity and default flag, and appends it to productsFarm.
	/// </summary>
	public static void LoadFarmObject(FarmObject farmObject, float timeSpawn, int capacity, bool byDefault)
	{
		farmObject.timeSpawn = timeSpawn;
		farmObject.capacity = capacity;
		farmObject.byDefault = byDefault;
		Singleton<ProductController>.I.productsFarm.Add(farmObject);
	}

	/// <summary>
	/// Sets the garden's collect time, reward, linked food product id and growth images, and
	/// appends it to productsGardens.
	/// </summary>
	public static void LoadGardenObject(GardenObject gardenObject, int idProductFood, float timeCollect, int rewardQuantity, string mediumImageName, string fullImageName , bool byDefault)
	{
		gardenObject.timeCollect = timeCollect;
		gardenObject.rewardQuantity = rewardQuantity;
		gardenObject.idProductFood = idProductFood;
		gardenObject.mediumImageName = mediumImageName;
		gardenObject.fullImagName = fullImageName;
		gardenObject.byDefault = byDefault;
		Singleton<ProductController>.I.productsGardens.Add(gardenObject);
	}

	/// <summary>
	/// Sets the likes threshold and default flag, and appends the fountain to productsFountains.
	/// </summary>
	public static void LoadFountainObject(FountainObject fountainObject, int likesRequired, bool byDefault)
	{
		fountainObject.likesRequired = likesRequired;
		fountainObject.byDefault = byDefault;
		Singleton<ProductController>.I.productsFountains.Add(fountainObject);
	}

	/// <summary>
	/// Fills a caller-supplied Monster and appends it to FarmController.monsters. Callers reset
	/// that controller before the first call.
	/// </summary>
	public static void LoadMonsterObject(Monster mons, int id, int rewardCoins, int rewardDiamonds, int area, bool rewardSpecialClothe, string nameKey, string imageName)
	{
		mons.id = id;
		mons.rewardCoins = rewardCoins;
		mons.rewardDiamonds = rewardDiamonds;
		mons.area = area;
		mons.rewardSpecialClothe = rewardSpecialClothe;
		mons.nameKey = nameKey;
		mons.imageName = imageName;

		Singleton<FarmController>.I.monsters.Add(mons);
	}

	/// <summary>
	/// Sets the food stats and builds a new FoodShelf from the two shelf numbers before appending
	/// to productsFood.
	/// </summary>
	public static void LoadFoodObject(FoodObject foodObject, int xp, int tasty, int hunger, int levelRequired, bool payWithVideo, 
		bool isDrinkable, int idShelf, int section)
	{
		foodObject.xp = xp;
		foodObject.tasty = tasty;
		foodObject.hunger = hunger;
		foodObject.levelRequired = levelRequired;
		foodObject.payWithVideo = payWithVideo;
		foodObject.isDrinkable = isDrinkable;

		foodObject.shelf = new FoodObject.FoodShelf ();
		foodObject.shelf.id = idShelf;
		foodObject.shelf.section = section;
		Singleton<ProductController>.I.productsFood.Add(foodObject);
	}

	/// <summary>
	/// Potions add only a description key to the base product before being appended to
	/// productsPotions.
	/// </summary>
	public static void LoadPotionObject(PotionObject potionObject, string descriptionKey)
	{
		potionObject.descriptionKey = descriptionKey;

		Singleton<ProductController>.I.productsPotions.Add(potionObject);
	}

	/// <summary>
	/// Sets the coin range and the three sticker-quality counts a pack yields, then appends it to
	/// productsStickersPacks.
	/// </summary>
	public static void LoadStickersPackObject(StickersPackObject stickersPackObject, int coinsMin, int coinsMax, int commonAmount, int specialAmount, int uniqueAmount)
	{
		stickersPackObject.coinsMin = coinsMin;
		stickersPackObject.coinsMax = coinsMax;
		stickersPackObject.commonAmount = commonAmount;
		stickersPackObject.specialAmount = specialAmount;
		stickersPackObject.uniqueAmount = uniqueAmount;

		Singleton<ProductController>.I.productsStickersPacks.Add(stickersPackObject);
	}

	/// <summary>
	/// Builds only the base ProductObject. Every caller passes it through Util.ToDerived to get the
	/// concrete product type before setting type-specific fields.
	/// </summary>
	public static ProductObject CreateProductObject	(int id, Price price, string imageName, string nameKey, bool available, bool isNew, bool isOffer)
	{
		ProductObject data = new ProductObject();
		data.id = id;
		data.price = price;
		data.imageName = imageName;
		data.nameKey = nameKey;
		data.available = available;
		data.isNew = isNew;
		data.isOffer = isOffer;

		return data;
	}

	//UPDATE FROM VERSION v12.2.6
	//NOW THIS METHOD ONLY UPDATES GAME STATUS, NOT MINIGAMES DATA OR PRODUCTS,
	//BECAUSE THAT DATA IS ALREADY LOADED FROM SERVER IN OTHER METHOD.
	public static void LoadGameStatusFromServer(JSONNode gameStatusData)
	{		
		// Only player state is rebuilt here, because catalogs arrive through
		// LoadGameConfigFromServer. The life cycle is forwarded from whatever
		// GameController.saveDate already holds, since this method reads no save date from the
		// JSON.
		Singleton<PlayerController>.I.InitializeProperties();

		JSONNode player = gameStatusData["player"];
		// The server's date of birth must match the same fixed pattern used by the disk format, or
		// ParseExact throws.
		DateTime dateOfBirth = DateTime.ParseExact(player["dateOfBirth"], "yyyy-MM-dd HH:mm:ss", null);
		LoadPlayer(player["id"].AsInt, player["uid"], player["nick"], player["email"], player["coins"].AsInt, player["diamonds"].AsInt, player["exp"].AsInt, dateOfBirth, 
			player["noAds"].AsBool, player["allMinigamesUnlocked"].AsBool, player["allFoodUnlocked"].AsBool, player["subscribed"].AsBool, player["gameCenterId"], 
			player["googlePlayId"], player["pushToken"], player["pushUserId"]);

		JSONNode playerStatus = gameStatusData["playerStatus"];
		// Status values are read as integers and bools, with currentRoom cast to the ROOM enum.
		LoadPlayerStatus ((ROOM)playerStatus["currentRoom"].AsInt, playerStatus["hunger"].AsInt, playerStatus["happiness"].AsInt, 
			playerStatus["energy"].AsInt, playerStatus["hygiene"].AsInt, playerStatus["isSick"].AsBool, playerStatus["isSleeping"].AsBool,
			playerStatus["globalTrophies"].AsInt, playerStatus["dailyMissionsCompleted"].AsInt,
			playerStatus["dailyMissionsCyclesCompleted"].AsInt);

		Singleton<LifeCycleController>.I.ForwardFromSaveDate(Singleton<GameController>.I.saveDate, true);

		JSONNode playerAlbumSheetStatus = gameStatusData["playerAlbumSheetStatus"];
		foreach(JSONNode albumSheetStatus in playerAlbumSheetStatus.AsArray)
			LoadPlayerAlbumSheetStatus(albumSheetStatus["idStickersSheet"], albumSheetStatus["timesBurned"]);

		JSONNode playerStickersStatus = gameStatusData["playerStickersStatus"];
		foreach(JSONNode stickerStatus in playerStickersStatus.AsArray)
			LoadPlayerStickerStatus(stickerStatus["idSticker"], stickerStatus["quantity"]);

		JSONNode playerMinigamesStatus = gameStatusData["playerMinigamesStatus"];
		foreach(JSONNode minigameStatus in playerMinigamesStatus.AsArray)
		{
			LoadPlayerMinigameStatus(minigameStatus["idMinigame"].AsInt, minigameStatus["gamesPlayed"].AsInt, minigameStatus["totalScoreEarned"].AsInt,
				minigameStatus["totalCoinsEarned"].AsInt, minigameStatus["globalRecordScore"].AsInt, minigameStatus["dailyRecordScore"].AsInt,
				minigameStatus["trophies"].AsInt, minigameStatus["totalExp"].AsInt, minigameStatus["level"].AsInt);
		}

		JSONNode playerBoughtStickersPacks = gameStatusData["playerBoughtStickersPacks"];
		foreach(JSONNode playerBoughtStickersPack in playerBoughtStickersPacks.AsArray)
		{
			LoadPlayerBoughtStickersPacks (playerBoughtStickersPack["idProductStickersPack"].AsInt, playerBoughtStickersPack["currentQuantity"].AsInt, playerBoughtStickersPack["cumulativeQuantity"].AsInt);
		}

		JSONNode playerBoughtPotions = gameStatusData["playerBoughtPotions"];
		foreach(JSONNode playerBoughtPotion in playerBoughtPotions.AsArray)
		{
			LoadPlayerBoughtPotions(playerBoughtPotion["idProductPotion"].AsInt, playerBoughtPotion["currentQuantity"].AsInt, playerBoughtPotion["cumulativeQuantity"].AsInt);
		}

		JSONNode playerBoughtIAPs = gameStatusData["playerBoughtIAPs"];
		foreach(JSONNode playerBoughtIAP in playerBoughtIAPs.AsArray)
		{
			DateTime dateTime = DateTime.ParseExact(playerBoughtIAP["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
			// IAP and coin purchases received from the server are marked as already exported to
			// the server.
			LoadPlayerBoughtIAP(playerBoughtIAP["idProductIAP"].AsInt, dateTime, true);
		}

		JSONNode playerBoughtCoins = gameStatusData["playerBoughtCoins"];
		foreach(JSONNode playerBoughtCoin in playerBoughtCoins.AsArray)
		{
			DateTime dateTime = DateTime.ParseExact(playerBoughtCoin["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
			LoadPlayerBoughtCoins(playerBoughtCoin["idProductCoins"].AsInt, dateTime, true);
		}

		JSONNode playerBoughtFood = gameStatusData["playerBoughtFood"];
		foreach(JSONNode boughtFood in playerBoughtFood.AsArray)
		{
			LoadPlayerBoughtFood(boughtFood["idProductFood"].AsInt, boughtFood["currentQuantity"].AsInt, boughtFood["cumulativeQuantity"].AsInt);
		}

		JSONNode playerBoughtClothes = gameStatusData["playerBoughtClothes"];
		foreach(JSONNode boughtClothes in playerBoughtClothes.AsArray)
		{
			DateTime dateTime = DateTime.ParseExact(boughtClothes["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
			LoadPlayerBoughtClothes(boughtClothes["idProductClothes"].AsInt, boughtClothes["equipped"].AsBool, dateTime);
		}

		JSONNode playerBoughtDecoration = gameStatusData["playerBoughtDecoration"];
		foreach(JSONNode boughtDecoration in playerBoughtDecoration.AsArray)
		{
			DateTime dateTime = DateTime.ParseExact(boughtDecoration["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
			LoadPlayerBoughtDecoration(boughtDecoration["idProductDecoration"].AsInt, boughtDecoration["equipped"].AsBool, dateTime);
		}

		// Farms, gardens, fountains and monsters are optional arrays here too. Every other section
		// is read without a presence check.
		if(gameStatusData["playerBoughtFarms"].AsArray != null)
		{
			JSONNode playerBoughtFarms = gameStatusData["playerBoughtFarms"];
			foreach(JSONNode boughtFarms in playerBoughtFarms.AsArray)
			{
				DateTime dateTime = DateTime.ParseExact(boughtFarms["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
				LoadPlayerBoughtFarms(boughtFarms["idProductFarm"].AsInt, boughtFarms["equipped"].AsBool, dateTime);
			}
		}

		if(gameStatusData["playerBoughtGardens"].AsArray != null)
		{
			JSONNode playerBoughtGardens = gameStatusData["playerBoughtGardens"];
			foreach(JSONNode boughtGardens in playerBoughtGardens.AsArray)
			{
				DateTime dateTime = DateTime.ParseExact(boughtGardens["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
				DateTime initialPlantDate = DateTime.ParseExact(boughtGardens["initialPlantDate"], "yyyy-MM-dd HH:mm:ss", null);
				LoadPlayerBoughtGardens(boughtGardens["idProductGarden"].AsInt, boughtGardens["equipped"].AsBool, dateTime, initialPlantDate, boughtGardens["state"].AsInt);
			}
		}

		if(gameStatusData["playerEarnedFountains"].AsArray != null)
		{
			JSONNode playerEarnedFountains = gameStatusData["playerEarnedFountains"];
			foreach(JSONNode earnedFountains in playerEarnedFountains.AsArray)
			{
				// Earned fountains carry their date under the key "boughtDate".
				DateTime dateTime = DateTime.ParseExact(earnedFountains["boughtDate"], "yyyy-MM-dd HH:mm:ss", null);
				LoadPlayerEarnedFountains(earnedFountains["idProductFountain"].AsInt, earnedFountains["equipped"].AsBool, dateTime);
			}
		}

		if(gameStatusData["playerDiscoveredMonsters"].AsArray != null)
		{
			JSONNode playerDiscoveredMonsters = gameStatusData["playerDiscoveredMonsters"];
			foreach(JSONNode discoveredMonsters in playerDiscoveredMonsters.AsArray)
			{
				DateTime dateTime = DateTime.ParseExact(discoveredMonsters["discoveredDate"], "yyyy-MM-dd HH:mm:ss", null);
				LoadPlayerDiscoveredMonsters(discoveredMonsters["idMonster"].AsInt, discoveredMonsters["currentAmount"].AsInt, discoveredMonsters["totalTimesAmount"].AsInt, dateTime);
			}
		}


		// The daily mission is applied last and replaces DailyMissionController's current mission
		// and day.
		JSONNode playerDailyMission = gameStatusData["playerDailyMission"];

		DateTime missionStartDate = DateTime.ParseExact (playerDailyMission["startDate"], "yyyy-MM-dd HH:mm:ss", null);
		LoadDailyMission(missionStartDate, playerDailyMission["type"].AsInt, playerDailyMission["status"].AsInt, 
			playerDailyMission["idMinigame"].AsInt, playerDailyMission["idFood"].AsInt, 
			playerDailyMission["currentValue"].AsInt, playerDailyMission["valueToReach"].AsInt, playerDailyMission["day"].AsInt);
	}

	/// <summary>
	/// Copies profile fields onto the PlayerController singleton. Both the disk and server status
	/// loaders call it before any other status section.
	/// </summary>
	public static void LoadPlayer(int id, string uid, string nick, string email, int coins, int diamonds, int exp, DateTime dateOfBirth, 
		bool noAds, bool allMinigamesUnlocked, bool allFoodUnlocked, bool subscribed, string gameCenterId, string googlePlayId, string pushToken, 
		string pushUserId)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		pc.id = id;
		pc.uid = uid;
		pc.Nick = nick;
		pc.email = email;
		pc.Coins = coins;
		pc.Diamonds = diamonds;
		pc.Exp = exp;
		pc.dateOfBirth = dateOfBirth;
		pc.noAds = noAds;
		pc.allMinigamesUnlocked = allMinigamesUnlocked;
		pc.allFoodUnlocked = allFoodUnlocked;
		pc.subscribed = subscribed;

		pc.gameCenterId = gameCenterId;
		pc.googlePlayId = googlePlayId; 

		pc.pushToken = pushToken; 
		pc.pushUserId = pushUserId; 
	}

	/// <summary>
	/// Replaces the player's status with a new object holding the loaded values. It then resets and
	/// re-initializes LifeCycleController, so that Init runs with the restored status already in
	/// place.
	/// </summary>
	public static void LoadPlayerStatus(ROOM currentRoom, int hunger, int happiness, int energy, int hygiene, bool isSick, bool isSleeping, 
		int globalTrophies, int dailyMissionsCompleted, int dailyMissionsCyclesCompleted)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		pc.status = new PlayerController.Status ();
		pc.status.currentRoom = currentRoom;
		pc.status.Hunger = hunger;
		pc.status.Happiness = happiness;
		pc.status.Energy = energy;
		pc.status.Hygiene = hygiene;
		pc.status.isSick = isSick;
		pc.status.isSleeping = isSleeping;
		pc.status.globalTrophies = globalTrophies;
		pc.status.dailyMissionsCompleted = dailyMissionsCompleted;
		pc.status.dailyMissionsCyclesCompleted = dailyMissionsCyclesCompleted;

		Singleton<LifeCycleController>.I.ResetSingleton ();

		Singleton<LifeCycleController>.I.Init ();
	}

	/// <summary>
	/// Appends one album sheet burn count to the player's list, with no check for an existing entry
	/// with the same id.
	/// </summary>
	public static void LoadPlayerAlbumSheetStatus(int idAlbumSheet, int timesBurned)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		PlayerController.AlbumSheetStatus ass = new PlayerController.AlbumSheetStatus ();
		ass.idAlbumSheet = idAlbumSheet;
		ass.timesBurned = timesBurned;
		pc.albumSheetsStatus.Add(ass);
	}

	/// <summary>
	/// Updates the player's existing dirt entry for the room rather than adding one. Find returns
	/// null when no entry matches, and the first assignment then throws. Element and spiderweb
	/// lists are replaced, and null inputs leave them empty.
	/// </summary>
	public static void LoadDirtRoom(DateTime lastCleaned, int room, int percentageOfBgDirt, List<GameStatusData.DirtElementData> dirtElements, List<int> spiderwebElements)
	{
		DirtRoomData dirtRoomData = Singleton<PlayerController>.I.roomsDirtData.Find(x => (int)x.room == room);

		dirtRoomData.lastCleaned = lastCleaned;
		dirtRoomData.percentageOfBgDirt = percentageOfBgDirt;
		dirtRoomData.room = (ROOM)room;

		dirtRoomData.dirtElements = new List<DirtElement>();
		if(dirtElements != null)
		{
			foreach(var de in dirtElements)
			{
				DirtElement dirtElement = new DirtElement();
				dirtElement.dirtElement = (DIRT_ELEMENT)de.dirtElement;
				// The integer positions saved by GetGameStatusDataForSerialize become whole-number
				// Vector2 coordinates.
				dirtElement.position = new Vector2(de.positionX, de.positionY);
				dirtRoomData.dirtElements.Add(dirtElement);
			}
		}

		dirtRoomData.spiderwebElements = new List<SPIDERWEB_ELEMENT>();
		if(spiderwebElements != null)
		{
			foreach(var spiderwebElement in spiderwebElements)
			{
				dirtRoomData.spiderwebElements.Add((SPIDERWEB_ELEMENT)spiderwebElement);
			}
		}		
	
	}

	/// <summary>
	/// Builds a new mission object from the saved values, with type and status cast to their enums.
	/// It sets the controller's day and then installs the mission as current.
	/// </summary>
	public static void LoadDailyMission(DateTime missionStartDate, int missionType, int missionStatus, int idMinigame, int idFood, int currentValue, int valueToReach, int day)
	{
		DailyMissionObject dmo = new DailyMissionObject ();
		dmo.startDate = missionStartDate;
		dmo.type = (DAILY_MISSION_TYPE)missionType;
		dmo.status = (DAILY_MISSION_STATUS)missionStatus;
		dmo.idMinigame = idMinigame;
		dmo.idFood = idFood;
		dmo.currentValue = currentValue;
		dmo.valueToReach = valueToReach;

		Singleton<DailyMissionController>.I.day = day;
		Singleton<DailyMissionController>.I.currentMission = dmo;
	}

	/// <summary>
	/// Appends one sticker count to the player's list. This loader and the ones below never remove
	/// earlier entries, so loading twice without clearing the lists leaves duplicates.
	/// </summary>
	public static void LoadPlayerStickerStatus(int idSticker, int quantity)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		PlayerController.StickerStatus ss = new PlayerController.StickerStatus ();
		ss.idSticker = idSticker;
		ss.quantity = quantity;
		pc.stickersStatus.Add(ss);
	}

	/// <summary>
	/// Rebuilds one minigame's progress record and appends it to PlayerController.minigamesStatus.
	/// </summary>
	public static void LoadPlayerMinigameStatus(int id, int gamesPlayed, int totalScoreEarned, int totalCoinsEarned, int globalRecordScore,
		int dailyRecordScore, int trophies, int totalExp, int level)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		MinigameStatus ms = new MinigameStatus();
		ms.id = id;
		ms.gamesPlayed = gamesPlayed;
		ms.totalScoreEarned = totalScoreEarned;
		ms.totalCoinsEarned = totalCoinsEarned;
		ms.globalRecordScore = globalRecordScore;
		ms.dailyRecordScore = dailyRecordScore;
		ms.trophies = trophies;
		ms.totalExp = totalExp;
		ms.level = level;

		pc.minigamesStatus.Add(ms);
	}

	/// <summary>
	/// Restores held and cumulative counts for one sticker pack product.
	/// </summary>
	public static void LoadPlayerBoughtStickersPacks(int id, int currentQuantity, int cumulativeQuantity)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtStickersPackObject bsp = new BoughtStickersPackObject();
		bsp.id = id;
		bsp.currentQuantity = currentQuantity;
		bsp.cumulativeQuantity = cumulativeQuantity;
		pc.boughtStickersPacks.Add(bsp);
	}

	/// <summary>
	/// Restores held and cumulative counts for one potion product.
	/// </summary>
	public static void LoadPlayerBoughtPotions(int id, int currentQuantity, int cumulativeQuantity)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtPotionObject bsp = new BoughtPotionObject();
		bsp.id = id;
		bsp.currentQuantity = currentQuantity;
		bsp.cumulativeQuantity = cumulativeQuantity;
		pc.boughtPotions.Add(bsp);
	}

	/// <summary>
	/// Restores one IAP purchase with its date and export flag.
	/// </summary>
	public static void LoadPlayerBoughtIAP(int idProductIAP, DateTime boughtDate, bool exportedToServer)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtIAPObject bpo = new BoughtIAPObject();
		bpo.id = idProductIAP;
		bpo.boughtDate = boughtDate;
		bpo.exportedToServer = exportedToServer;
		pc.boughtIAP.Add(bpo);
	}

	/// <summary>
	/// Restores one coin pack purchase with its date and export flag.
	/// </summary>
	public static void LoadPlayerBoughtCoins(int idProductCoins, DateTime boughtDate, bool exportedToServer)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtCoinsObject bpo = new BoughtCoinsObject();
		bpo.id = idProductCoins;
		bpo.boughtDate = boughtDate;
		bpo.exportedToServer = exportedToServer;
		pc.boughtCoins.Add(bpo);
	}

	/// <summary>
	/// Restores one diamond pack purchase into boughtDiamonds with its date and export flag.
	/// </summary>
	public static void LoadPlayerBoughtDiamonds(int idProductDiamonds, DateTime boughtDate, bool exportedToServer)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtDiamondsObject bpo = new BoughtDiamondsObject();	//v13.3.2
		bpo.id = idProductDiamonds;
		bpo.boughtDate = boughtDate;
		bpo.exportedToServer = exportedToServer;
		pc.boughtDiamonds.Add(bpo);
	}

	/// <summary>
	/// Restores held and cumulative counts for one food product.
	/// </summary>
	public static void LoadPlayerBoughtFood(int idProductFood, int currentQuantity, int cumulativeQuantity)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtFoodObject bfo = new BoughtFoodObject();
		bfo.id = idProductFood;
		bfo.currentQuantity = currentQuantity;
		bfo.cumulativeQuantity = cumulativeQuantity;
		pc.boughtFood.Add(bfo);
	}

	/// <summary>
	/// Restores one owned clothing item. The equipped flag is set directly on the field.
	/// </summary>
	public static void LoadPlayerBoughtClothes(int idProductClothes, bool equipped, DateTime boughtDate)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtClothesObject bco = new BoughtClothesObject();
		bco.id = idProductClothes;
		bco.boughtDate = boughtDate;
		bco.equipped = equipped;
		pc.boughtClothes.Add(bco);
	}

	/// <summary>
	/// Restores one owned decoration item with its equipped flag and purchase date.
	/// </summary>
	public static void LoadPlayerBoughtDecoration(int idProductDecoration, bool equipped, DateTime boughtDate)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtDecorationObject bdo = new BoughtDecorationObject();
		bdo.id = idProductDecoration;
		bdo.boughtDate = boughtDate;
		bdo.equipped = equipped;
		pc.boughtDecoration.Add(bdo);
	}

	/// <summary>
	/// Restores one owned farm with its equipped flag and purchase date.
	/// </summary>
	public static void LoadPlayerBoughtFarms(int idProductFarm, bool equipped, DateTime boughtDate)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtFarmObject bfo = new BoughtFarmObject();
		bfo.id = idProductFarm;
		bfo.boughtDate = boughtDate;
		bfo.equipped = equipped;
		pc.boughtFarms.Add(bfo);
	}

	/// <summary>
	/// Restores one owned garden, including its planting start date and numeric growth state.
	/// </summary>
	public static void LoadPlayerBoughtGardens(int idProductGarden, bool equipped, DateTime boughtDate, DateTime initialPlantDate, int state)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		BoughtGardenObject bgo = new BoughtGardenObject();
		bgo.id = idProductGarden;
		bgo.boughtDate = boughtDate;
		bgo.equipped = equipped;
		bgo.initialPlantDate = initialPlantDate;
		bgo.state = state;
		pc.boughtGardens.Add(bgo);
	}

	/// <summary>
	/// Restores one earned fountain. The earned date is stored in the object's boughtDate member,
	/// which the saver reads back as earnedDate.
	/// </summary>
	public static void LoadPlayerEarnedFountains(int idProductFountain, bool equipped, DateTime earnedDate)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		EarnedFountainObject efo = new EarnedFountainObject();
		efo.id = idProductFountain;
		efo.boughtDate = earnedDate;
		efo.equipped = equipped;
		pc.earnedFountains.Add(efo);
	}

	/// <summary>
	/// Restores one discovered monster with its current count, total count and discovery date.
	/// </summary>
	public static void LoadPlayerDiscoveredMonsters(int idMonsterDiscovered, int currentAmount, int totalTimesAmount, DateTime dateDiscovered)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		DiscoveredMonster efo = new DiscoveredMonster();
		efo.id = idMonsterDiscovered;
		efo.currentAmount = currentAmount;
		efo.totalTimesAmount = totalTimesAmount;
		efo.discoveredDate = dateDiscovered;
		pc.discoveredMonsters.Add(efo);
	}

	/// <summary>
	/// Rebuilds one transaction from its type and balances. The saved date and export flag are set
	/// after construction.
	/// </summary>
	public static void LoadPlayerCashTransactions(int type, int coins, int diamonds, DateTime date, bool exportedToServer)
	{
		PlayerController pc = Singleton<PlayerController>.I;
		CashTransaction ct = new CashTransaction((TRANSACTION_TYPE)type, coins, diamonds);
		ct.date = date;
		ct.exportedToServer = exportedToServer;
		pc.cashTransactions.Add(ct);
	}

	#endregion

	#endregion
}
