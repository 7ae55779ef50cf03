using System.Linq;
using UnityEngine;
using EazyTools.SoundManager;

/// <summary>
/// The minigames scene: an icon for each minigame of the catalogue, in its order. An open minigame
/// loads its scene; a locked one (its icon reports null) tells the player so.
/// </summary>
public class MinigamesSceneController : GenericSceneController
{
	public MinigameIconObjectController minigameIconTemplate;
	public Transform iconsContainer;

	void Start()
	{
		foreach (MinigameObject minigame in Singleton<MinigameDataController>.I.minigames.OrderBy(x => x.order))
		{
			MinigameIconObjectController icon = Instantiate(minigameIconTemplate, iconsContainer);
			icon.name = minigame.imageName;
			icon.gameObject.SetActive(true);
			icon.LoadMinigame(minigame, OpenMinigame);
		}
	}

	void OpenMinigame(MinigameObject minigame)
	{
		if (minigame == null)
		{
			Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUILevelLock);
			ModalPanel.CreateI().NewChoice(new ModalPanelDetails
			{
				title = GameObjectTranslator.i18n("Popup.MinigameLocked.Title"),
				question = GameObjectTranslator.i18n("Popup.MinigameLocked.Text"),
				button1Details = new EventButtonDetails { buttonTitle = GameObjectTranslator.i18n("Word.Ok") }
			});
			return;
		}
		// The scenes are named after the minigame: StackMiniGameScene, RunMiniGameScene, TrafficMiniGameScene.
		string name = ((MINIGAME)minigame.id).ToString();
		Singleton<SceneLoader>.I.Load(name[0] + name.Substring(1).ToLower() + "MiniGameScene");
	}

	public override void GoBack()
	{
		Singleton<SceneLoader>.I.Load("MainScene");
	}
}
