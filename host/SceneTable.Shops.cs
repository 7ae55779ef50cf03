// Stand-in for the scene's clothes shop and the prefabs of the purchase and reward popups: their components from src and the Inspector's button wiring.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
	static void RegisterShopPrefabs()
	{
		EngineHost.RegisterPrefab("Prefabs/PopupRoulette", PopupRoulette);
		EngineHost.RegisterPrefab("Prefabs/PopupReward", t => { PopupRewardController p = t.AddComponent<PopupRewardController>(); Wire(p.claimButton, p.ClaimReward); Hide(p.cashBar); });
		EngineHost.RegisterPrefab("Prefabs/PopupImageReward", t => { PopupImageRewardController p = t.AddComponent<PopupImageRewardController>(); Wire(p.claimButton, p.ClaimReward); Hide(p.cashBar); });
		EngineHost.RegisterPrefab("Prefabs/_PopupClotheReward", t => { PopupClotheRewardController p = t.AddComponent<PopupClotheRewardController>(); Wire(p.claimButton, p.ClaimReward); });
		EngineHost.RegisterPrefab("Prefabs/PopupStickersPackReward", t => { PopupStickersPackRewardController p = t.AddComponent<PopupStickersPackRewardController>(); Wire(p.claimButton, p.ClaimReward); });
		EngineHost.RegisterPrefab("Prefabs/PopupInsuficientsCoins", t => { PopupInsuficientsCoinsController p = t.AddComponent<PopupInsuficientsCoinsController>(); Button(t, "ButtonBuy", p.ForceBuy); Button(t, "ButtonClose", p.HidePanel); });
		EngineHost.RegisterPrefab("Prefabs/PopupProductLocked", t => { PopupProductLockedController p = t.AddComponent<PopupProductLockedController>(); Button(t, "ButtonBuy", p.ForceBuy); Button(t, "ButtonClose", p.HidePanel); });
		EngineHost.RegisterPrefab("Prefabs/_PopupInitialPack", PopupInitialPack);
		EngineHost.RegisterPrefab("Prefabs/CashStacks", CashStacks);
	}

	// The clothes shop the shop menu's clothes button opens: the product selector and the way out.
	static void ClothesShop(GameObject canvas, ButtonShopController shop)
	{
		ClothesShopSelectorController selector = Child<ClothesShopSelectorController>(canvas, "ClothesShop");
		WireSelector(selector);
		Button(selector.gameObject, "ButtonClose", selector.Close);
		Wire(shop.buttonClothes, selector.Open);
		Hide(selector);
	}

	// The prize wheel: a slot for each prize of the catalogue round the wheel; spin (after a video) and close.
	static void PopupRoulette(GameObject template)
	{
		PopupRouletteController p = template.AddComponent<PopupRouletteController>();
		GameObject wheel = Child(Child(Child(template, "PopupContainer"), "RouletteContainer"), "RouletteBg");
		p.roulette = Replace(p.roulette, wheel.GetComponent<Image>());
		int count = Singleton<RouletteController>.I.roulettePrizes.Count;
		for (int i = 0; i < count; i++)
		{
			float angle = 2 * Mathf.PI * i / count;
			Child(wheel, "Prize" + Singleton<RouletteController>.I.roulettePrizes[i].id).transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * 200;
		}
		Wire(p.spinButton, p.ShowVideoReward);
		Wire(p.closeButton, p.HidePanel);
	}

	static void PopupInitialPack(GameObject template)
	{
		PopupInitialPackController p = template.AddComponent<PopupInitialPackController>();
		Wire(p.buyButton, p.BuyInitialPack);
		Button(template, "ButtonClose", p.ReturnToMainMenu);
	}

	// The icons a reward flies to the cash bar: 30 coins and 30 diamonds, hidden until they fly.
	static void CashStacks(GameObject template)
	{
		foreach (string kind in new[] { "Coin", "Diamond" })
		{
			GameObject stack = Child(template, kind + "sStack");
			for (int i = 0; i < 30; i++)
			{
				Image icon = Child<Image>(stack, kind + "Icon" + i);
				icon.sprite = Resources.Load<Sprite>("Sprites/Cash/" + kind.ToLower() + "Icon");
				icon.color = new Color(1, 1, 1, 0);
				Hide(icon);
			}
		}
	}
}
