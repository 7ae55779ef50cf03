/*
 * Shows a reward popup for a number of copies of one stickers pack. CreateWithReward builds it
 * from the prefab under the ForcedModalCanvas, loads the pack icon from Sprites/Album by the
 * pack's image name and plays a sound; it does not call OpenPanel. ClaimReward calls
 * BuyStickersPack once per copy, then after 0.1 s runs the optional callback and hides the panel.
 */
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class PopupStickersPackRewardController : GenericPanelController
{
    public Text stickersPacksAmount;
    public Image stickersPackIcon;
    public Text titleLabel;
    public Button claimButton;

    private StickersPackObject stickerPack;
    private UnityEngine.Events.UnityAction callback;
    private int amount;

    public static PopupStickersPackRewardController CreateWithReward(
        StickersPackObject stickerPack,
        int amount, string title, UnityEngine.Events.UnityAction callback = null)
    {
        GameObject popup = Instantiate(Resources.Load("Prefabs/PopupStickersPackReward")) as GameObject;
        PopupStickersPackRewardController rewardPopup = popup.GetComponent<PopupStickersPackRewardController>();
        popup.name = "PopupStickersPackRewardController";
        rewardPopup.stickerPack = stickerPack;
        rewardPopup.titleLabel.text = title;
        rewardPopup.stickersPacksAmount.text = amount.ToString();
        rewardPopup.stickersPackIcon.sprite = Resources.Load<Sprite>("Sprites/Album/" + stickerPack.imageName);
        rewardPopup.amount = amount;
        rewardPopup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        rewardPopup.callback = callback;

        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIPopupPrizeShow);

        return rewardPopup;
    }

    public void ClaimReward()
    {
        // Disabled first so a second tap cannot grant the packs twice.
        claimButton.interactable = false;
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIEarnPrize);

        for (int count = 0; count < amount; count++)
        { 
            Singleton<CashTransactionsController>.I.BuyStickersPack(stickerPack, true, true);
        }


        DG.Tweening.DOVirtual.DelayedCall(.1f, () =>
        {
            if (callback != null)
                callback.Invoke();

            HidePanel();

        });
    }

}
