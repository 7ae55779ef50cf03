/*
 * Drives the food shop screen. It fills a fixed set of product slots with the food products of the
 * current shelf section, adding a band and greyscale when the player's level is below a product's
 * requirement. NextSection and PreviousSection change the section with wraparound and reload the
 * slots. A buy either succeeds at once or stores the slot in pendingFood and waits for a
 * purchase-confirmation event. Both routes end in ConfirmBuyFood, which throws a physics copy of
 * the icon into the shopping cart. During the food-shop tutorial step it plays two speech bubbles
 * and counts purchases until the fifth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.Advertisements;

public class FoodShopSceneController : GenericSceneController {
    /// <summary>
    /// Sections are numbered from 1; this is the section shown first and the one Load filters on.
    /// </summary>
    private int currentSection = 1;

    /// <summary>
    /// Slot components, filled in order by Load; it needs at least as many entries as the largest
    /// section has products.
    /// </summary>
    public List<FoodElementController> food;
    public List<FoodShelfController> shelves;
    public GameObject character;

    /// <summary>
    /// Slot whose purchase did not succeed at once, kept until the confirmation event arrives; a
    /// later unsuccessful buy replaces it.
    /// </summary>
    FoodElementController pendingFood;

    public GameObject[] elementsToHideInTutorial;
    /// <summary>
    /// Counts buys made during tutorial step STEP_006_MIMITOS_SAYS_C; only the fifth triggers the
    /// closing bubble.
    /// </summary>
    int foodBought;

    #region Menu Navigation

    public void SwitchPotions()
    {
        Singleton<SceneLoader>.I.Load("PotionsShopScene");
    }
    #endregion

    #region Monobehaviour Callbacks

    // Use this for initialization
    private void Start () {

        // The interstitial's result callback does nothing, so the shop loads the same whatever the
        // ad outcome.
        Singleton<AdsController>.I.ShowIntersitial(result =>
        {
        });

        // TUTORIAL !
        if (TUT.IsActive() && TUT.Current() == GameController.TUTORIAL_STEP.STEP_005_FOOD_SHOP)
        {
            foreach (var go in elementsToHideInTutorial)
            {
                go.SetActive(false);
            }

            character.SetActive(true);
            // The nested callbacks advance the tutorial step through A, B and C. 0.3 s after start
            // the first bubble appears; closing it sets B, and 0.3 s later the second bubble
            // shows. Closing that one sets C, the step in which ConfirmBuyFood counts purchases.
            // Load below runs straight away, before any of these delays fire.
            DOVirtual.DelayedCall(0.3f, () =>
            {
                GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_006_MIMITOS_SAYS_A;
                SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.006"), new Vector2(-230f, -170f), () =>
                {
                    GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_006_MIMITOS_SAYS_B;
                    DOVirtual.DelayedCall(0.3f, () =>
                    {
                        SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.007"), new Vector2(-230f, -170f), () =>
                        {
                            GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_006_MIMITOS_SAYS_C;
                        });
                    });
                });
            });

        }

        // END TUTORIAL
        

        Load ();
    }

    private void Load()
    {
        // x is the next free slot index; it advances only for products in the current section.
        var x = 0;
        // Clears GC's newFood list and saves on every Load, section switches included.
        GC.I().newFood.Clear();
        GC.I().Save();

        // All slots are hidden first, so slots not reached below stay hidden when a section has
        // fewer products than the one shown before.
        foreach (var f in food)
        {
            f.gameObject.SetActive(false);
        }

        // Products are ordered by shelf id, then by product id, so slot order follows shelf order.
        // Example: (shelf, id) pairs (2,5), (1,9), (1,3) fill slots as (1,3), (1,9), (2,5).
        foreach(var f in Singleton<ProductController>.I.productsFood.OrderBy(g => g.shelf.id).ThenBy(h => h.id)){
            if (f.shelf.section == currentSection)
            {
                food[x].gameObject.SetActive(true);
                food[x].imageIcon.sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/ConsumableObjects/" +
                                                                  f.imageName);

                food[x].price.text = f.price.GetValue().ToString();
                food[x].priceIcon.sprite = f.price.GetSpriteIcon();

                food[x].foodObject = f;

                // is locked
                if (f.levelRequired > Singleton<PlayerController>.I.Level)
                {
                    // Locked when the required level is above the player's level; an equal level
                    // counts as unlocked. The band is shown and _GrayscaleAmount is set to 1 on a
                    // copy of the icon's material, so other images sharing the original are not
                    // affected.
                    food[x].foodShelf.band.SetActive(true);
                    var material = Instantiate<Material>(food[x].imageIcon.material);
                    material.SetFloat("_GrayscaleAmount", 1f);
                    food[x].imageIcon.material = material;

                    // we need to disable the button because we dont have enough pawer for this food
                    if (TUT.IsActive())
                    {
                        // The locked slot's button is switched off only while a tutorial is
                        // active.
                        food[x].GetComponent<UnityEngine.UI.Button>().interactable = false;
                    }
                    
                }
                else
                {
                    food[x].foodShelf.band.SetActive(false);
                    // Unlocked slots get the band hidden, the button enabled and greyscale 0 on a
                    // fresh material copy. This undoes any locked look left on the same slot by an
                    // earlier Load.
                    food[x].GetComponent<UnityEngine.UI.Button>().interactable = true;
                    var material2 = Instantiate<Material>(food[x].imageIcon.material);
                    material2.SetFloat("_GrayscaleAmount", 0f);
                    food[x].imageIcon.material = material2;

                }

                // Shelf labels are written for every filled slot, locked or not.
                food[x].foodShelf.level.text = "LV " + f.levelRequired;
                food[x].foodShelf.hungerValue.text = f.hunger.ToString();
                food[x].foodShelf.xpValue.text = f.xp.ToString();

                x++;
            }
        }
    }
    #endregion

    #region Button Wirings

    public override void GoBack()
    {
        Singleton<SceneLoader>.I.Load("MainScene");
    }

    public void NextSection()
    {
        // Wraps to section 1 when the next number has no products. With sections 1 to 3, moving on
        // from 3 tries 4, finds none and shows 1; a gap in the numbering also wraps early.
        currentSection++;
        if (Singleton<ProductController>.I.productsFood.FindAll(x => x.shelf.section == currentSection).Count == 0)
        {
            currentSection = 1;
        }
        Load();
    }

    public void PreviousSection()
    {
        // Wraps to the highest section number when the previous one has no products. From section
        // 1 this tries 0 and lands on the maximum, for example 3.
        currentSection--;
        if (Singleton<ProductController>.I.productsFood.FindAll(x => x.shelf.section == currentSection).Count == 0)
        {
            currentSection = Singleton<ProductController>.I.productsFood.Max(x => x.shelf.section);
        }
        Load();
    }

    public void BuyFood(FoodElementController foodElement)
    {
        // Only a SUCCESS result animates at once; any other result waits for the confirmation
        // event.
        if (Singleton<CashTransactionsController>.I.BuyFood(foodElement.foodObject, true) ==
            PURCHASE_RESULT.SUCCESS)
        {
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
            ConfirmBuyFood(foodElement);
        }
        else
        {
            // Remembers the slot and subscribes; OnConfirmPurchase animates it once the
            // confirmation event fires.
            pendingFood = foodElement;
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
            Singleton<EventController>.I.StartListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase);
        }
    }

    #endregion

    private void Update()
    {

    }

    public void ConfirmBuyFood(FoodElementController foodElement)
    {
        // Trigger food animation
        var animFood = Instantiate(Resources.Load("Prefabs/PhysicFood")) as GameObject;
        // The prefab is parented to the ShoppingCartContainer object with worldPositionStays
        // false. It is then moved 70 units above the tapped icon and grown to 1.1 scale over 0.7
        // s.
        animFood.transform.SetParent(GameObject.Find("ShoppingCartContainer").transform, false);
        animFood.GetComponent<UnityEngine.UI.Image>().sprite = foodElement.imageIcon.sprite;
        animFood.transform.position = foodElement.imageIcon.transform.position + new Vector3(0f, 70f, 0f);
        animFood.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.7f);
            
        float x = 0f;
        // Horizontal force is picked by the icon's x. Below 0 pushes right with 2000 to 3499;
        // between 0 and 100 pushes left with -1000 to -401. Anything else, exactly 0 included,
        // pushes harder left with -6000 to -5401. Example: an icon at x 50 gets a force x in
        // [-1000, -401]. Vertical force is 4000 to 6499.
        if (foodElement.imageIcon.transform.position.x < 0)
        {
            x = 2000 + UnityEngine.Random.Range(0,1500);
        }
        else if (foodElement.imageIcon.transform.position.x > 0 && foodElement.imageIcon.transform.position.x < 100)
        {
            x = -1000 + UnityEngine.Random.Range(0, 600);
        }
        else
        {
            x = -6000 + UnityEngine.Random.Range(0, 600);
        }
        animFood.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, 4000 + UnityEngine.Random.Range(0, 2500)));

        // TUTORIAL GUIDE !
        if (TUT.IsActive() && TUT.Current() == GameController.TUTORIAL_STEP.STEP_006_MIMITOS_SAYS_C)
        {
            foodBought++;

            // The == check means the closing bubble appears once, on the fifth purchase. Its
            // callback sets the return-to-kitchen step and leaves for the main scene.
            if (foodBought == 5)
            {
                SpeechBubbleController.CreateSpeechBubble(GameObjectTranslator.i18n("Tutorial.0XX"), new Vector2(-230f, -170f), () =>
                {
                    Singleton<GameController>.I.currentTutorialStep = GameController.TUTORIAL_STEP.STEP_007_RETURN_TO_KITCHEN;
                    GoBack();
                });
            }



        }

        // END GUIDE !

    }

    public void OnConfirmPurchase()
    {
        // Unsubscribes before animating, so a later confirmation event does not run this handler
        // again unless BuyFood subscribes anew.
        Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase);

        // pendingFood is not cleared afterwards and keeps pointing at the last stored slot.
        if (pendingFood != null)
        {
            ConfirmBuyFood(pendingFood);
        }


    }

    private void OnDisable()
    {
        // Drops the subscription when this object is disabled, so a confirmation arriving later
        // does not call back into it.
        Singleton<EventController>.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase);
    }
}
