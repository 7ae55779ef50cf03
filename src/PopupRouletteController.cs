/*
 * Runs a prize roulette popup. Start labels each prize slot, found by its id under a fixed path,
 * with the prize's value and icon, and records the slot's angle around the wheel center. It then
 * polls every 0.2 s so the spin button is enabled only while a rewarded video is available. A
 * video watched to the end calls Spin, which locks both buttons, picks a prize by weighted chance,
 * turns the wheel so that slot rests at 90 degrees, and shows a reward popup. Large prizes can
 * then lead to a store rating request, whose answer may grant another reward or open a feedback
 * form sent to the server.
 */
using DG.Tweening;
using EasyMobile;
using EazyTools.SoundManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupRouletteController : GenericPanelController
{
    public Button spinButton;
    public Image roulette;
    public Button closeButton;

    /// <summary>
    /// Maps one prize to an inclusive range of roll values, from to to; the ranges are laid end to
    /// end in list order.
    /// </summary>
    private class RoulettePrizeChance
    {
        public int from;
        public int to;
        public RoulettePrize prize;
    }

    private void Start()
    {
        foreach (RoulettePrize prize in Singleton<RouletteController>.I.roulettePrizes)
        {
            // Each prize's slot must exist under this path with a name ending in its id, or Find
            // returns null and reading gameObject throws.
            string name = "PopupContainer/RouletteContainer/RouletteBg/Prize" + prize.id;
            GameObject prizeGameObject = transform.Find(name).gameObject;
            RoulettePrizeObject prizeObject = prizeGameObject.GetComponent<RoulettePrizeObject>();
            prizeObject.prize = prize.prize;
            prizeObject.id = prize.id;

            Text txt = prizeGameObject.GetComponentInChildren<Text>();
            // Values above 999 are shown in whole thousands with the remainder dropped: 2500 shows
            // as 2K, while 999 shows as 999.
            if (prize.prize.GetValue() > 999)
            {
                int prizeK = prize.prize.GetValue() / 1000;
                txt.text = prizeK.ToString("D") + "K";
            }
            else
            {
                txt.text = prize.prize.GetValue().ToString();
            }

            Image icn = prizeGameObject.GetComponentInChildren<Image>();
            icn.sprite = prize.prize.GetSpriteIcon();

            Vector3 centerPosition = roulette.transform.position;
            Vector3 thisPosition = prizeGameObject.transform.position;
            // Angle of the slot around the wheel center in degrees, from Atan2 of its offset: a
            // slot straight above the center gives 90, one straight to the left gives 180.
            float angle = Mathf.Atan2(thisPosition.y - centerPosition.y, thisPosition.x - centerPosition.x) * 360 / (2 * Mathf.PI);
            // Atan2 returns -180 to 180, so negative angles are moved into 0 to 360: -90 becomes
            // 270.
            if (angle < 0) angle += 360;

            prizeObject.angle = angle;

        }
        // Polling starts only after every slot is set up and then repeats every 0.2 s.
        InvokeRepeating("CheckVideoAvailability", 0.0f, 0.2f);
    }

    private void CheckVideoAvailability()
    {
        // During a spin closeButton is not interactable, so the poll leaves the spin button off
        // until the reward popup's callback turns close back on.
        if (closeButton.interactable)
        {
            bool videoAvailable = Singleton<AdsController>.I.isVideoRewardAvailable();
            if (videoAvailable)
            {
                spinButton.interactable = true;
            }
            else
            {
                spinButton.interactable = false;
            }
        }
    }

    public void ShowVideoReward()
    {
        Singleton<AdsController>.I.ShowRewardedVideo((result) =>
        {
            HandleRewardedVideoResult(result);
        }, true);
    }

    private void HandleRewardedVideoResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only a video watched to the end spins; any other result does nothing.
        if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            Spin();
        }
    }

    public void ShowVideoReward2()
    {
    }

    public void ShowVideoReward3()
    {
    }

    public void Spin()
    {
        spinButton.interactable = false;
        closeButton.interactable = false;

        // Builds cumulative ranges in list order: chances 500, 300 and 200 give 0 to 499, 500 to
        // 799 and 800 to 999.
        List <RoulettePrizeChance> roulettePrizeChance = new List<RoulettePrizeChance>();
        int chance = 0;
        foreach (RoulettePrize prize in Singleton<RouletteController>.I.roulettePrizes)
        {
            RoulettePrizeChance current = new RoulettePrizeChance();
            current.prize = prize;
            current.from = chance;
            chance += prize.chance;
            current.to = chance - 1;
            roulettePrizeChance.Add(current);
        }

        // Seeds Unity's global random state from the frame count, which also sets what later
        // Random calls in the game return.
        Random.InitState(Time.frameCount);
        // Rolls 0 to 999 against the ranges, so each chance counts in thousandths: a chance of 250
        // is a 25% share when the chances total 1000.
        int randResult = Random.Range(0, 1000);
        RoulettePrize finalPrize = roulettePrizeChance.Find((x) => x.from <= randResult && x.to >= randResult).prize;

        string name = "PopupContainer/RouletteContainer/RouletteBg/Prize" + finalPrize.id;
        GameObject prizeGameObject = transform.Find(name).gameObject;
        RoulettePrizeObject prizeObject = prizeGameObject.GetComponent<RoulettePrizeObject>();

        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUISpinRouletteClick);

        // Integer Random.Range excludes its maximum, so extraSpins is 3 here.
        int extraSpins = Random.Range(3, 4);
        // Turns the chosen slot from its measured angle to 90 degrees plus full turns: a slot at
        // 30 degrees gives 3 * 360 + 60 = 1140. FastBeyond360 makes the tween follow every turn
        // instead of the shortest path.
        float zAngle = (float)extraSpins * 360 + (90f - prizeObject.angle);
        float time = 2.7f;

        // Timeline: a 0.5 s pause, the ticking sound, a 2.7 s spin easing out, a 1 s pause, then
        // the reward popup.
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(.5f);
        mySequence.AppendCallback(() =>
        {
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUISpinRouletteTicks);

        });        
        mySequence.Append(roulette.transform.DOLocalRotate(new Vector3(0, 0, zAngle), time, RotateMode.FastBeyond360).SetEase(Ease.OutCubic));

        mySequence.AppendInterval(1f);
        mySequence.AppendCallback(() =>
        {
            PopupRewardController.CreateWithReward(finalPrize.prize, TRANSACTION_TYPE.ROULETTE_REWARD, GameObjectTranslator.i18n("Word.Roulette"), () => {
                // The rating request follows only prizes of at least 2 diamonds or 200 coins, and
                // only when the network is reachable; closeButton is turned back on either way
                // once the reward popup calls back.
                if (finalPrize.prize.Diamonds >= 2 || finalPrize.prize.Coins >= 200)
                {
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        StoreReview.RequestRating(GetLocalizedRatingStrings(), RatingCallback);
                    }
                }
                closeButton.interactable = true;
            }, false);
        });

    }

    RatingDialogContent GetLocalizedRatingStrings()
    {
        return new RatingDialogContent(
            GameObjectTranslator.i18n("Rate.Dialog.Title"), 
            GameObjectTranslator.i18n("Rate.Dialog.Message"),
            GameObjectTranslator.i18n("Rate.Dialog.LowRatingMessage"),
            GameObjectTranslator.i18n("Rate.Dialog.HighRatingMessage"),
            GameObjectTranslator.i18n("Rate.Dialog.PostponeButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.RefuseButtonlabel"),
            GameObjectTranslator.i18n("Rate.Dialog.RateButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.CancelButtonLabel"),
            GameObjectTranslator.i18n("Rate.Dialog.FeedbackButtonLabel"));
    }

    /// <summary>
    /// Rate grants a fixed Price(0, 20) reward; Feedback opens a modal with a text input whose Send
    /// button passes the text to SendFeedbackToServer; any other action does nothing.
    /// </summary>
    private void RatingCallback(EasyMobile.StoreReview.UserAction action)
    {

        if (action == StoreReview.UserAction.Rate)
        {
            PopupRewardController.CreateWithReward(new Price(0, 20), TRANSACTION_TYPE.RATE_GAME_REWARD, GameObjectTranslator.i18n("Rate.ThanksForRate"), null, false);
        }
        else if (action == StoreReview.UserAction.Feedback)
        {
            ModalPanel modalPanel = ModalPanel.CreateI();
            ModalPanelDetails modalPanelDetails = new ModalPanelDetails();
            modalPanelDetails.title = GameObjectTranslator.i18n("Popup.RateNegative.Title");
            modalPanelDetails.question = GameObjectTranslator.i18n("Popup.RateNegative.Text");
            modalPanelDetails.showInput = true;
            EventButtonDetails button = new EventButtonDetails();
            button.buttonTitle = GameObjectTranslator.i18n("Word.Send");
            button.buttonColor = BUTTON_COLOR.GOLD;
            button.actionWithInputValue = SendFeedbackToServer;
            modalPanelDetails.button1Details = button;
            modalPanel.NewChoice(modalPanelDetails);
        }
    }

    private void SendFeedbackToServer(string feedbackText)
    {
        // The reward popup is shown before the send, so it appears whatever the server replies;
        // the error callback only logs.
        PopupRewardController.CreateWithReward(new Price(0, 20), TRANSACTION_TYPE.RATE_GAME_REWARD, GameObjectTranslator.i18n("Rate.ThanksForRate"), null, false);

        // Device details go out as newline-separated label and value lines next to the user's
        // text.
        string deviceInfo = "Type: " + SystemInfo.deviceType
                            + "\nModel: " + SystemInfo.deviceModel
                            + "\nName: " + SystemInfo.deviceName
                            + "\nSO: " + SystemInfo.operatingSystem
                            + "\nProcessor: " + SystemInfo.processorType
                            + "\nCPU Hz: " + SystemInfo.processorFrequency
                            + "\nCores: " + SystemInfo.processorCount
                            + "\n";


        Singleton<ServerController>.I.SendFeedback(deviceInfo, feedbackText, null, (string error) =>
        {
            Debug.Log(error);
        });
    }
}
