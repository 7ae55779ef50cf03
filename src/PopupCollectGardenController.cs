/*
 * Builds the collect popup from its prefab and routes the keep and sell buttons to callbacks the
 * caller supplies. When the garden's food id is 0 there is no sell choice, so Create never parents
 * or opens the panel and calls KeepIt at once. The keep callback then runs inside Create.
 * Otherwise the panel is placed on ForcedModalCanvas with a sound before opening.
 */
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class PopupCollectGardenController : GenericPanelController
{

    public Text gardenLevelText;
    public Image productImage;
    public Text amountProductText;
    public Text productPriceText;
    public Image productPriceIconImage;
    public Price productPrice;
    public Button sellButton;

    public UnityEngine.Events.UnityAction callbackKeepIt;
    public UnityEngine.Events.UnityAction callbackSellIt;

    GardenController _gardenController;

    void Awake()
    {
        _gardenController = FindObjectOfType<GardenController>();
    }

    public static PopupCollectGardenController Create(GardenObject currentGardenObject, string currentGardenLevel, Sprite currentProductGardenImage, string currentGardenProductQuantity, string currentGardenProductPrice, Sprite cashIcon, UnityEngine.Events.UnityAction callbackKeepIt, UnityEngine.Events.UnityAction callbackSellIt)
    {
        GameObject prefab = Instantiate(Resources.Load("Prefabs/PopupCollectGarden")) as GameObject;
        PopupCollectGardenController popup = prefab.GetComponent<PopupCollectGardenController>();

        // A nonzero food id shows the full choice; only this branch assigns the sell callback that
        // SellIt needs.
        if (currentGardenObject.idProductFood != 0)
        {
            popup.gardenLevelText.text = currentGardenLevel;
            popup.productImage.sprite = currentProductGardenImage;
            popup.amountProductText.text = "x" + currentGardenProductQuantity;
            popup.productPriceText.text = currentGardenProductPrice;
            popup.productPriceIconImage.sprite = cashIcon;
            popup.callbackKeepIt = callbackKeepIt;
            popup.callbackSellIt = callbackSellIt;

            popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIPopupPrizeShow);
            popup.OpenPanel();
        }
        else
        {
            popup.amountProductText.text = "x" + currentGardenProductQuantity;
            popup.callbackKeepIt = callbackKeepIt;
            popup.KeepIt();
        }

        return popup;
    }

    public void KeepIt()
    {
        // The callback runs before ClosePanel, so its effects are already in place when the panel
        // starts closing.
        callbackKeepIt();
        ClosePanel();
    }

    public void SellIt()
    {
        callbackSellIt();
        ClosePanel();
    }

}
