/*
 * Base behaviour for a shop screen that pages through one product at a time and offers buy, equip
 * and unequip. Load has the subclass fill currentProducts, then selects the given product by id
 * and shows it, and NextElement and PreviousElement wrap currIdx around the list.
 * LoadCurrentElement reads levelRequired, expMultiplier and equipped by reflection, clears a
 * product's new mark and sets the buttons from ownership. BuyProduct either completes at once or
 * waits for CONFIRM_PURCHASE_ITEM, after which OnConfirmPurchaseProduct refreshes, equips and
 * unsubscribes.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProductShopSelectorController : MonoBehaviour
{
    public Text labelName;

    public Text labelLevelToUnlock;

    public GameObject buttonLock;

    public Button buttonBuy;

    public Button buttonEquip;

    public Button buttonUnequip;

    public Text labelPrice;

    public Image iconCash;

    public Image expMultiplierIndicator;

    public Text expMultiplierLabel;

    public GenericPanelController popupExpMultiplierInfo;

    public Image badgeNew;

    protected int currIdx;

    public List<ProductObject> currentProducts = new List<ProductObject>();

    public void Load(ProductObject productObject)
    {
        Debug.Log("Load");
        LoadProducts(productObject);
        // The product must be in the list by id. Otherwise FindIndex gives −1 and the indexing in
        // LoadCurrentElement throws.
        currIdx = currentProducts.FindIndex(x => x.id == productObject.id);
        Debug.Log("current Index = " + currIdx);
        // The pulse starts only if none is running yet, so repeated Load calls do not stack
        // looping tweens.
        if (!DOTween.IsTweening(expMultiplierIndicator.transform))
        {
            expMultiplierIndicator.transform.DOScale(new Vector3(1.05f, 1.05f, 1f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
        LoadCurrentElement();
    }

    protected virtual void LoadProducts(ProductObject productObject)
    {
    }

    public void NextElement()
    {
        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        currIdx++;
        // Wraps to the start: with 4 products, index 3 goes to 0.
        if (currIdx >= currentProducts.Count)
        {
            currIdx = 0;
        }
        LoadCurrentElement();
    }

    protected virtual ProductObject LoadProduct()
    {
        return null;
    }

    public virtual void LoadCurrentElement(bool onlyRefresh = false)
    {
        // With onlyRefresh, the list entry is reused; otherwise the subclass's LoadProduct
        // decides. The code below takes the type from currentProducts[currIdx] but the id from
        // this object, so both must name the same product.
        ProductObject productObject = onlyRefresh ? currentProducts[currIdx] : LoadProduct();
        labelName.text = GameObjectTranslator.i18n(productObject.nameKey);
        // The concrete type must declare a public int field named levelRequired; otherwise
        // GetField returns null and the call throws.
        int levelRequired = (int)productObject.GetType().GetField("levelRequired").GetValue(productObject);
        labelLevelToUnlock.text = levelRequired.ToString();
        // expMultiplier is optional and must be a double when present. A positive value is shown
        // as, for example, "+0.5x" for 0.5, and zero or below hides the indicator.
        if (productObject.GetType().GetField("expMultiplier") != null)
        {
            double expMultiplier = (double)productObject.GetType().GetField("expMultiplier").GetValue(productObject);
            if (expMultiplier > 0.0)
            {
                expMultiplierIndicator.gameObject.SetActive(true);
                expMultiplierLabel.text = "+" + expMultiplier.ToString("#0.0") + "x";
            }
            else
            {
                expMultiplierIndicator.gameObject.SetActive(false);
            }
        }
        else
        {
            expMultiplierIndicator.gameObject.SetActive(false);
        }
        // Viewing a new item uses up its "new" mark: the id leaves the new list, and for
        // decorations and clothes it is recorded as checked, so the badge shows only on the first
        // view. The badge's pulse of an earlier view is killed and its scale reset first, so
        // pulses do not pile up.
        DOTween.Kill(badgeNew.GetComponent<RectTransform>());
        badgeNew.GetComponent<RectTransform>().localScale = Vector3.one;
        if (currentProducts[currIdx].GetType() == typeof(DecorationObject) && GC.I().newDecorations.Contains(currentProducts[currIdx].id))
        {
            badgeNew.gameObject.SetActive(true);
            GC.I().newDecorations.Remove(currentProducts[currIdx].id);
            Singleton<PlayerController>.I.newProductsDecorationChecked.Add(currentProducts[currIdx].id);
            badgeNew.GetComponent<RectTransform>().DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.9f).SetLoops(-1, LoopType.Yoyo);
        }
        else if (currentProducts[currIdx].GetType() == typeof(ClothesObject) && GC.I().newClothes.Contains(currentProducts[currIdx].id))
        {
            badgeNew.gameObject.SetActive(true);
            GC.I().newClothes.Remove(currentProducts[currIdx].id);
            Singleton<PlayerController>.I.newProductsClothesChecked.Add(currentProducts[currIdx].id);
            badgeNew.GetComponent<RectTransform>().DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.9f).SetLoops(-1, LoopType.Yoyo);
        }
        else if (currentProducts[currIdx].GetType() == typeof(FarmObject) && GC.I().newFarms.Contains(currentProducts[currIdx].id))
        {
            badgeNew.gameObject.SetActive(true);
            GC.I().newFarms.Remove(currentProducts[currIdx].id);
            badgeNew.GetComponent<RectTransform>().DOScale(new Vector3(1.25f, 1.25f, 1.25f), 0.9f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            badgeNew.gameObject.SetActive(false);
        }
        BoughtProductObject boughtProductObject = null;
        // Ownership is looked up in the bought list for the exact runtime type. Any other type
        // leaves boughtProductObject null, so the product shows as buyable.
        if (currentProducts[currIdx].GetType() == typeof(DecorationObject))
        {
            boughtProductObject = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.id == productObject.id);
        }
        else if (currentProducts[currIdx].GetType() == typeof(ClothesObject))
        {
            boughtProductObject = Singleton<PlayerController>.I.boughtClothes.Find(x => x.id == productObject.id);
        }
        else if (currentProducts[currIdx].GetType() == typeof(FarmObject))
        {
            boughtProductObject = Singleton<PlayerController>.I.boughtFarms.Find(x => x.id == productObject.id);
        }
        // Owned products are never locked; an unowned one is locked while the player's level is
        // below levelRequired.
        if (levelRequired > Singleton<PlayerController>.I.Level && boughtProductObject == null)
        {
            buttonLock.SetActive(true);
        }
        else
        {
            buttonLock.SetActive(false);
        }
        // For an unowned product, the price and currency icon are shown and both equip buttons
        // hidden, and the method stops here.
        if (boughtProductObject == null)
        {
            buttonBuy.gameObject.SetActive(true);
            labelPrice.text = productObject.price.GetValue().ToString();
            iconCash.sprite = productObject.price.GetSpriteIcon();
            buttonUnequip.gameObject.SetActive(false);
            buttonEquip.gameObject.SetActive(false);
            return;
        }
        buttonUnequip.gameObject.SetActive(true);
        buttonEquip.gameObject.SetActive(true);
        buttonBuy.gameObject.SetActive(false);
        // Both equip buttons stay visible, and the reflected equipped field decides which one can
        // be pressed.
        if ((bool)boughtProductObject.GetType().GetField("equipped").GetValue(boughtProductObject))
        {
            buttonUnequip.interactable = true;
            buttonEquip.interactable = false;
        }
        else
        {
            buttonUnequip.interactable = false;
            buttonEquip.interactable = true;
        }
    }

    public void OpenExpMultiplierInfoPanel()
    {
        popupExpMultiplierInfo.OpenPanel();
    }

    /// <summary>
    /// Empty in this class; OnConfirmPurchaseProduct calls it after a purchase.
    /// </summary>
    public virtual void Equip()
    {
    }

    public virtual void Unequip()
    {
    }

    public void UnlockObject()
    {
    }

    public void BuyProduct()
    {
        ProductObject productObject = currentProducts[currIdx];
        PURCHASE_RESULT result = PURCHASE_RESULT.NULL;
        // Dispatches on exact type. Any other type keeps PURCHASE_RESULT.NULL and takes the
        // failure branch.
        if (productObject.GetType() == typeof(DecorationObject))
        {
            result = Singleton<CashTransactionsController>.I.BuyDecoration((DecorationObject)productObject, true, false, false);
        }
        else if (productObject.GetType() == typeof(ClothesObject))
        {
            result = Singleton<CashTransactionsController>.I.BuyClothes((ClothesObject)productObject, true, false, true);
        }
        else if (productObject.GetType() == typeof(FarmObject))
        {
            result = Singleton<CashTransactionsController>.I.BuyFarm((FarmObject)productObject, true, false);
        }
        if (result == PURCHASE_RESULT.SUCCESS)
        {
            Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
            OnConfirmPurchaseProduct();
        }
        else
        {
            // Any result other than SUCCESS subscribes to CONFIRM_PURCHASE_ITEM, so a later
            // confirmation finishes the purchase through OnConfirmPurchaseProduct.
            Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
            Singleton<EventController>.I.StartListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchaseProduct, true);
        }
    }

    /// <summary>
    /// Reloads the element, now owned, calls Equip, and unsubscribes so that one confirmation acts
    /// only once.
    /// </summary>
    protected virtual void OnConfirmPurchaseProduct()
    {
        LoadCurrentElement();
        Equip();
        Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchaseProduct);
    }

    public void PreviousElement()
    {
        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        currIdx--;
        // Wraps to the end: with 4 products, index 0 goes to 3.
        if (currIdx < 0)
        {
            currIdx = currentProducts.Count - 1;
        }
        LoadCurrentElement();
    }

    public void SelectElement(bool selected)
    {
    }

    /// <summary>
    /// Drops the purchase subscription so a disabled selector does not react to a later
    /// confirmation.
    /// </summary>
    private void OnDisable()
    {
        Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchaseProduct);
    }
}
