/*
 * Tests the pet's needs, bathing, sleep, energy, room dirt and reminders through the running game,
 * in the house of the returning player "Blobby". Tests move time with EngineHost.Run or AwayFor,
 * give input with touches, Drag or button onClick handlers, then read Status, the status bars, the
 * current animation, canvases or scheduled notifications. Status, Main, Bars and Animation are
 * looked up on each access, so they follow a scene reload. AwayFor makes time pass by moving the
 * saved last date back, so the game's pause and resume handlers measure the absence themselves.
 */
using Assets.SimpleAndroidNotifications;
using EazyTools.SoundManager;

// Jobs of pet care: life over time, bathing, sleep, energy, dirt and reminders, in the house of a returning
// player, through the game as the host runs it; and the rules they rest on.
public class PetCareTests : GameSession
{
	static PlayerController.Status Status { get { return PlayerController.I.status; } }

	static MainSceneController Main { get { return Find<MainSceneController>(); } }

	static StatusBarsController Bars { get { return Find<StatusBarsController>(); } }

	static string Animation { get { return PlayerController.I.characterAnimationController.GetCurrentAnimationName(); } }

	// The app goes to the background; while it is away the device clock moves on by that much, and a host
	// wait runs no frame (no in-app tick).
	static void AwayFor(TimeSpan time)
	{
		EngineHost.Pause();
		// The gap comes from moving the saved last date back rather than the clock forward, so the
		// resume code measures the time away from lastDate.
		GC.I().lastDate -= time;
		EngineHost.Run(600);
		EngineHost.Resume();
	}

	static Vector2 OnScreen(GameObject go)
	{
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	// A finger down on from, then rubbed to and fro over to for that many frames, then lifted.
	static void Drag(GameObject from, GameObject to, int frames)
	{
		// The target's screen point is taken once, before the finger goes down, and every rub
		// offset is added to it.
		Vector2 target = OnScreen(to);
		Input.HostTouch(OnScreen(from));
		EngineHost.Frame();
		for (int i = 0; i < frames; i++)
		{
			// The offsets cycle every six frames: (0,0), (40,20), (0,40), (40,0), (0,20), (40,40).
			// So the finger moves on each frame and never holds still.
			Input.HostTouch(target + new Vector2(i % 2 * 40, i % 3 * 20));
			EngineHost.Frame();
		}
		EngineHost.Frame();
	}

	static int Count(string canvas)
	{
		// Bubbles and foam count as direct children of their canvas, so childCount is the number
		// shown.
		return GameObject.Find(canvas).transform.childCount;
	}

	// The sounds playing with that clip: ids run up to the one a probe sound gets.
	static int Playing(AudioClip clip)
	{
		// A probe sound with no clip gets the newest id, and it is stopped at once. Every sound
		// started before it has an id in 1 up to that id.
		int last = SoundManager.I.PlaySound(null);
		SoundManager.StopSound(last);
		// Ids whose sound has gone return null and are skipped.
		return Enumerable.Range(1, last).Count(id => SoundManager.GetSoundAudio(id) != null && SoundManager.GetSoundAudio(id).clip == clip);
	}

	[Fact]
	public void NeedsFallOnEachTickTheBarsFollowAndThreeDaysAwayMakeThePetSickOnAnEvenChance()
	{
		StartInHouse("Blobby");
		int hunger = Status.Hunger;

		EngineHost.Run(10);
		EngineHost.Frame();
		Assert.True(Status.Hunger < hunger);
		// A need is full at 10000, so a hunger of 5000 would fill the bar to 0.5.
		Assert.Equal(Status.Hunger / 10000f, Bars.hungerBar.fillAmount);

		// The chance is rolled on the return: seed 0 rolls 0.73 and the pet stays well, seed 1 rolls 0.25.
		UnityEngine.Random.InitState(0);
		AwayFor(TimeSpan.FromDays(3));
		Assert.False(Status.isSick);
		UnityEngine.Random.InitState(1);
		AwayFor(TimeSpan.FromDays(3));
		// The extra second lets the sickness reach the energy bar and the animation.
		EngineHost.Run(1);
		Assert.True(Status.isSick);
		Assert.Equal(0, Bars.energyBar.fillAmount);
		Assert.Equal("idle_sick", Animation);
	}

	[Fact]
	public void TimeAwayIsReplayedOnceThoughBothResumeHandlersRunButNotOverTheCatchUpLimit()
	{
		StartInHouse("Blobby");
		Status.Hygiene = 10000;

		// One hour is 3600 s, which at 80 s a tick is 45 ticks or 900 hygiene. The upper bound of
		// 960 leaves room for the part ticks.
		AwayFor(TimeSpan.FromHours(1));
		// 45 closed-app ticks of 80 s, each taking 20 hygiene, and a part tick at each handler.
		Assert.InRange(10000 - Status.Hygiene, 45 * 20, 48 * 20);

		// Sixteen days away costs no more than three ticks, so an absence past the catch-up limit
		// replays no closed-app ticks. Unlike three days, it also leaves the pet well.
		Status.Hygiene = 10000;
		AwayFor(TimeSpan.FromDays(16));
		Assert.InRange(10000 - Status.Hygiene, 0, 3 * 20);
		Assert.False(Status.isSick);
	}

	[Fact]
	public void TheSpongeFoamsAndCleansThePetTheShowerheadRinsesAndLeavingClearsTheBath()
	{
		StartInHouse("Blobby");
		Main.GotoBathroom();
		EngineHost.Frame();
		ShowerController shower = Main.bathroom.showerController;
		GameObject pet = PlayerController.I.characterController.gameObject;
		int hygiene = Status.Hygiene;

		// Thirty frames of rubbing with the sponge on the pet raise hygiene and leave bubbles and
		// foam.
		Drag(shower.gameObject.FindObject("Sponge"), pet, 30);
		Assert.True(Status.Hygiene > hygiene);
		Assert.True(Count("BubblesCanvas") > 0);
		Assert.NotEmpty(shower.foams);

		// A finger held still on the showerhead runs one showerhead loop.
		EngineHost.Run(1);
		for (int i = 0; i < 10; i++)
		{
			Input.HostTouch(OnScreen(shower.showerhead));
			EngineHost.Frame();
		}
		// Exactly one showerhead sound after ten frames of holding shows that a held finger does
		// not start a new sound on each frame.
		Assert.Equal(1, Playing(AudioController.I.sfxPetShowerhead));
		EngineHost.Frame();

		// Rubbing in place over the showerhead rinses. The half second after it lets the foam list
		// and FoamCanvas empty.
		Drag(shower.showerhead, shower.showerhead, 30);
		EngineHost.Run(0.5f);
		Assert.Empty(shower.foams);
		Assert.Equal(0, Count("FoamCanvas"));

		Drag(shower.gameObject.FindObject("Sponge"), pet, 10);
		// Leaving the bathroom with fresh foam on the pet must clear both canvases.
		Main.GotoKitchen();
		EngineHost.Frame();
		Assert.Equal(0, Count("BubblesCanvas") + Count("FoamCanvas"));
	}

	[Fact]
	public void TheLightButtonPutsThePetToSleepAtNightWhereItGainsEnergyAndWakesIt()
	{
		StartInHouse("Blobby");
		Main.GotoBedroom();
		EngineHost.Frame();
		int energy = Status.Energy;

		Bars.buttonLight.onClick.Invoke();
		EngineHost.Run(10);
		Assert.True(Status.isSleeping);
		Assert.Equal("sleep", Animation);
		// A night background at alpha 1 means the bedroom is fully dark while the pet sleeps.
		Assert.Equal(1, Main.bedroom.gameObject.FindObject("NightBackground").GetComponent<Image>().color.a);
		Assert.Equal("lightOff", Bars.buttonLight.gameObject.FindObject("LightIcon").GetComponent<Image>().sprite.name);
		Assert.True(Status.Energy > energy);

		Bars.buttonLight.onClick.Invoke();
		EngineHost.Run(0.5f);
		Assert.False(Status.isSleeping);
		Assert.Equal(0, Main.bedroom.gameObject.FindObject("NightBackground").GetComponent<Image>().color.a);
	}

	[Fact]
	public void TheEnergyButtonOfATiredPetBuysAPotionWithDiamondsOrDrinksOneOwned()
	{
		StartInHouse("Blobby");
		Main.GotoBedroom();
		int price = ProductController.I.GetPotionObjectById(1).price.Diamonds;
		// The diamonds are set to exactly the price, so a purchase leaves 0.
		PlayerController.I.Diamonds = price;
		// 400 of 10000 energy makes the pet tired, which shows the energy button at alpha 1 with
		// the price and the buy badge.
		Status.Energy = 400;
		EngineHost.Run(1);
		EnergyButtonController button = Bars.buttonEnergy.GetComponent<EnergyButtonController>();
		Assert.Equal(1, button.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(price.ToString(), button.diamondsAmount.text);
		Assert.True(button.buyEnergyPotionBadge.activeSelf);

		// With no potion owned, the press buys one with diamonds and the pet drinks it, filling
		// energy to 10000.
		Bars.buttonEnergy.onClick.Invoke();
		Assert.Equal(10000, Status.Energy);
		Assert.Equal(0, PlayerController.I.Diamonds);
		EngineHost.Run(1);
		// At full energy the button fades out to alpha 0.
		Assert.Equal(0, button.GetComponent<CanvasGroup>().alpha);

		CashTransactionsController.I.BuyPotion(ProductController.I.GetPotionObjectById(1), false, true);
		Status.Energy = 400;
		EngineHost.Run(1);
		Assert.Equal("1", button.energyPotionsAmount.text);
		// With a potion owned, the press drinks it, filling energy and bringing that potion's
		// count from 1 to 0.
		Bars.buttonEnergy.onClick.Invoke();
		Assert.Equal(10000, Status.Energy);
		Assert.Equal(0, PlayerController.I.boughtPotions[0].currentQuantity);
	}

	[Fact]
	public void TheEnergyOptionsPopupGivesEnergyForAVideo()
	{
		StartInHouse("Blobby");
		Status.Energy = 400;
		// The popup starts inactive, so it is found by searching each root with inactive objects
		// included.
		PopupEnergyOptionsController popup = EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<PopupEnergyOptionsController>(true)).First();
		bool? gotEnergy = null;

		popup.OpenPanel(ok => gotEnergy = ok);
		EngineHost.Frame();
		Assert.True(popup.videoContainer.activeInHierarchy);
		popup.videoContainer.GetComponent<Button>().onClick.Invoke();
		RunUntil(() => gotEnergy != null, 5);
		Assert.True(gotEnergy);
		// From 400, the range means the video added between 2400 and 2500 energy.
		Assert.InRange(Status.Energy, 2800, 2900);
	}

	[Fact]
	public void EachRoomShowsTheDirtItsSavedEntryHolds()
	{
		StartInHouse("Blobby");
		DirtRoomData kitchen = PlayerController.I.roomsDirtData.Find(x => x.room == ROOM.KITCHEN);
		kitchen.dirtElements.Add(new DirtElement { position = new Vector2(100, -50) });
		kitchen.spiderwebElements.Add((SPIDERWEB_ELEMENT)1);
		kitchen.percentageOfBgDirt = 40;
		// The dirt is saved before the relaunch, so the kitchen is rebuilt from the stored entry.
		GC.I().Save();

		Relaunch();
		RunUntil(() => Main != null, 30);
		Main.GotoKitchen();
		EngineHost.Frame();
		DirtController dirt = Main.dirtController;
		// The stored 2D position becomes the stain's local position with z at 0.
		Assert.Equal(new Vector3(100, -50, 0), dirt.stainsContainer.GetChild(0).localPosition);
		// Spiderweb element 1 turns on the second of the four web objects, the one at child index
		// 1, and no other.
		Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(i => dirt.spiderwebsContainer.GetChild(i).gameObject.activeSelf));
		// A percentageOfBgDirt of 40 gives a background dirt alpha of 0.4.
		Assert.Equal(0.4f, dirt.backgroundDirt.color.a, 3);

		Main.GotoBathroom();
		EngineHost.Frame();
		// The same dirt controller serves every room, so entering the bathroom, whose entry was
		// not changed here, removes the kitchen's stains and background dirt.
		Assert.Equal(0, dirt.stainsContainer.childCount);
		Assert.Equal(0, dirt.backgroundDirt.color.a);
	}

	[Fact]
	public void PauseSchedulesTheGardenAngryHungerAndSleepRemindersWithTheNickAndResumeCancelsThem()
	{
		StartInHouse("Blobby");
		CashTransactionsController.I.BuyGarden(ProductController.I.productsGardens[0], false, true);
		// A garden planted now, a pet put to sleep with the light and a happiness of 1000 set up
		// the garden, angry and sleep reminders checked on pause.
		PlayerController.I.boughtGardens[0].state = 1;
		PlayerController.I.boughtGardens[0].initialPlantDate = DateTime.Now;
		Main.GotoBedroom();
		Bars.buttonLight.onClick.Invoke();
		Status.Happiness = 1000;
		EngineHost.Run(10);

		EngineHost.Pause();
		// The titles are compared in order, so the reminders must be scheduled in this sequence.
		Assert.Equal(new[] { "Garden ready", "Blobby misses you", "Blobby is hungry", "Blobby is awake" }, NotificationManager.Notifications.Select(n => n.Title));
		Assert.Equal("Blobby is bored. Come and play!", NotificationManager.Notifications[1].Message);

		EngineHost.Resume();
		// Resuming cancels every scheduled reminder, not only the ones added by this pause.
		Assert.Empty(NotificationManager.Notifications);
	}

	[Fact]
	public void ASickPetSendsTheSickReminderInsteadOfTheAngryOne()
	{
		StartInHouse("Blobby");
		Status.Happiness = 1000;
		Status.isSick = true;
		EngineHost.Run(10);

		EngineHost.Pause();
		Assert.Equal("Blobby is sick", NotificationManager.Notifications[0].Title);
		// Sickness takes the angry reminder's place, so "Blobby misses you" is not scheduled
		// alongside it.
		Assert.DoesNotContain(NotificationManager.Notifications, n => n.Title == "Blobby misses you");
	}

	[Fact]
	public void AReminderDueAtNightIsPutOffHourByHourIntoTheMorning()
	{
		// Times on tomorrow are used so both spans are in the future whenever the test runs.
		DateTime tomorrow = DateTime.Today.AddDays(1);
		TimeSpan toHalfPastEleven = tomorrow.AddHours(23.5) - DateTime.Now;
		TimeSpan toNoon = tomorrow.AddHours(12) - DateTime.Now;

		// Both read the clock: a second apart at most.
		Assert.Equal((toHalfPastEleven + TimeSpan.FromHours(10)).TotalSeconds, GC.I().GetNextLocalOptimTimeFromTimeSpan(toHalfPastEleven).TotalSeconds, 1.0);
		Assert.Equal(toNoon.TotalSeconds, GC.I().GetNextLocalOptimTimeFromTimeSpan(toNoon).TotalSeconds, 1.0);
	}
}
