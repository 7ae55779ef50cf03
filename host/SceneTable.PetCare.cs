// Stand-in for the pet-care parts of the main scene and its prefabs: the status bars, the pet's body zone and dirty look, the bath's sponge and showerhead, the dirt's spots and the energy options popup.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
	// The bath's bubbles and foam, each with its picture.
	static void RegisterPetCarePrefabs()
	{
		EngineHost.RegisterPrefab("Prefabs/Bubble", t => t.AddComponent<Image>().sprite = Art("Bubble"));
		EngineHost.RegisterPrefab("Prefabs/Foam", t => t.AddComponent<Image>().sprite = Art("Foam"));
	}

	static Sprite Art(string name) { return Resources.Load<Sprite>("Sprites/" + name); }

	static void PetCare(MainSceneController c, GameObject canvas, StatusBarsController status, GameObject modal)
	{
		// A screen-space canvas seen by the main camera: a canvas unit is a screen pixel, so the sponge
		// follows the finger and meets the pet's body zone where the screen shows them.
		canvas.GetComponent<Canvas>().worldCamera = Camera.main;
		canvas.transform.localScale = Vector3.one * (2 * Camera.main.orthographicSize / Screen.height);
		Child<BoxCollider2D>(c.CharacterContainer, "FullBodyZone").size = new Vector2(300, 300);
		c.CharacterContainer.GetComponent<CharacterController>().characterAnimationController.dirtyLook.AddComponent<Image>().sprite = Art("dirty");

		foreach (Image bar in new[] { status.hungerBar, status.happinessBar, status.energyBar, status.hygieneBar })
		{
			bar.sprite = Art(bar.name);
		}
		// The energy button's badges: the potions owned, or the potion's price.
		EnergyButtonController energy = status.buttonEnergy.GetComponent<EnergyButtonController>();
		Put(energy.diamondsAmount, energy.buyEnergyPotionBadge);
		Put(energy.energyPotionsAmount, energy.useEnergyPotionBadge);

		c.dirtController.backgroundDirt.sprite = Art("backgroundDirt");
		// The room's spiderweb spots, hidden until its dirt data has a web there.
		for (int i = 0; i < 4; i++)
		{
			Child(c.dirtController.spiderwebsContainer.gameObject, "Spiderweb" + i).GetComponent<Image>().sprite = Art("spiderweb");
		}

		PopupEnergyOptionsController popup = Child<PopupEnergyOptionsController>(modal, "PopupEnergyOptions");
		Wire(popup.buyEnergyDrinkButton, popup.OnPurchaseEnergy);
		Put(popup.energyPotionPrice, popup.buyEnergyDrinkButton.gameObject);
		Wire(popup.useEnergyDrinkButton, popup.OnUseEnergyPotion);
		Wire(popup.videoContainer, popup.OnWatchVideoReward);
		Button(popup.gameObject, "ButtonClose", popup.HidePanel);
		Hide(popup);
	}

	// The sponge rests in its holder; the showerhead hangs above the pet. Both are grabbed by their colliders' names.
	static void Shower(ShowerController shower)
	{
		GameObject holder = Child(shower.gameObject, "SpongeHolder");
		holder.transform.localPosition = new Vector3(-300, -700, 0);
		GameObject sponge = Child(holder, "Sponge");
		sponge.transform.localPosition = new Vector3(0, 35, 0);
		sponge.AddComponent<Image>().sprite = Art("Sponge");
		sponge.AddComponent<BoxCollider2D>().size = new Vector2(150, 150);
		shower.showerhead.name = "Showerhead";
		shower.showerhead.transform.localPosition = new Vector3(0, 700, 0);
		shower.showerhead.AddComponent<Image>().sprite = Art("Showerhead");
		shower.showerhead.AddComponent<BoxCollider2D>().size = new Vector2(150, 350);
	}
}
