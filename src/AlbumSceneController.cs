/*
 * Runs the album scene: on start it asks for an interstitial ad and shows the sticker sheet
 * selector at once, without waiting for the ad result. Opening the packs shop plays a click and
 * passes a callback that reloads the pack stack. Going back loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class AlbumSceneController : GenericSceneController {

    public StickersSheetSelectorController stickersSheetsSelector;

    public UIPanelStickersPacksShop StickersPacksShop;
    public StickersPacksStackController stickersPacksStackController;

	public override void GoBack () 
    {
        Singleton<SceneLoader>.I.Load("MainScene", null);

	}

    public void ShowStickersPacksShop()
    {
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        StickersPacksShop.OpenPanel(() => {
            stickersPacksStackController.Load();
        });
    }

    void Start()
    {
        Singleton<AdsController>.I.ShowIntersitial((result) => {
            Debug.Log("Ad from Album showed");
        });
        stickersSheetsSelector.Show();
    }
}
