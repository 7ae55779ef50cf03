/*
 * Shows a modal garden upgrade popup that sets current and next level, cost, reward amount,
 * collect time and product sprites side by side. Create instantiates the prefab, fills each widget
 * from the strings and sprites it is given, stores the callback, attaches the popup to
 * ForcedModalCanvas and opens it. BuyProduct is the purchase path: it plays a buy sound, runs the
 * callback and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;
using UnityEngine.Events;

public class PopupInfoGardenController : GenericPanelController
{

    public Text currentGardenLevelText;
    public Text nextGardenLevelText;
    public Text nextGardenCostText;

    public Text currentGardenRewardQuantityText;
    public Text currentGardenTimeCollectText;
    public Text nextGardenRewardQuantityText;
    public Text nextGardenTimeCollectText;

    public Image currentProductImage;
    public Image nextProductImage;

    public Image cashIcon;
    public Image arrow1;
    public Image arrow2;
    public Text maxText;

    public Button upgradeButton;

    public GameObject arrowContainer;
    public GameObject amountContainer;
    public GameObject nextProductContainer;


    public UnityAction callback;

    /// <summary>
    /// The parameters are ready for display: levels, cost, quantities and times are plain strings
    /// written as given, and the two sprites fill the current and next product images.
    /// </summary>
    public static PopupInfoGardenController Create(GardenObject currentGardenObject,
                                                    GardenObject nextGardenObject,
                                                    string currentGardenLevel,
                                                    string nextGardenLevel,
                                                    string nextGardenCost,
                                                    Sprite _cashIcon,
                                                    string currentGardenRewardQuantity,
                                                    string nextGardenRewardQuantity,
                                                    string currentGardenTimeCollect,
                                                    string nextGardenTimeCollect,
                                                    Sprite currentGardenProductImage,
                                                    Sprite nextGardenProductImage,
                                                    UnityAction _callback)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/PopupUpgradeGarden"));
        BoughtGardenObject boughtGardenObject = Singleton<PlayerController>.I.boughtGardens.Find(x => x.id == currentGardenObject.id);
        

        PopupInfoGardenController popup = go.GetComponent<PopupInfoGardenController>();
        popup.currentGardenLevelText.text = currentGardenLevel;
        popup.nextGardenLevelText.text = nextGardenLevel;
        popup.nextGardenCostText.text = nextGardenCost;
        popup.cashIcon.sprite = _cashIcon;
        popup.currentGardenRewardQuantityText.text = currentGardenRewardQuantity;
        popup.nextGardenRewardQuantityText.text = nextGardenRewardQuantity;
        popup.currentGardenTimeCollectText.text = currentGardenTimeCollect;
        popup.nextGardenTimeCollectText.text = nextGardenTimeCollect;
        popup.currentProductImage.sprite = currentGardenProductImage;
        popup.nextProductImage.sprite = nextGardenProductImage;
        popup.callback = _callback;

        // The false argument keeps the prefab's local layout relative to the canvas rather than
        // its world transform.
        popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        popup.OpenPanel();

        return popup;
    }


    public void BuyProduct()
    {
        // Turning the button off first means a second click on it cannot run the callback again
        // while the purchase finishes.
        upgradeButton.interactable = false;

        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
        // There is no null check, so Create must be given a callback; because the sound plays
        // first, a throwing callback still plays it but leaves the panel open.
        callback();
        ClosePanel();
    }

}
