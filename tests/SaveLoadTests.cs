using System.IO;

// The rules of keeping the player on the device (GameController.Save / Load); the job itself, a restart that
// finds the player, is HouseTests' returning start.
public class SaveLoadTests : GameSession
{
	// What a start of the program does with the device's data.
	static void Restart()
	{
		EngineHost.Reset();
		Singleton<GameController>.I.Load();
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
		Assert.Equal(32, Player.uid.Length);
		Assert.Equal(150, Player.Coins);
		Assert.Empty(Player.boughtFood);
	}

	[Fact]
	public void NothingIsSavedWhileTheTutorialRuns()
	{
		Restart();
		Singleton<GameController>.I.currentTutorialStep = GameController.TUTORIAL_STEP.STEP_000_INITIAL;
		Player.Nick = "Blob";

		Singleton<GameController>.I.Save();

		Assert.False(File.Exists(GamePersistController.GetSaveGameStatusFullPath()));
		Restart();
		Assert.True(Singleton<GameController>.I.firstLoad);
		Assert.Null(Player.Nick);
	}

	// A save on a new device before the first login has brought the catalogue.
	[Fact]
	public void ASaveBeforeAnyCatalogueLeavesNoBrokenConfigForTheNextStart()
	{
		Restart();

		Singleton<GameController>.I.Save();

		Assert.False(File.Exists(GamePersistController.GetSaveGameConfigFullPath()));
		Restart();
		Assert.True(Singleton<GameController>.I.firstLoad);
	}

	// The catalogue the server sent, kept on the device, is what a start without the server reads.
	[Fact]
	public void TheCatalogueOnTheDeviceKeepsTheFountainsAndTheFoodsTaste()
	{
		StartInHouse("Blob");
		ProductController products = Singleton<ProductController>.I;
		var fountains = products.productsFountains.Select(x => (x.id, x.likesRequired, x.byDefault, x.available)).ToList();
		var tastes = products.productsFood.Select(x => (x.id, x.tasty)).ToList();

		Restart();

		products = Singleton<ProductController>.I;
		Assert.Equal(fountains, products.productsFountains.Select(x => (x.id, x.likesRequired, x.byDefault, x.available)).ToList());
		Assert.Equal(tastes, products.productsFood.Select(x => (x.id, x.tasty)).ToList());
	}

	[Fact]
	public void AnEarnedFountainAndEachRoomsDirtComeBackOnceFromTheDevice()
	{
		StartInHouse("Blob");
		FountainObject fountain = Singleton<ProductController>.I.productsFountains.Find(x => x.byDefault);
		Singleton<CashTransactionsController>.I.EquipFountain(fountain, true, false);
		Singleton<GameController>.I.Save();

		Restart();

		Assert.Equal((fountain.id, true), Player.earnedFountains.Select(x => (x.id, x.equipped)).Single());
		Assert.Equal(Enum.GetValues(typeof(ROOM)).Length, Player.roomsDirtData.Count);
	}
}
