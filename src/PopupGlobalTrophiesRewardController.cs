/*
 * Shows a pending global-trophies prize of sticker packs and claims it through the server. Create
 * reads the pending prize, looks up the pack and its icon, and labels the popup with the trophy
 * level the player has reached. ClaimReward asks the server to mark the prize earned. On success
 * it grants the packs locally and drops the pending entry. On error it shows an internet-required
 * notice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using EazyTools.SoundManager;

public class PopupGlobalTrophiesRewardController : GenericPanelController
{
    public Text stickersPacksAmount;
    public Image stickersPackIcon;
    public Button claimButton;
    public Text trophiesLabel;

    /// <summary>
    /// Number of packs to grant, one BuyStickersPack call per pack when the claim succeeds.
    /// </summary>
    private int amount;
    private StickersPackObject stickerPack;
    private PlayerController.PendingPrize pendingPrize;

    public static PopupGlobalTrophiesRewardController Create(PlayerController.PendingPrize pendingPrize)
    {
        GameObject newModal = Instantiate(Resources.Load("Prefabs/PopupGlobalTrophiesReward")) as GameObject;
        PopupGlobalTrophiesRewardController createdModal = newModal.GetComponent<PopupGlobalTrophiesRewardController>();
        createdModal.name = "PopupGlobalTrophiesRewardController";
        createdModal.amount = pendingPrize.stickersPackAmount;
        createdModal.stickersPacksAmount.text = pendingPrize.stickersPackAmount.ToString();
        createdModal.stickerPack = ProductController.I.productsStickersPacks.Find(x => x.id == pendingPrize.stickersPackId);
        createdModal.stickersPackIcon.sprite = Resources.Load<Sprite>("Sprites/Album/" + createdModal.stickerPack.imageName);
        createdModal.pendingPrize = pendingPrize;

        // Finds the highest prize threshold at or below the player's trophies. For example,
        // thresholds 100, 500 and 1000 with 650 trophies give 500.
        int reachedTrophy = MinigameDataController.I.globalTrophiesPrizes.OrderByDescending(x => x.reachedTrophies).ToList().Find(x => x.reachedTrophies <= PlayerController.I.status.globalTrophies).reachedTrophies;

        createdModal.trophiesLabel.text = reachedTrophy.ToString();

        createdModal.transform.SetParent(GameObject.Find("ModalCanvas").GetComponent<Transform>(), false);
        createdModal.OpenPanel();
        return createdModal;
    }

    public void ClaimReward()
    {
        // Disabled before the request, so a second tap can't send another claim. Nothing turns it
        // back on in the error path.
        claimButton.interactable = false;



        ServerController.I.EarnGlobalTrophiesPrize(pendingPrize.id, result =>
        {
            // The packs are granted only after the server accepts the claim.
            for (int i = 0; i < amount; i++)
            {
                CashTransactionsController.I.BuyStickersPack(stickerPack, true, true);
            }     

            SoundManager.I.PlaySound(AudioController.I.sfxUIEarnPrize);

            // Removes only the prize claimed here; other pending prizes stay to be claimed.
            PlayerController.I.pendingPrizes.Remove(pendingPrize);

            // The panel hides 0.1 seconds after the grant.
            DOVirtual.DelayedCall(0.1f, () =>
            {
                HidePanel();
            });

        }, error => {
            // On failure nothing is granted and the prize stays pending. The popup stays open
            // behind the notice.
            SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClickFail);
            ModalPanel modal = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
            ModalPanelDetails mdetails = new ModalPanelDetails()
            {
                title = GameObjectTranslator.i18n("Popup.InternetRequired.Title"),
                question = GameObjectTranslator.i18n("Popup.InternetRequired.Text"),
                hideCloseButton = true,
                autoSFX = true
            };
            mdetails.button1Details = new EventButtonDetails()
            {
                buttonTitle = GameObjectTranslator.i18n("Word.Ok"),
            };

            modal.NewChoice(mdetails);
        });
    }
}
