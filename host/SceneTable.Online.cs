// Stand-in for the scene objects and prefabs of the online extras: the exterior's social button and its search input, with their components from src and the Inspector's wiring.
using UnityEngine;

public static partial class SceneTable
{
	static void RegisterOnlinePrefabs()
	{
		EngineHost.RegisterPrefab("Prefabs/PopupSimpleInput", t => { PopupSimpleInput p = t.AddComponent<PopupSimpleInput>(); Wire(p.okButton, p.PressButton); });
	}

	// The social button: it folds out the favourites, visit and best-of-the-day buttons (with their lines).
	static void SocialButton()
	{
		ButtonSocialController social = Root<ButtonSocialController>("Social");
		Button(social.gameObject, "ButtonSocial", social.PressSocialButton);
		Put(social.badge.valueText, social.badge.badgeObject);
		foreach (GameObject go in new[] { social.lineFavs, social.buttonFavs, social.lineVisit, social.buttonVisit, social.lineBestOfDay, social.buttonBestOfDay })
		{
			Put(go, social.buttonsContainer);
		}
		Wire(social.buttonFavs, social.PressFavsButton);
		Wire(social.buttonVisit, () => social.PressVisitButton(social.buttonVisit));
		Wire(social.buttonBestOfDay, social.PressBestOfDayButton);
	}
}
