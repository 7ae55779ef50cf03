// Stand-in for the game server's player store: records in memory and one JSON file a player, with the answers built from them.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

class Players
{
	public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

	// SAVE_GAME lists sent in full each time (SimpleJSON leaves an empty list out, so a missing one is empty).
	static readonly string[] Snapshots = { "playerBoughtStickersPacks", "playerBoughtClothes", "playerBoughtDecoration", "playerBoughtFarms",
		"playerBoughtGardens", "playerDiscoveredMonsters", "playerBoughtFood", "playerBoughtPotions", "playerAlbumSheetStatus", "playerStickerStatus" };
	// SAVE_GAME lists that carry only what the server has not had yet.
	static readonly string[] Appended = { "playerCashTransactions", "playerBoughtDiamonds", "playerBoughtCoins", "playerBoughtIAP" };

	readonly string dir;
	readonly JsonObject catalogue;
	readonly Dictionary<int, JsonObject> byId = new Dictionary<int, JsonObject>();
	readonly JsonObject crossAds;

	public Players(string dir, JsonObject catalogue)
	{
		this.dir = dir;
		this.catalogue = catalogue;
		Directory.CreateDirectory(dir);
		foreach (string file in Directory.GetFiles(dir, "player-*.json"))
		{
			JsonObject p = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			byId[Int(p["id"])] = p;
		}
		string crossFile = Path.Combine(dir, "crossads.json");
		crossAds = File.Exists(crossFile) ? JsonNode.Parse(File.ReadAllText(crossFile)).AsObject() : new JsonObject { ["rewards"] = new JsonArray() };
	}

	public IEnumerable<JsonObject> All => byId.Values;

	public static int Now => (int)DateTimeOffset.Now.ToUnixTimeSeconds();
	// The daily event (and the day of the daily rankings) is the server's date as yyyyMMdd.
	public static int Today => int.Parse(DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
	static int NextMidnight => (int)new DateTimeOffset(DateTime.Today.AddDays(1)).ToUnixTimeSeconds();

	public static int Int(JsonNode n)
	{
		switch (n?.GetValueKind())
		{
			case JsonValueKind.Number: return (int)double.Parse(n.ToJsonString(), CultureInfo.InvariantCulture);
			case JsonValueKind.String: return int.TryParse(n.GetValue<string>(), out int i) ? i : 0;
			case JsonValueKind.True: return 1;
			default: return 0;
		}
	}

	public static string Str(JsonNode n) => n?.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n?.ToJsonString();

	public static bool Bool(JsonNode n) => n?.GetValueKind() == JsonValueKind.True || Int(n) != 0 || Str(n) == "true";

	// The player by uid, or by id when the game has no uid.
	public JsonObject Find(string uid, int id)
	{
		if (!string.IsNullOrEmpty(uid)) return All.FirstOrDefault(p => Str(p["uid"]) == uid);
		return byId.GetValueOrDefault(id);
	}

	public JsonObject Create(string uid)
	{
		int id = byId.Count == 0 ? 1 : byId.Keys.Max() + 1;
		DateTime now = DateTime.Now;
		var p = new JsonObject
		{
			["id"] = id, ["uid"] = uid ?? "", ["created"] = now.ToString(DateFormat), ["lastConnection"] = "",
			["subscribed"] = false, ["forceSyncronizeGame"] = 0, ["remoteLogLevel"] = 0,
			["initialPackDateFrom"] = now.ToString(DateFormat), ["initialPackDateTo"] = now.AddDays(7).ToString(DateFormat),
			["game"] = new JsonObject(), ["minigames"] = new JsonObject(), ["dailyScores"] = new JsonArray(),
			["earnedPrizes"] = new JsonArray(), ["feedback"] = new JsonArray(),
		};
		byId[id] = p;
		Save(p);
		return p;
	}

	public void Save(JsonObject p)
	{
		File.WriteAllText(Path.Combine(dir, "player-" + Int(p["id"]) + ".json"), p.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}

	void SaveCrossAds()
	{
		File.WriteAllText(Path.Combine(dir, "crossads.json"), crossAds.ToJsonString());
	}

	// LOGIN: the catalogue, settings, server time, the daily event and the player's record (lastConnection is the previous request's).
	public JsonObject Login(JsonObject p)
	{
		JsonObject r = catalogue.DeepClone().AsObject();
		r.Remove("crossPromotions");
		r.Remove("subscriptionPrize");
		r.Remove("blogEntries");
		// A 0 in the data file's settings stands for the next midnight (when the day's rankings and the subscriber prize change).
		foreach (string key in new[] { "NEXT_DAILY_RANKINGS", "NEXT_SUBSCRIPTION_PRIZES" })
			if (Int(r["settings"][key]) == 0) r["settings"][key] = NextMidnight;
		r["serverTime"] = Now;
		r["currentDailyEvent"] = new JsonObject { ["id"] = Today };
		r["player"] = new JsonObject
		{
			["id"] = p["id"].DeepClone(), ["uid"] = p["uid"].DeepClone(), ["remoteLogLevel"] = p["remoteLogLevel"].DeepClone(),
			["initialPackDateFrom"] = p["initialPackDateFrom"].DeepClone(), ["initialPackDateTo"] = p["initialPackDateTo"].DeepClone(),
			["lastConnection"] = p["lastConnection"].DeepClone(), ["forceSyncronizeGame"] = p["forceSyncronizeGame"].DeepClone(),
			["subscribed"] = Bool(p["subscribed"]),
		};
		return r;
	}

	// SAVE_GAME keeps what the game sent, the subscription (set by the game after its purchase) in the record.
	public void SaveGame(JsonObject p, JsonObject data)
	{
		if (data["player"]?["subscribed"] != null) p["subscribed"] = Bool(data["player"]["subscribed"]);
		JsonObject g = p["game"].AsObject();
		foreach (string key in new[] { "device", "player", "playerStatus", "dailyMission" })
			if (data[key] != null) g[key] = data[key].DeepClone();
		foreach (string key in Snapshots)
			g[key] = data[key]?.DeepClone() ?? new JsonArray();
		foreach (string key in Appended)
		{
			if (!(g[key] is JsonArray list)) g[key] = list = new JsonArray();
			foreach (JsonNode item in (data[key] as JsonArray) ?? new JsonArray())
				list.Add(item.DeepClone());
		}
	}

	// LOAD_GAME / SEARCH_GAME_FROM_CLOUD: the saved game in the keys GamePersistController.LoadGameStatusFromServer reads.
	public JsonObject GameStatus(JsonObject p)
	{
		JsonObject g = p["game"].AsObject();
		JsonArray List(string key) => (g[key]?.DeepClone() as JsonArray) ?? new JsonArray();

		JsonObject player = (g["player"]?.DeepClone() as JsonObject) ?? new JsonObject();
		player["id"] = p["id"].DeepClone();
		player["uid"] = p["uid"].DeepClone();
		player["subscribed"] = Bool(p["subscribed"]);
		player["nick"] ??= "";
		player["dateOfBirth"] ??= p["created"].DeepClone();
		player["allFoodUnlocked"] ??= false;

		JsonObject status = (g["playerStatus"]?.DeepClone() as JsonObject) ?? new JsonObject
		{
			["currentRoom"] = 0, ["hunger"] = 10000, ["happiness"] = 10000, ["energy"] = 10000, ["hygiene"] = 10000, ["isSick"] = false, ["isSleeping"] = false,
		};
		status["globalTrophies"] = TrophiesOf(p, 0);

		JsonArray monsters = List("playerDiscoveredMonsters");
		foreach (JsonObject m in monsters)
		{
			m["discoveredDate"] = m["dateDiscovered"]?.DeepClone();
			m.Remove("dateDiscovered");
		}

		var minigames = new JsonArray();
		foreach (var (key, value) in p["minigames"].AsObject())
		{
			JsonObject m = value.DeepClone().AsObject();
			m["trophies"] = TrophiesOf(p, int.Parse(key));
			minigames.Add(m);
		}

		JsonNode mission = g["dailyMission"]?.DeepClone() ?? new JsonObject
		{
			["day"] = 1, ["startDate"] = p["created"].DeepClone(), ["type"] = 0, ["status"] = 1, ["idMinigame"] = 2, ["idFood"] = 0, ["currentValue"] = 0, ["valueToReach"] = 5,
		};

		return new JsonObject
		{
			["player"] = player, ["playerStatus"] = status,
			["playerAlbumSheetStatus"] = List("playerAlbumSheetStatus"), ["playerStickersStatus"] = List("playerStickerStatus"),
			["playerMinigamesStatus"] = minigames,
			["playerBoughtStickersPacks"] = List("playerBoughtStickersPacks"), ["playerBoughtPotions"] = List("playerBoughtPotions"),
			["playerBoughtIAPs"] = List("playerBoughtIAP"), ["playerBoughtCoins"] = List("playerBoughtCoins"), ["playerBoughtFood"] = List("playerBoughtFood"),
			["playerBoughtClothes"] = List("playerBoughtClothes"), ["playerBoughtDecoration"] = List("playerBoughtDecoration"),
			["playerBoughtFarms"] = List("playerBoughtFarms"), ["playerBoughtGardens"] = List("playerBoughtGardens"),
			["playerEarnedFountains"] = new JsonArray(), ["playerDiscoveredMonsters"] = monsters,
			["playerDailyMission"] = mission,
		};
	}

	static string Nick(JsonObject p) => Str(p["game"]?["player"]?["nick"]) ?? "";

	// SET_BLOG_NEW_LIKE, _VIEW, _SUBSCRIPTION: the player's like (or unlike), view or subscription of a blog entry.
	public void SetBlog(JsonObject p, JsonObject data, string key, bool value)
	{
		JsonNode blog = p["blog"] ??= new JsonObject();
		(blog[Int(data["idEntry"]).ToString()] ??= new JsonObject())[key] = value;
	}

	// GET_BLOG_LAST_ENTRIES: the catalogue's entries, each with its likes and the players' likes, and the asking player's like.
	public JsonArray BlogEntries(JsonObject p)
	{
		JsonArray entries = catalogue["blogEntries"].DeepClone().AsArray();
		foreach (JsonNode e in entries)
		{
			string id = Int(e["id"]).ToString();
			e["likes"] = Int(e["likes"]) + All.Count(x => Bool(x["blog"]?[id]?["like"]));
			e["likedPlayer"] = Bool(p["blog"]?[id]?["like"]);
		}
		return entries;
	}

	// DEBUG_LOG: each stream the game sends is kept in the player's record.
	public void DebugLog(JsonObject p, JsonNode stream)
	{
		((JsonArray)(p["debugLog"] ??= new JsonArray())).Add(stream?.DeepClone());
	}

	// UPDATE_MINIGAME_STATUS: keeps the minigame's status and the best score of the daily event for the rankings.
	public JsonObject UpdateMinigameStatus(JsonObject p, JsonObject data)
	{
		JsonObject sent = data["minigameStatus"].AsObject();
		int idMinigame = Int(sent["idMinigame"]);
		int score = Int(sent["currentScore"]);
		JsonObject kept = sent.DeepClone().AsObject();
		kept.Remove("currentScore");
		JsonNode before = p["minigames"][idMinigame.ToString()];
		kept["globalRecordScore"] = Math.Max(Math.Max(Int(before?["globalRecordScore"]), Int(sent["globalRecordScore"])), score);
		p["minigames"][idMinigame.ToString()] = kept;

		int idDailyEvent = Int(data["idDailyEvent"]) > 0 ? Int(data["idDailyEvent"]) : Today;
		JsonNode entry = p["dailyScores"].AsArray().FirstOrDefault(e => Int(e["idDailyEvent"]) == idDailyEvent && Int(e["idMinigame"]) == idMinigame);
		if (entry == null)
			p["dailyScores"].AsArray().Add(entry = new JsonObject { ["idDailyEvent"] = idDailyEvent, ["idMinigame"] = idMinigame, ["score"] = score, ["notified"] = false });
		else if (score > Int(entry["score"]))
			entry["score"] = score;
		return new JsonObject { ["idMinigame"] = idMinigame, ["dailyRecordScore"] = entry["score"].DeepClone(), ["position"] = Position(p, idDailyEvent, idMinigame) };
	}

	// Every player's best score of a daily event in a minigame, best first.
	List<(JsonObject player, int score)> DayScores(int idDailyEvent, int idMinigame) =>
		All.SelectMany(p => p["dailyScores"].AsArray()
				.Where(e => Int(e["idDailyEvent"]) == idDailyEvent && Int(e["idMinigame"]) == idMinigame)
				.Select(e => (p, Int(e["score"]))))
			.OrderByDescending(x => x.Item2).ThenBy(x => Int(x.p["id"])).ToList();

	int Position(JsonObject p, int idDailyEvent, int idMinigame) => DayScores(idDailyEvent, idMinigame).FindIndex(x => x.player == p) + 1;

	int TrophiesFor(int position) =>
		catalogue["minigames"]["trophiesPrizes"].AsArray()
			.Where(t => Int(t["positionFrom"]) <= position && position <= Int(t["positionTo"])).Select(t => Int(t["trophies"])).FirstOrDefault();

	// The daily events that have ended, each a day's ranking with its trophies.
	IEnumerable<JsonNode> ClosedDays(JsonObject p) => p["dailyScores"].AsArray().Where(e => Int(e["idDailyEvent"]) < Today);

	// Trophies won in closed daily rankings, of one minigame (or of all with 0).
	int TrophiesOf(JsonObject p, int idMinigame) =>
		ClosedDays(p).Where(e => idMinigame == 0 || Int(e["idMinigame"]) == idMinigame)
			.Sum(e => TrophiesFor(Position(p, Int(e["idDailyEvent"]), Int(e["idMinigame"]))));

	public JsonArray DailyRanking(int idDailyEvent, int idMinigame)
	{
		var list = new JsonArray();
		foreach (var (player, score) in DayScores(idDailyEvent, idMinigame))
			list.Add(new JsonObject { ["position"] = list.Count + 1, ["idPlayer"] = player["id"].DeepClone(), ["nick"] = Nick(player), ["score"] = score });
		return list;
	}

	public JsonArray MinigameGlobalRanking(int idMinigame)
	{
		var list = new JsonArray();
		foreach (JsonObject player in All.Where(x => x["minigames"][idMinigame.ToString()] != null)
			.OrderByDescending(x => Int(x["minigames"][idMinigame.ToString()]["globalRecordScore"])).ThenBy(x => Int(x["id"])))
			list.Add(new JsonObject { ["position"] = list.Count + 1, ["idPlayer"] = player["id"].DeepClone(), ["nick"] = Nick(player),
				["score"] = player["minigames"][idMinigame.ToString()]["globalRecordScore"].DeepClone() });
		return list;
	}

	public JsonArray GlobalRanking()
	{
		var list = new JsonArray();
		foreach (var (player, trophies) in All.Select(x => (x, TrophiesOf(x, 0))).OrderByDescending(x => x.Item2).ThenBy(x => Int(x.x["id"])))
			list.Add(new JsonObject { ["position"] = list.Count + 1, ["idPlayer"] = player["id"].DeepClone(), ["nick"] = Nick(player), ["trophies"] = trophies });
		return list;
	}

	public JsonObject Trophies(JsonObject p)
	{
		var minigames = new JsonArray();
		foreach (JsonNode m in catalogue["minigames"]["list"].AsArray())
			minigames.Add(new JsonObject { ["idMinigame"] = Int(m["id"]), ["trophies"] = TrophiesOf(p, Int(m["id"])) });
		return new JsonObject { ["globalTrophies"] = TrophiesOf(p, 0), ["minigames"] = minigames };
	}

	public JsonObject DailyRecord(JsonObject p, int idMinigame)
	{
		List<(JsonObject player, int score)> day = DayScores(Today, idMinigame);
		int position = Position(p, Today, idMinigame);
		return new JsonObject
		{
			["idMinigame"] = idMinigame, ["dailyRecordScore"] = position > 0 ? day[position - 1].score : 0, ["position"] = position,
			["bestScore"] = day.Count > 0 ? day[0].score : 0,
		};
	}

	// Yesterday's (and older) rankings the player has not been shown yet.
	public JsonArray DailyResults(JsonObject p)
	{
		var list = new JsonArray();
		foreach (JsonNode e in ClosedDays(p).Where(e => !Bool(e["notified"])))
		{
			int position = Position(p, Int(e["idDailyEvent"]), Int(e["idMinigame"]));
			list.Add(new JsonObject
			{
				["idMinigame"] = e["idMinigame"].DeepClone(), ["dailyRecordScore"] = e["score"].DeepClone(), ["position"] = position,
				["trophies"] = TrophiesFor(position), ["notified"] = 0,
			});
		}
		return list;
	}

	public void MarkResultsNotified(JsonObject p)
	{
		foreach (JsonNode e in ClosedDays(p)) e["notified"] = true;
	}

	bool Earned(JsonObject p, int idPrize) => p["earnedPrizes"].AsArray().Any(x => Int(x) == idPrize);

	// A tier of the catalogue's global trophies prizes, reached and not yet claimed; its id is the tier's number.
	public JsonArray GlobalTrophiesPrizes(JsonObject p)
	{
		var list = new JsonArray();
		int trophies = TrophiesOf(p, 0);
		JsonArray tiers = catalogue["minigames"]["globalTrophiesPrizes"].AsArray();
		for (int i = 0; i < tiers.Count; i++)
			if (Int(tiers[i]["reachedTrophies"]) <= trophies && !Earned(p, i + 1))
				list.Add(new JsonObject
				{
					["id"] = i + 1, ["type"] = "GLOBAL_TROPHIES_PRIZE", ["reachedTrophies"] = tiers[i]["reachedTrophies"].DeepClone(),
					["stickersPackId"] = tiers[i]["idStickersPack"].DeepClone(), ["stickersPackAmount"] = tiers[i]["amount"].DeepClone(), ["diamondsPrize"] = 0,
				});
		return list;
	}

	// A subscriber gets one prize a day (its id is the day, yyyyMMdd); anyone else, or once it is claimed, gets none (null).
	public JsonObject SubscriptionPrize(JsonObject p)
	{
		if (!Bool(p["subscribed"]) || Earned(p, Today)) return null;
		JsonObject prize = catalogue["subscriptionPrize"].DeepClone().AsObject();
		prize["id"] = Today;
		prize["type"] = "SUBSCRIBERS_PRIZE";
		prize["NEXT_SUBSCRIPTION_PRIZES"] = NextMidnight;
		prize["serverTime"] = Now;
		return prize;
	}

	// The claim of a pending prize (a global trophies tier, or today's subscriber prize); anything else is refused.
	public JsonNode EarnPrize(JsonObject p, int idPrize)
	{
		bool pending = GlobalTrophiesPrizes(p).Any(x => Int(x["id"]) == idPrize) || (SubscriptionPrize(p) != null && idPrize == Today);
		if (!pending) throw new ArgumentException("no such prize");
		p["earnedPrizes"].AsArray().Add(idPrize);
		return new JsonObject { ["ok"] = true };
	}

	// CROSS_ADS_GET_PROMOTIONS: a promotion of another game the player has no reward for, and the player's unclaimed reward.
	public JsonObject Promotions(int idGameOrigin, int idPlayer)
	{
		JsonArray rewards = crossAds["rewards"].AsArray();
		var r = new JsonObject();
		JsonNode promotion = catalogue["crossPromotions"].AsArray().FirstOrDefault(x => Int(x["idGameDestination"]) != idGameOrigin
			&& !rewards.Any(w => Int(w["idPlayer"]) == idPlayer && Int(w["idPromotion"]) == Int(x["id"])));
		if (promotion != null) r["promotion"] = promotion.DeepClone();
		JsonNode reward = rewards.FirstOrDefault(w => Int(w["idPlayer"]) == idPlayer && !Bool(w["earned"]));
		if (reward != null)
			r["reward"] = new JsonObject { ["id"] = reward["id"].DeepClone(), ["premiumPrize"] = reward["premiumPrize"].DeepClone(), ["standarPrize"] = reward["standarPrize"].DeepClone() };
		return r;
	}

	public void NewReward(JsonObject data)
	{
		JsonArray rewards = crossAds["rewards"].AsArray();
		rewards.Add(new JsonObject
		{
			["id"] = rewards.Count + 1, ["idPromotion"] = Int(data["idPromotion"]), ["idPlayer"] = Int(data["idPlayer"]),
			["standarPrize"] = Int(data["standarPrize"]), ["premiumPrize"] = Int(data["premiumPrize"]), ["earned"] = false,
		});
		SaveCrossAds();
	}

	public void RewardEarned(int idReward)
	{
		foreach (JsonNode w in crossAds["rewards"].AsArray().Where(w => Int(w["id"]) == idReward)) w["earned"] = true;
		SaveCrossAds();
	}
}
