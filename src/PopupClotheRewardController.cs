/*
 * Shows a popup with one clothing prize, then grants the item and closes when the player claims
 * it. CreateWithReward loads the prize sprite, parents the popup to the forced modal canvas, opens
 * it and plays the show sound. ClaimReward hands the item to CashTransactionsController and, after
 * a short delay, runs the caller's callback and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupClotheRewardController : GenericPanelController
{
    public Image clotheImage;
    public Button claimButton;

    private ClothesObject clothe;

    private UnityAction callback;

    public static PopupClotheRewardController CreateWithReward(ClothesObject clothe, UnityAction callback)
    {
        GameObject newModal = Instantiate(Resources.Load("Prefabs/_PopupClotheReward")) as GameObject;
        PopupClotheRewardController createdModal = newModal.GetComponent<PopupClotheRewardController>();
        createdModal.name = "PopupClotheRewardController";
        createdModal.clothe = clothe;
        // For id 30 the sprite path has an extra leading underscore. Any other id loads
        // "albumPrize" followed by the id, for example albumPrize12.
        if (clothe.id != 30)
        {
            createdModal.clotheImage.sprite = Resources.Load<Sprite>("Sprites/Album/Prizes/albumPrize" + clothe.id);
        }
        else
        {
            createdModal.clotheImage.sprite = Resources.Load<Sprite>("Sprites/Album/Prizes/_albumPrize" + clothe.id);
        }
        createdModal.callback = callback;
        createdModal.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        createdModal.OpenPanel();
        SoundManager.I.PlaySound(AudioController.I.sfxUIPopupPrizeShow);
        return createdModal;
    }

    public void ClaimReward()
    {
        // Disabling the button keeps a second tap from buying the item again before the panel
        // closes.
        claimButton.interactable = false;
        SoundManager.I.PlaySound(AudioController.I.sfxUIEarnPrize);
        CashTransactionsController.I.BuyClothes(clothe, true, true, false);
        // The callback is not null-checked and runs before HidePanel, 0.15 seconds after the
        // purchase call.
        DOVirtual.DelayedCall(0.15f, () =>
        {
            callback();
            this.HidePanel();
        });
    }
}
