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
}
