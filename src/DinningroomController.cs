/*
 * Dining room that adds a gift drop and a roulette popup to the base room. Each decoration load
 * hides the gift and disables its button. When no tutorial is active and a rewarded video is
 * available, the gift's drop animation and then idle play after 2 s. After 2.6 s a drop sound
 * plays, followed 0.32 s later by a softer one. CleanRoom kills a pending sound chain and clears
 * decorationObjects. The roulette popup is created once on the first request and reused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.Analytics;
using System.Collections.Generic;
using EazyTools.SoundManager;

public class DinningroomController : RoomController
{
    private PopupRouletteController roulette;
	public SkeletonGraphic giftAnimation;
    public Tween giftTween;
    private Tween dropSoundTween;

    /// <summary>
    /// The pending drop sound is killed, not completed, so leaving or reloading the room plays none.
    /// </summary>
    public override void CleanRoom()
    {
        if (dropSoundTween != null && !dropSoundTween.IsComplete())
        {
            dropSoundTween.Kill();
        }

        decorationObjects.Clear();
    }


    public override void LoadRoomWithDecoration ()
    {
        giftAnimation.gameObject.SetActive(false);
        giftAnimation.transform.parent.GetComponent<Button>().interactable = false;
        if (!TUT.IsActive() && AdsController.I.isVideoRewardAvailable())
        {
            // A gift tween still waiting from an earlier load is killed, so only one drop plays
            // per load.
            if (giftTween != null && !giftTween.IsComplete())
            {
                giftTween.Kill();
            }
            DOVirtual.DelayedCall(0.1f, () =>
            {
                dropSoundTween = DOVirtual.DelayedCall(2.5f, () =>
                {
                    SoundManager.I.PlaySound(AudioController.I.sfxUIProductDropToCart);
                    // Reassigned to the second delayed call so that CleanRoom can still cancel the
                    // softer repeat.
                    dropSoundTween = DOVirtual.DelayedCall(0.32f, () =>
                    {
                        SoundManager.I.PlaySound(AudioController.I.sfxUIProductDropToCart, 0.4f);
                    });
                });
            });

            giftTween = DOVirtual.DelayedCall(2.0f, () =>
            {
                // Tracks are cleared and the setup pose restored so the drop restarts from its
                // first frame even if the gift was shown before.
                giftAnimation.AnimationState.ClearTracks();
                giftAnimation.Skeleton.SetToSetupPose();
                giftAnimation.gameObject.SetActive(true);
                giftAnimation.transform.parent.GetComponent<Button>().interactable = true;
                giftAnimation.AnimationState.SetAnimation(0, "drop", false);
                giftAnimation.AnimationState.AddAnimation(0, "idle", true, 0.0f);
            });
            
        }
        base.LoadRoomWithDecoration();
    }

    public void ShowRoulettePopup()
    {
        // The flag is set after the event is sent, so isFirstAction is true only for the first action.
        AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
                        {
                            { "actionName","Roulette" },
                            { "isFirstAction",!MainSceneController.firstActionRegistered}
                        });
        MainSceneController.firstActionRegistered = true;
        // roulette is kept after the first Instantiate, so later calls only reopen the same panel.
        if (roulette == null)
        {
            GameObject popup = Instantiate(Resources.Load("Prefabs/PopupRoulette")) as GameObject;
            popup.name = "PopupRoulette";
            popup.transform.SetParent(GameObject.Find("ModalCanvas").GetComponent<Transform>(), false);
            roulette = popup.GetComponent<PopupRouletteController>();
        }
        roulette.OpenPanel();
    }
}
