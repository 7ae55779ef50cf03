/*
 * Shows the player's food and potions that have stock on three plates and rotates them as a
 * carousel. Start runs Load, which fills the plates in a fixed order and seeds currIdx. It then
 * runs Refresh, which rebuilds products, toggles the buy and arrow buttons and refills empty
 * plates. MoveNext and MovePrevious shift the plate contents one step with tweens and take the
 * incoming item from products by a modulo of currIdx. The onMoving flag blocks a second shift
 * until the tween that loads the new item completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ConsumablesTableController : MonoBehaviour
{
    /// <summary>
    /// Needs at least three entries, because the carousel addresses plates 0, 1 and 2 directly.
    /// Load places the first product on plate 2, the second on plate 0 and the third on plate 1.
    /// </summary>
    public List<ConsumablePlateElement> consumablePlates;

    public GameObject buttonBuyFood;

    public Button leftArrow;

    public Button rightArrow;

    public Image nextConsumable;

    public Image previousConsumable;

    /// <summary>
    /// Starts at products.Count × 1000, for example 5000 for five products. This keeps currIdx −
    /// Count non-negative for 999 × Count net MoveNext steps, so C#'s %, which keeps the sign of
    /// its left operand, still yields a valid index.
    /// </summary>
    public int currIdx;

    /// <summary>
    /// Holds food entries first, then potions, each filtered to quantity above zero. MoveNext and
    /// MovePrevious index into this order.
    /// </summary>
    public List<BoughtProductObject> products = new List<BoughtProductObject>();

    /// <summary>
    /// Set when a shift starts and cleared only in the completion callback of the plate that
    /// receives the new item.
    /// </summary>
    public bool onMoving;

    private void Start()
    {
        Load();
        Refresh();
    }

    public void Load()
    {
        int i = 0;
        foreach (BoughtFoodObject food in Singleton<PlayerController>.I.boughtFood.FindAll(x => x.currentQuantity > 0))
        {
            if (i < 3)
            {
                consumablePlates[GetTrueIndex(i)].Load(food);
                i++;
            }
            products.Add(food);
        }
        foreach (BoughtPotionObject potion in Singleton<PlayerController>.I.boughtPotions.FindAll(x => x.currentQuantity > 0))
        {
            if (i < 3)
            {
                consumablePlates[GetTrueIndex(i)].Load(potion);
                i++;
            }
            products.Add(potion);
        }
        currIdx = products.Count() * 1000;
    }

    /// <summary>
    /// Maps the nth product placed by Load to a plate slot: 0→2, 1→0, 2→1, and 1 for any other
    /// value.
    /// </summary>
    public int GetTrueIndex(int fakeIndex)
    {
        if (fakeIndex == 0)
        {
            return 2;
        }
        if (fakeIndex == 1)
        {
            return 0;
        }
        if (fakeIndex == 2)
        {
            return 1;
        }
        return 1;
    }

    public void Refresh()
    {
        // Outside the tutorial, the buy-food button is shown exactly when the player has no food
        // and no potion left. During the tutorial its state is left untouched.
        if (!TUT.IsActive())
        {
            if (Singleton<PlayerController>.I.boughtFood.FindAll(x => x.currentQuantity > 0).Count == 0 && Singleton<PlayerController>.I.boughtPotions.FindAll(x => x.currentQuantity > 0).Count == 0)
            {
                buttonBuyFood.SetActive(true);
            }
            else
            {
                buttonBuyFood.SetActive(false);
            }
        }
        // The arrows appear only with more than three items in total, for example two food and two
        // potions; with three or fewer, every item fits on a plate.
        if (Singleton<PlayerController>.I.boughtFood.FindAll(x => x.currentQuantity > 0).Count + Singleton<PlayerController>.I.boughtPotions.FindAll(x => x.currentQuantity > 0).Count > 3)
        {
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(true);
        }
        else
        {
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
        }
        // Rebuilt from scratch, which also discards the entries Load appended just before in
        // Start, so each product appears once.
        products.Clear();
        foreach (BoughtFoodObject food in Singleton<PlayerController>.I.boughtFood.FindAll(x => x.currentQuantity > 0))
        {
            products.Add(food);
        }
        foreach (BoughtPotionObject potion in Singleton<PlayerController>.I.boughtPotions.FindAll(x => x.currentQuantity > 0))
        {
            products.Add(potion);
        }
        foreach (ConsumablePlateElement consumablePlate in consumablePlates)
        {
            // A plate counts as empty when it has no object or its object ran out. Its icon, ghost
            // icon and amount panel are hidden, and the zero-length fade makes the panel change
            // immediate.
            if (consumablePlate.consumableObject == null || consumablePlate.consumableObject.currentQuantity == 0)
            {
                consumablePlate.consumableIcon.gameObject.SetActive(false);
                consumablePlate.ghostConsumable.gameObject.SetActive(false);
                consumablePlate.amountLabel.transform.parent.GetComponent<CanvasGroup>().DOFade(0f, 0f);
            }
        }
        List<BoughtProductObject> consumablesInPlates = new List<BoughtProductObject>();
        foreach (ConsumablePlateElement consumablePlate in consumablePlates)
        {
            if (consumablePlate.consumableObject != null && consumablePlate.consumableObject.currentQuantity > 0)
            {
                consumablesInPlates.Add(consumablePlate.consumableObject);
            }
        }
        foreach (ConsumablePlateElement consumablePlate in consumablePlates)
        {
            // Each empty plate takes the first food with stock that is not yet on a plate, matched
            // by id alone. The second check lets it fall back to a potion only if no food was
            // found. Each chosen product joins consumablesInPlates at once, so the next empty
            // plate skips it.
            if (consumablePlate.consumableObject == null || consumablePlate.consumableObject.currentQuantity == 0)
            {
                foreach (BoughtFoodObject food in from p in Singleton<PlayerController>.I.boughtFood
                    where !consumablesInPlates.Any(onPlate => onPlate.id == p.id) && p.currentQuantity > 0
                    select p)
                {
                    consumablePlate.Load(food);
                    consumablesInPlates.Add(food);
                    break;
                }
            }
            if (consumablePlate.consumableObject == null || consumablePlate.consumableObject.currentQuantity == 0)
            {
                foreach (BoughtPotionObject potion in from p in Singleton<PlayerController>.I.boughtPotions
                    where !consumablesInPlates.Any(onPlate => onPlate.id == p.id) && p.currentQuantity > 0
                    select p)
                {
                    consumablePlate.Load(potion);
                    consumablesInPlates.Add(potion);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plate 1's icon slides to x −300 and fades, then takes plate 0's object; plate 0 takes plate
    /// 2's object, and plate 2 takes the new item. previousConsumable slides from x 300 to 0 while
    /// fading in, then is made fully transparent.
    /// </summary>
    public void MoveNext()
    {
        if (onMoving)
        {
            return;
        }
        onMoving = true;
        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIPageSwitch);
        currIdx--;
        // Example: with 5 products, currIdx goes from 5000 to 4999, and (4999 − 5) % 5 = 4, so
        // products[4] enters.
        int index = (currIdx - products.Count) % products.Count;
        // The bought object is fetched again from ProductController by type and id, and it must be
        // a BoughtConsumableObject or the cast throws.
        BoughtConsumableObject nextConsumableObject = (BoughtConsumableObject)Singleton<ProductController>.I.GetBoughtProductObjectById(products[index].GetType(), products[index].id);
        previousConsumable.sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/ConsumableObjects/" + nextConsumableObject.GetProductObject().imageName);
        previousConsumable.GetComponent<RectTransform>().anchoredPosition = new Vector2(300f, 0f);
        DOTween.Sequence().Append(previousConsumable.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.25f)).Join(previousConsumable.DOFade(1f, 0.25f))
            .OnComplete(delegate
            {
                previousConsumable.color = new Color(1f, 1f, 1f, 0f);
            });
        DOTween.Sequence().Append(consumablePlates[1].consumableIcon.GetComponent<RectTransform>().DOAnchorPosX(-300f, 0.25f)).Join(consumablePlates[1].consumableIcon.DOFade(0f, 0.25f))
            .OnComplete(delegate
            {
                consumablePlates[1].consumableIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                consumablePlates[1].Load(consumablePlates[0].consumableObject);
            });
        consumablePlates[0].consumableIcon.GetComponent<RectTransform>().DOAnchorPosX(-183f, 0.25f).OnComplete(delegate
        {
            consumablePlates[0].consumableIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            consumablePlates[0].Load(consumablePlates[2].consumableObject);
        });
        consumablePlates[2].consumableIcon.GetComponent<RectTransform>().DOAnchorPosX(-183f, 0.25f).OnComplete(delegate
        {
            consumablePlates[2].Load(nextConsumableObject);
            consumablePlates[2].consumableIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            onMoving = false;
        });
    }

    /// <summary>
    /// Mirrors MoveNext with icons moving toward positive x: plate 2 takes plate 0's object, plate
    /// 0 takes plate 1's, plate 1 receives the new item, and nextConsumable slides in from x −300.
    /// </summary>
    public void MovePrevious()
    {
        if (onMoving)
        {
            return;
        }
        onMoving = true;
        Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIPageSwitch);
        currIdx++;
        // Example: with 5 products, currIdx goes from 5000 to 5001, and (5001 + 2 − 5) % 5 = 3, so
        // products[3] enters.
        int index = (currIdx + 2 - products.Count) % products.Count;
        BoughtConsumableObject nextConsumableObject = (BoughtConsumableObject)Singleton<ProductController>.I.GetBoughtProductObjectById(products[index].GetType(), products[index].id);
        nextConsumable.sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/ConsumableObjects/" + nextConsumableObject.GetProductObject().imageName);
        nextConsumable.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300f, 0f);
        DOTween.Sequence().Append(nextConsumable.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.25f)).Join(nextConsumable.DOFade(1f, 0.25f))
            .OnComplete(delegate
            {
                nextConsumable.color = new Color(1f, 1f, 1f, 0f);
            });
        DOTween.Sequence().Append(consumablePlates[2].consumableIcon.GetComponent<RectTransform>().DOAnchorPosX(300f, 0.25f)).Join(consumablePlates[2].consumableIcon.DOFade(0f, 0.25f))
            .OnComplete(delegate
            {
                consumablePlates[2].consumableIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
                consumablePlates[2].Load(consumablePlates[0].consumableObject);
            });
        consumablePlates[0].consumableIcon.GetComponent<RectTransform>().DOAnchorPosX(183f, 0.25f).OnComplete(delegate
        {
            consumablePlates[0].consumableIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            consumablePlates[0].Load(consumablePlates[1].consumableObject);
        });
        consumablePlates[1].consumableIcon.GetComponent<RectTransform>().DOAnchorPosX(183f, 0.25f).OnComplete(delegate
        {
            consumablePlates[1].Load(nextConsumableObject);
            consumablePlates[1].consumableIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            onMoving = false;
        });
    }
}
