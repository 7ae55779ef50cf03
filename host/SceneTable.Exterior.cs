// Stand-in for the prefabs of the exterior and the farm: the garden's and the farm's popups, the slime box and the slimes, with their components from src and the Inspector's wiring.
using Spine.Unity;
using UnityEngine;

public static partial class SceneTable
{
	static void RegisterExteriorPrefabs()
	{
		EngineHost.RegisterPrefab("Prefabs/PopupCollectGarden", t => { PopupCollectGardenController p = t.AddComponent<PopupCollectGardenController>(); Button(t, "ButtonKeep", p.KeepIt); Wire(p.sellButton, p.SellIt); });
		EngineHost.RegisterPrefab("Prefabs/PopupUpgradeGarden", t => { PopupInfoGardenController p = t.AddComponent<PopupInfoGardenController>(); Wire(p.upgradeButton, p.BuyProduct); Button(t, "ButtonClose", p.HidePanel); });
		EngineHost.RegisterPrefab("Prefabs/PopupInfoFarm", t => { PopupInfoFarmController p = t.AddComponent<PopupInfoFarmController>(); Wire(p.upgradeButton, p.ConfirmBuy); Button(t, "ButtonClose", p.HidePanel); });
		EngineHost.RegisterPrefab("Prefabs/PopupWithTutorial", t => { PopupWithTutorialController p = t.AddComponent<PopupWithTutorialController>(); Wire(p.okButton, p.PressButton); });
		EngineHost.RegisterPrefab("Prefabs/PopupInfoAccept", t => { PopupInfoAcceptController p = t.AddComponent<PopupInfoAcceptController>(); Wire(p.button, p.PressButton); Wire(p.closeButton, p.HidePanel); });
		EngineHost.RegisterPrefab("Prefabs/TutorialSlimes", t => t.AddComponent<TutorialSlimesController>());
		// A box answers only for its own components: a slime grabbed or dropped beside it finds no MonsterBehaviour on it.
		EngineHost.RegisterPrefab("Prefabs/Farm/MonsterBox", t => { t.AddComponent<SkeletonAnimation>(); t.AddComponent<PolygonCollider2D>(); t.AddComponent<MonsterBoxBehaviour>(); EngineHost.Strict(t); });
	}

	// A slime of that kind: its picture (and the picture's inner image) and the collider it is dragged and paired by.
	static void Slime(GameObject template, Monster monster)
	{
		SpriteRenderer picture = Child<SpriteRenderer>(template, "MonsterImage");
		picture.sprite = Resources.Load<Sprite>("Sprites/Farm/Monsters/" + monster.imageName);
		Child<SpriteRenderer>(picture.gameObject, "Image");
		template.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
		template.AddComponent<MonsterBehaviour>();
	}

	// The farm's four pens side by side in the panel the arrows scroll; in each pen the holder of its slimes
	// ("Monsters"), its centre and limit, and the rect slimes are placed in. Boxes come from their prefab.
	static void FarmPens(FarmSceneController c, FarmSelectorController selector)
	{
		SpawnMonsterController spawn = c.gameObject.AddComponent<SpawnMonsterController>();
		spawn.box = Replace(spawn.box, Resources.Load<GameObject>("Prefabs/Farm/MonsterBox"));
		Transform[] holders = { selector.containerMonsters1, selector.containerMonsters2, selector.containerMonsters3, selector.containerMonsters4 };
		Transform[] centres = { spawn.CenterFarm01, spawn.CenterFarm02, spawn.CenterFarm03, spawn.CenterFarm04 };
		Transform[] limits = { spawn.LimitFarm01, spawn.LimitFarm02, spawn.LimitFarm03, spawn.LimitFarm04 };
		RectTransform[] rects = { spawn.spawnLimits01, spawn.spawnLimits02, spawn.spawnLimits03, spawn.spawnLimits04 };
		selector.farmContainers = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject pen = selector.farmContainers[i] = Child(c.FarmContainersGO, "Farm" + (i + 1));
			pen.GetComponent<RectTransform>().anchoredPosition = new Vector2(1080 * i, 0);
			holders[i].name = "Monsters";
			foreach (Component part in new Component[] { holders[i], centres[i], limits[i], rects[i] })
			{
				Put(part, pen);
			}
			rects[i].sizeDelta = new Vector2(600, 400);
		}
		selector.scrollPanelRT = Replace(selector.scrollPanelRT, c.FarmContainersGO.GetComponent<RectTransform>());
		Put(selector.newBadgeNextFarmImage, selector.nextButton.gameObject);
		selector.newBadgeNextFarmImage.sprite = Resources.Load<Sprite>("Sprites/Farm/newBadge");
		Hide(selector.newBadgeNextFarmImage);
		spawn.x2Image.sprite = Resources.Load<Sprite>("Sprites/Farm/x2");
		spawn.timeLeftSpawn.sprite = Resources.Load<Sprite>("Sprites/Farm/spawnBar");
		foreach (Monster monster in Singleton<FarmController>.I.monsters)
		{
			Monster m = monster;
			EngineHost.RegisterPrefab("Prefabs/Farm/Monsters/Monster" + m.id, t => Slime(t, m));
		}
	}
}
