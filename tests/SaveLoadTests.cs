using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Job: keep the player on the device across a restart (GameController.Save / Load).
public class SaveLoadTests : IDisposable
{
	const int APPLE_ID = 7;

	readonly string dataDir;
	readonly string oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

	public SaveLoadTests()
	{
		// Before the engine is touched: the device's data folder is a fresh temp folder.
		dataDir = Path.Combine(Path.GetTempPath(), "slimepet-saveload-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		GameController.isSaving = false;
		GameController.isLoading = false;
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(dataDir, true);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDataDir);
	}

	// What a start of the program does with the device's data.
	static void Restart()
	{
		EngineHost.Reset();
		Singleton<GameController>.I.Load();
	}

	// The catalogue as the login brings it: one food, an apple for 30 coins.
	static void LoadCatalogue()
	{
		GameConfigData config = new GameConfigData();
		foreach (FieldInfo field in typeof(GameConfigData).GetFields())
			field.SetValue(config, Activator.CreateInstance(field.FieldType));
		GameConfigData.FoodData apple = new GameConfigData.FoodData();
		apple.id = APPLE_ID;
		apple.nameKey = "Food.Apple";
		apple.imageName = "apple";
		apple.available = true;
		apple.coinsPrice = 30;
		apple.hunger = 1500;
		apple.levelRequired = 1;
		apple.shelf = new GameConfigData.ShelfData();
		config.foodData.Add(apple);
		GamePersistController.LoadGameConfigFromDisk(config);
	}

	[Fact]
	public void APlayerSavedOnTheDeviceIsThereAfterARestart()
	{
		Restart();
		LoadCatalogue();
		PlayerController player = Singleton<PlayerController>.I;
		player.Nick = "Blob";
		player.Coins = 100;
		FoodObject apple = Singleton<ProductController>.I.productsFood.Single();

		// Buying saves the game (GameController.Save).
		Assert.Equal(PURCHASE_RESULT.YES, Singleton<CashTransactionsController>.I.BuyFood(apple, false));

		Restart();

		PlayerController loaded = Singleton<PlayerController>.I;
		Assert.NotSame(player, loaded);
		Assert.False(Singleton<GameController>.I.firstLoad);
		Assert.Equal("Blob", loaded.Nick);
		Assert.Equal(70, loaded.Coins);
		Assert.Equal(player.uid, loaded.uid);
		BoughtFoodObject food = loaded.boughtFood.Single();
		Assert.Equal(APPLE_ID, food.id);
		Assert.Equal(1, food.currentQuantity);
		Assert.Equal(30, loaded.cashTransactions.Single().coinsBalance);
		Assert.Equal(30, food.GetProductObject().price.Coins);
	}

	[Fact]
	public void WithNoSaveOnTheDeviceTheGameStartsANewPlayer()
	{
		// Settings left from a game whose save files are gone.
		PlayerPrefs.SetInt("firstLoad", 0);
		PlayerPrefs.SetInt("music", 0);
		PlayerPrefs.Save();

		Restart();

		Assert.True(Singleton<GameController>.I.firstLoad);
		Assert.True(Singleton<GameController>.I.musicEnabled);
		Assert.False(PlayerPrefs.HasKey("music"));
		Assert.Equal(32, Singleton<PlayerController>.I.uid.Length);
		Assert.Equal(150, Singleton<PlayerController>.I.Coins);
		Assert.Empty(Singleton<PlayerController>.I.boughtFood);
	}

	[Fact]
	public void NothingIsSavedWhileTheTutorialRuns()
	{
		Restart();
		LoadCatalogue();
		Singleton<GameController>.I.currentTutorialStep = GameController.TUTORIAL_STEP.STEP_000_INITIAL;
		Singleton<PlayerController>.I.Nick = "Blob";

		Singleton<GameController>.I.Save();

		Assert.False(File.Exists(GamePersistController.GetSaveGameStatusFullPath()));
		Restart();
		Assert.True(Singleton<GameController>.I.firstLoad);
		Assert.Null(Singleton<PlayerController>.I.Nick);
	}
}
