/*
 * Animates a coins or diamonds reward as a burst of icons flying from a source point into the cash
 * bar, raising the bar's shown number as each lands. Awake instantiates the CashStacks prefab
 * under the ForcedModalCanvas and finds its coin and diamond stacks. AnimateReward turns off the
 * bar's own updates, splits the amount over 10 to 30 icons and gives each a sequence: random
 * delay, fade in, curved flight, shrink to the bar icon's size, AddCash with its share, fade out
 * and deactivate. The last icon's sequence hands updates back to the bar.
 */
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class RewardAnimatorController : MonoBehaviour
{
    public GameObject cashStacks;

    public GameObject coinsStack;
    public GameObject diamondsStack;

    public Price reward;
    public CashBarController cashBarController;
    public GameObject modalCanvas;
    public Image sourceCashIcon;

    /// <summary>
    /// Static, so the sound throttle is shared by all instances; it grows by the frame's deltaTime
    /// on each AddCash call, not by real elapsed time.
    /// </summary>
    private static float timeSinceLastSound = 0;

    private void Awake()
    {
        cashStacks = Instantiate(Resources.Load("Prefabs/CashStacks")) as GameObject;
        cashStacks.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);

        coinsStack = cashStacks.FindObject("CoinsStack");
        diamondsStack = cashStacks.FindObject("DiamondsStack");
    }

    public void AnimateReward(Price reward, Vector3 sourcePosition, CashBarController cashBarController, Image sourceCashIcon)
    {
        this.reward = reward;
        this.cashBarController = cashBarController;
        this.sourceCashIcon = sourceCashIcon;

        this.cashBarController.disableUpdate = true;

        int numItems;
        // Coins take precedence: a reward with both coins and diamonds animates only the coins.
        int amount =  reward.Coins > 0 ? reward.Coins : reward.Diamonds;
        // Worked: 25 gives 10 + 5 = 15 icons, 900 gives 10 + 30 = 40, clamped to 30, and 0 still
        // gives 10.
        numItems = Mathf.Clamp(10 + (int)Mathf.Sqrt(amount), 10, 30); // ALWAYS min 10, depends amount, max 30

        // The remainder goes one apiece to the first icons: 400/30 adds 13 per icon and one more
        // for the first 10, 400 in all.
        int stepCash = amount / numItems;

        for (int i = 0; i < numItems; i++)
        {
            GameObject iconItem;
            if (reward.Coins > 0)
            {
                // The stacks need CoinIcon0 to CoinIcon29 and DiamondIcon0 to DiamondIcon29 to
                // cover the largest count of 30.
                iconItem = coinsStack.FindObject("CoinIcon" + i);
            }
            else
            {
                iconItem = diamondsStack.FindObject("DiamondIcon" + i);
            }

            iconItem.SetActive(true);
            iconItem.GetComponent<RectTransform>().sizeDelta = this.sourceCashIcon.GetComponent<RectTransform>().sizeDelta;
            iconItem.transform.position = sourcePosition;

            int iconCash = i < amount % numItems ? stepCash + 1 : stepCash;

            // Each icon first heads to a random point within 50 units of the source, kept level
            // with or above it by the absolute y, then curves to the bar icon.
            Vector3 randomVector = Random.insideUnitCircle;
            randomVector *= 50;
            randomVector.y = Mathf.Abs(randomVector.y);
            Sequence mySequence = DOTween.Sequence();

            float randomSeconds = Random.Range(0f, .5f);
            mySequence.AppendInterval(randomSeconds);
            mySequence.Append(iconItem.GetComponent<Image>().DOFade(1, .2f));

            Vector3 endPosition = sourcePosition + randomVector;
            if (reward.Coins > 0)
            {
                var path = new [] {endPosition, this.cashBarController.coinIco.transform.position};
                mySequence.Append(iconItem.transform.DOPath(path, 0.8f, PathType.CatmullRom).SetEase(Ease.InOutQuad));
            }else if (reward.Diamonds > 0)
            {
                var path = new[] { endPosition, this.cashBarController.diamondIco.transform.position };
                mySequence.Append(iconItem.transform.DOPath(path, 0.8f, PathType.CatmullRom).SetEase(Ease.InOutQuad));
            }
    

            // Inserted at 0.4 s whatever the random delay, so the shrink can overlap the fade-in
            // or the flight; diamonds also shrink to coinIco's size.
            mySequence.Insert(0.4f, iconItem.GetComponent<RectTransform>().DOSizeDelta(cashBarController.coinIco.GetComponent<RectTransform>().sizeDelta, 0.4f));
            mySequence.AppendCallback(() =>
            {
                AddCash(iconCash);
            });

            var image = iconItem.GetComponent<Image>();
            mySequence.Append(image.DOFade(0, 0.1f));
            mySequence.AppendCallback(() =>
            {
                image.gameObject.SetActive(false);
            });

            if (i == numItems - 1)
            {
                // Called 1.6 s into the sequence of the last icon, once every icon has landed (at
                // most 0.5 s delay, 0.2 s fade and 0.8 s flight), to give control of the bar back.
                mySequence.InsertCallback(1.6f, () =>
                {
                    this.cashBarController.disableUpdate = false;
                });
            }
            mySequence.AppendInterval(0.1f);
        }
    }

    protected void AddCash(int amount)
    {
        // Calls in the same frame each add that frame's deltaTime, so a tick plays only once more
        // than 0.1 s has built up across calls.
        timeSinceLastSound += Time.deltaTime;
        if (timeSinceLastSound > 0.1f)
        {
            timeSinceLastSound = 0.0f;
            Singleton<SoundManager>.I.PlaySound(reward.Coins > 0 ? Singleton<AudioController>.I.sfxUIRewardCoinTick : Singleton<AudioController>.I.sfxUIRewardDiamondTick );
        }

        if (reward.Coins > 0)
        {
            // The label is parsed with its commas removed and rewritten with thousands separators:
            // "1,250" plus 13 becomes "1,263". Only the label changes here.
            cashBarController.coinsText.text = (int.Parse(cashBarController.coinsText.text.Replace(",", string.Empty)) + amount).ToString("#,##0");
        }
        else if(reward.Diamonds > 0)
        {
            cashBarController.diamodsText.text = (int.Parse(cashBarController.diamodsText.text.Replace(",", string.Empty)) + amount).ToString("#,##0");
        }

    }

}
