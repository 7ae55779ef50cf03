/*
 * Runs the game's purchases and currency changes for the player. Each Buy method asks ICanBuyThis,
 * through HandlePurchase, whether the player meets the level and price. On failure HandleError
 * opens the matching popup or shop scene. On success the method adds a bought record to
 * PlayerController and, unless the item is free, debits the price through MakeBuyTransaction.
 * Real-money purchases go through EasyMobile: BuyDiamonds and BuyIAP store the pending request in
 * lastIAPPurchase before starting the store purchase, and the handlers registered in OnEnable
 * later read it to grant the goods and run the caller's callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class CashTransactionsController : Singleton<CashTransactionsController> {

    /// <summary>
    /// Pending store request shared between BuyDiamonds or BuyIAP, which set it before calling
    /// Purchase, and the completion and failure handlers, which read its callbacks and purchased
    /// object. Each new request replaces it.
    /// </summary>
    private IAPPurchase lastIAPPurchase;

    /// <summary>
    /// Turns a failed PURCHASE_RESULT into UI: a locked popup naming the required level, the
    /// insufficient-coins popup, or the coins or diamonds shop. Results not listed here, such as
    /// YES or FAKE_PURCHASE, do nothing.
    /// </summary>
    private void HandleError(ProductObject product, PURCHASE_RESULT motive, int level = 0) {
        if (motive == PURCHASE_RESULT.LEVEL_REQUERIMENT) {
            PopupProductLockedController.Load(product, level);
        }
        else if (motive == PURCHASE_RESULT.NO_COINS) {
            // Divides the coin shortfall by 100 with integer division and clamps the result to
            // 1..9999 before comparing it with the diamond balance. Example: price 750 and balance
            // 200 give 550 / 100 = 5, so the popup opens if the player holds at least 5 diamonds.
            // A 50-coin shortfall gives 0, which is raised to 1.
            if (Singleton<PlayerController>.I.Diamonds >= Mathf.Clamp((product.price.Coins - Singleton<PlayerController>.I.Coins) / 100, 1, 9999)) {
                PopupInsuficientsCoinsController.Load(product);
            }
            else {
                Singleton<SceneLoader>.I.Load("CashShopScene", "ShowCoins");
            }

        }else if (motive == PURCHASE_RESULT.NO_DIAMONDS) {
            Singleton<SceneLoader>.I.Load("CashShopScene", "ShowDiamonds");
        }
    }

    /// <summary>
    /// Shared check for the item Buy methods. It returns ICanBuyThis's verdict and shows the
    /// matching error UI unless the item is free or the caller opted out. The verdict is returned
    /// even for free items, where the Buy methods other than BuyCoins proceed regardless.
    /// </summary>
    private PURCHASE_RESULT HandlePurchase(ProductObject product, int levelRequired, bool autoHandleError, bool forFree) {
        PURCHASE_RESULT result = ICanBuyThis(product.price, levelRequired);
        if (!forFree && autoHandleError) {
            HandleError(product, result, levelRequired);
        }
        return result;
    }

    public PURCHASE_RESULT BuyFood(FoodObject food, bool autoHandleError = true, bool forFree = false) {
        PURCHASE_RESULT result = HandlePurchase(food, food.levelRequired, autoHandleError, forFree);
        // A free grant proceeds even if the level or price check failed; forFree also skips the
        // debit below.
        if (result == PURCHASE_RESULT.YES || forFree) {

            // If player has bought the same decreation before, increase the quantity
            BoughtFoodObject foodBought = (BoughtFoodObject)Singleton<ProductController>.I.GetBoughtProductObjectById(typeof(BoughtFoodObject), food.id);
            // Food stacks: a repeat purchase raises both the current and lifetime counts on the
            // existing record instead of adding a new one.
            if (foodBought != null) {
                foodBought.currentQuantity = foodBought.currentQuantity + 1;
                foodBought.cumulativeQuantity = foodBought.cumulativeQuantity + 1;
            }
            else {
                foodBought = new BoughtFoodObject();
                foodBought.id = food.id;
                foodBought.currentQuantity = 1;
                foodBought.cumulativeQuantity = 1;
                Singleton<PlayerController>.I.boughtFood.Add(foodBought);
            }
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.FOOD, food.price);
            }
        }
        // Unlike the other Buy methods, this saves whatever the result, even when nothing was
        // bought; the paid path has already saved inside MakeBuyTransaction.
        GC.I().Save();

        return result;
    }

    public PURCHASE_RESULT BuyPotion(PotionObject potion, bool autoHandleError = true, bool forFree = false) {

        // Potions carry no level requirement, so 0 is passed.
        PURCHASE_RESULT result = HandlePurchase(potion, 0, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {

            // If player has bought the same decreation before, increase the quantity
            BoughtPotionObject potionBought = (BoughtPotionObject)Singleton<ProductController>.I.GetBoughtProductObjectById(typeof(BoughtPotionObject), potion.id);
            // Potions stack on one record per id, like food.
            if (potionBought != null) {
                potionBought.currentQuantity = potionBought.currentQuantity + 1;
                potionBought.cumulativeQuantity = potionBought.cumulativeQuantity + 1;
            }
            else {
                potionBought = new BoughtPotionObject();
                potionBought.id = potion.id;
                potionBought.currentQuantity = 1;
                potionBought.cumulativeQuantity = 1;
                Singleton<PlayerController>.I.boughtPotions.Add(potionBought);
            }
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.POTION, potion.price);
            }
        }
        return result;
    }

    /// <summary>
    /// Resolves the id to its catalogue DecorationObject through ProductController, then runs the
    /// object overload.
    /// </summary>
    public PURCHASE_RESULT BuyDecoration(int id, bool autoHandleError = true, bool forFree = false, bool noEquip = false) {
        DecorationObject decorationObject = (DecorationObject) Singleton<ProductController>.I.GetProductObjectById(typeof(DecorationObject), id);
        return BuyDecoration(decorationObject, autoHandleError, forFree, noEquip);
    }

    public PURCHASE_RESULT BuyDecoration(DecorationObject decoration, bool autoHandleError = true, bool forFree = false, bool noEquip = false) {
        
        PURCHASE_RESULT result = HandlePurchase(decoration, decoration.levelRequired, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {

            // Unlike food, each decoration purchase adds its own dated record, so buying the same
            // id twice creates two entries.
            BoughtDecorationObject boughtDecoration = new BoughtDecorationObject();
            boughtDecoration.id = decoration.id;
            boughtDecoration.boughtDate = DateTime.Now;
            // noEquip lets callers store the decoration without equipping it.
            if (!noEquip) {
                boughtDecoration.Equip();
            }
                

            Singleton<PlayerController>.I.boughtDecoration.Add(boughtDecoration);
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.DECORATION, decoration.price);
            }
            
        }
        return result;
    }

    public PURCHASE_RESULT BuyFarm(FarmObject farm, bool autoHandleError = true, bool forFree = false) {
        
        PURCHASE_RESULT result = HandlePurchase(farm, 0, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {
            // Farms carry no level requirement and are equipped as soon as they are bought.
            BoughtFarmObject boughtFarm = new BoughtFarmObject();
            boughtFarm.id = farm.id;
            boughtFarm.boughtDate = DateTime.Now;
            boughtFarm.Equip();

            Singleton<PlayerController>.I.boughtFarms.Add(boughtFarm);
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.FARM, farm.price);
            }
        }
        return result;
    }

    public PURCHASE_RESULT BuyGarden(GardenObject garden, bool autoHandleError = true, bool forFree = false) {
        
        PURCHASE_RESULT result = HandlePurchase(garden, 0, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {

            // The garden starts in the EMPTY state, with an initial plant date 300 days after
            // purchase.
            DateTime initialPlantTime = DateTime.Now.AddDays(300);

            BoughtGardenObject boughtGarden = new BoughtGardenObject();
            boughtGarden.id = garden.id;
            boughtGarden.boughtDate = DateTime.Now;
            boughtGarden.initialPlantDate = initialPlantTime;
            boughtGarden.state = (int)GardenController.GARDEN_STATE.EMPTY;
            boughtGarden.Equip();

            Singleton<PlayerController>.I.boughtGardens.Add(boughtGarden);
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.GARDEN, garden.price);
            }
        }
        return result;
    }

    /// <summary>
    /// Runs the same checks as the Buy methods but never calls MakeBuyTransaction. Passing the
    /// check grants the fountain as an earned record without debiting its price.
    /// </summary>
    public PURCHASE_RESULT EquipFountain(FountainObject fountain, bool autoHandleError = true, bool forFree = false) {

        PURCHASE_RESULT result = HandlePurchase(fountain, 0, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {
            EarnedFountainObject boughtFountain = new EarnedFountainObject();
            boughtFountain.id = fountain.id;
            boughtFountain.boughtDate = DateTime.Now;
            boughtFountain.Equip();

            Singleton<PlayerController>.I.earnedFountains.Add(boughtFountain);
           
        }
        return result;
    }

    /// <summary>
    /// Unlike the noEquip flag on decorations, equip defaults to true, so callers opt out of
    /// equipping.
    /// </summary>
    public PURCHASE_RESULT BuyClothes(ClothesObject clothes, bool autoHandleError = true, bool forFree = false, bool equip = true) {
        
        PURCHASE_RESULT result = HandlePurchase(clothes, clothes.levelRequired, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {
            
            BoughtClothesObject boughtClothes = new BoughtClothesObject();
            boughtClothes.id = clothes.id;
            boughtClothes.boughtDate = DateTime.Now;
            if (equip) {
                boughtClothes.Equip();
            }

            Singleton<PlayerController>.I.boughtClothes.Add(boughtClothes);
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.CLOTHES, clothes.price);
            }
        }
        return result;
    }

    public PURCHASE_RESULT BuyStickersPack(StickersPackObject stickersPack, bool autoHandleError = true, bool forFree = false) {
        PURCHASE_RESULT result = HandlePurchase(stickersPack, 0, autoHandleError, forFree);
        if (result == PURCHASE_RESULT.YES || forFree) {

            // If player has bought the same decreation before, increase the quantity
            BoughtStickersPackObject stickersPackBought = (BoughtStickersPackObject)Singleton<ProductController>.I.GetBoughtProductObjectById(typeof(BoughtStickersPackObject), stickersPack.id);
            // Sticker packs stack on one record per id, like food.
            if (stickersPackBought != null) {
                stickersPackBought.currentQuantity = stickersPackBought.currentQuantity + 1;
                stickersPackBought.cumulativeQuantity = stickersPackBought.cumulativeQuantity + 1;
            }
            else {
                stickersPackBought = new BoughtStickersPackObject();
                stickersPackBought.id = stickersPack.id;
                stickersPackBought.currentQuantity = 1;
                stickersPackBought.cumulativeQuantity = 1;
                Singleton<PlayerController>.I.boughtStickersPacks.Add(stickersPackBought);
            }
            if (!forFree) {
                MakeBuyTransaction(TRANSACTION_TYPE.STICKERS_PACK, stickersPack.price);
            }
        }
        return result;
    }

    /// <summary>
    /// Exchanges diamonds for coins. It first requires IAP initialisation and connectivity through
    /// CheckIfCanPurchase, which shows its own modal; otherwise it returns NO_INTERNET_CONNECTION.
    /// </summary>
    public PURCHASE_RESULT BuyCoins(CoinsObject coins, bool autoHandleError = true, bool forFree = false) {

        if (CheckIfCanPurchase()) {

            PURCHASE_RESULT result = HandlePurchase(coins, 0, autoHandleError, forFree);
            // Only an affordable purchase is granted here; forFree just suppresses the error UI
            // and the diamond debit.
            if (result == PURCHASE_RESULT.YES) {

                BoughtCoinsObject coinsBought = new BoughtCoinsObject();
                coinsBought.id = coins.id;
                coinsBought.boughtDate = DateTime.Now;
                Singleton<PlayerController>.I.boughtCoins.Add(coinsBought);
                // Credits the pack's rewardCoins first, then debits its price, each as a separate
                // logged and saved transaction.
                MakePossitiveTransaction(TRANSACTION_TYPE.COINS_BY_DIAMONDS, coins.rewardCoins);
                if (!forFree) {
                    MakeBuyTransaction(TRANSACTION_TYPE.COINS_BY_DIAMONDS, coins.price);
                }


                // Summon save cloud
                LockWhileLoadController.Show(0, 1);
                // Both callbacks hide the lock overlay shown just before; only success marks the
                // elements as exported.
                Singleton<ServerController>.I.SaveGameOnCloud(delegate (string response) {
                    // Mark all saved in server
                    Singleton<GameController>.I.MarkAllElementsAsExported();
                    LockWhileLoadController.Hide();
                }, delegate (string error) {
                    LockWhileLoadController.Hide();
                });
            }
            return result;
        }
        else {
            return PURCHASE_RESULT.NO_INTERNET_CONNECTION;
        }
    }

    /// <summary>
    /// Blocks purchases when EasyMobile IAP is not initialised or the device has no network,
    /// showing a one-button modal before returning false.
    /// </summary>
    public bool CheckIfCanPurchase() {
        if (!EasyMobile.InAppPurchasing.IsInitialized() || Application.internetReachability == NetworkReachability.NotReachable) {
            ModalPanel mp1 = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
            ModalPanelDetails mpd1 = new ModalPanelDetails {
                title = GameObjectTranslator.i18n("Popup.SaveOnCloudFirst.Title"),
                question = GameObjectTranslator.i18n("Popup.SaveOnCloudFirst.Text")
            };
            mpd1.button1Details = new EventButtonDetails { buttonTitle = GameObjectTranslator.i18n("Word.Ok"), buttonColor = BUTTON_COLOR.GOLD };
            mp1.NewChoice(mpd1);
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Starts a store purchase for the diamond pack whose providerName matches a known product; an
    /// unmatched name starts none. The grant happens later in PurchaseCompletedHandler, which is
    /// why the callbacks are kept in lastIAPPurchase. The lock overlay is hidden by
    /// PurchaseFailedHandler or by the cloud-save callbacks after completion. Returns true in every
    /// case.
    /// </summary>
    public bool BuyDiamonds(DiamondsObject diamonds, UnityAction onPurchaseOk, UnityAction onPurchaseFailed) {
        if (CheckIfCanPurchase()) {
            LockWhileLoadController.Show(0, 1);
            // Set before Purchase so that the completion event for this request finds its
            // callbacks and DiamondsObject.
            lastIAPPurchase = new IAPPurchase();
            lastIAPPurchase.onOk = onPurchaseOk;
            lastIAPPurchase.onFailed = onPurchaseFailed;
            lastIAPPurchase.diamondsObject = diamonds;
            switch (diamonds.providerName) {
                case "bag_diamonds_m2":
                    EasyMobile.InAppPurchasing.Purchase("bag_diamonds_m2");
                    break;
                case "chest_diamonds_m2":
                    Debug.Log(diamonds.providerName + " = " + "chest_diamonds_m2");
                    EasyMobile.InAppPurchasing.Purchase("chest_diamonds_m2");
                    break;
                case "pile_diamonds_m2":
                    EasyMobile.InAppPurchasing.Purchase("pile_diamonds_m2");
                    break;
                case "pouch_diamonds_m2":
                    EasyMobile.InAppPurchasing.Purchase("pouch_diamonds_m2");
                    break;
                case "stack_diamonds_m2":
                    EasyMobile.InAppPurchasing.Purchase("stack_diamonds_m2");
                    break;
                case "box_diamonds_m2":
                    EasyMobile.InAppPurchasing.Purchase("box_diamonds_m2");
                    break;
                default:
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// Subscribes the store handlers while enabled; OnDisable removes the same delegates, so
    /// enabling again does not register them twice.
    /// </summary>
    void OnEnable() {
        EasyMobile.InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        EasyMobile.InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
    }

    void OnDisable() {
        // Remove listeners
        EasyMobile.InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        EasyMobile.InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }

    /// <summary>
    /// Grants a completed store purchase only when BuyDiamonds or BuyIAP has stored a request. The
    /// product name chooses the grant, and diamond packs credit the amount from the stored
    /// DiamondsObject rather than from the product. Any stored IAPObject is also recorded; that
    /// record is the only grant for starter_pack_m2, which has no case here.
    /// </summary>
    void PurchaseCompletedHandler(EasyMobile.IAPProduct product) {
        if (lastIAPPurchase != null) {
            switch (product.Name) {
                case "unlock_all_games_m2":
                    Singleton<PlayerController>.I.noAds = true;
                    Singleton<PlayerController>.I.allMinigamesUnlocked = true;
                    break;
                case "subscription_m2":
                    Singleton<PlayerController>.I.subscribed = true;
                    break;
                case "pile_diamonds_m2":
                case "stack_diamonds_m2":
                case "box_diamonds_m2":
                case "chest_diamonds_m2":
                case "pouch_diamonds_m2":
                case "bag_diamonds_m2":
                    BoughtDiamondsObject boughtDiamonds = new BoughtDiamondsObject();
                    boughtDiamonds.id = lastIAPPurchase.diamondsObject.id;
                    boughtDiamonds.boughtDate = DateTime.Now;
                    Singleton<PlayerController>.I.boughtDiamonds.Add(boughtDiamonds);
                    MakePossitiveTransaction(TRANSACTION_TYPE.IAP_DIAMONDS, lastIAPPurchase.diamondsObject.totalDiamonds);
                    break;
                default:
                    break;
            }
            if (lastIAPPurchase.iapObject != null) {
                BoughtIAPObject boughtIAP = new BoughtIAPObject();
                boughtIAP.id = lastIAPPurchase.iapObject.id;
                boughtIAP.boughtDate = DateTime.Now;
                Singleton<PlayerController>.I.boughtIAP.Add(boughtIAP);
            }
            // Saves locally before the cloud upload. onOk runs right after the upload starts,
            // without waiting for its callbacks.
            GC.I().Save();

            // Sumon save cloud
            LockWhileLoadController.Show(0, 1);
            Singleton<ServerController>.I.SaveGameOnCloud(delegate (string response) {
                // Mark all saved in server
                Singleton<GameController>.I.MarkAllElementsAsExported();
                LockWhileLoadController.Hide();
            }, delegate (string error) {
                LockWhileLoadController.Hide();
            });

            lastIAPPurchase.onOk();
        }
    }
    /// <summary>
    /// Hides the overlay and shows the translated failure reason in a modal without a close button,
    /// so its OK button is the only way out. That button runs the pending request's onFailed.
    /// </summary>
    void PurchaseFailedHandler(EasyMobile.IAPProduct product, PurchaseFailureReason p) {
        LockWhileLoadController.Hide();
        Debug.LogError("Error Purchasing: " + product.Name);
        ModalPanel mp1 = ModalPanel.CreateI(ModalPanel.ModalPanelCreateOptions.Default);
        ModalPanelDetails mpd1 = new ModalPanelDetails {
            title = GameObjectTranslator.i18n("Popup.PurchasingIAPError.Title"),
            question = TranslateFlaiureReason(p),
            hideCloseButton = true
        };
        mpd1.button1Details = new EventButtonDetails { buttonTitle = "OK", action = delegate () {
            if (lastIAPPurchase != null) {
                lastIAPPurchase.onFailed();
            }
        } };
        mp1.NewChoice(mpd1);
    }

    /// <summary>
    /// Maps each store failure reason to a translation key; reasons not listed fall back to the
    /// unknown key.
    /// </summary>
    private string TranslateFlaiureReason(PurchaseFailureReason p) {
        switch (p) {
            case PurchaseFailureReason.UserCancelled:       return GameObjectTranslator.i18n("IAP.Flaiure.Cancelled");
            case PurchaseFailureReason.Unknown:             return GameObjectTranslator.i18n("IAP.Flaiure.Unknow");
            case PurchaseFailureReason.PurchasingUnavailable:   return GameObjectTranslator.i18n("IAP.Flaiure.PurchasingUnavailable");
            case PurchaseFailureReason.ProductUnavailable:      return GameObjectTranslator.i18n("IAP.Flaiure.ProductUnavaliable");
            case PurchaseFailureReason.PaymentDeclined:         return GameObjectTranslator.i18n("IAP.Flaiure.PaymentDeclined");
            case PurchaseFailureReason.ExistingPurchasePending: return GameObjectTranslator.i18n("IAP.Flaiure.PurchasePending");
            case PurchaseFailureReason.DuplicateTransaction:    return GameObjectTranslator.i18n("IAP.Flaiure.DuplicateTransaction");
            default:    return GameObjectTranslator.i18n("IAP.Flaiure.Unknow");
        }
    }

    /// <summary>
    /// Same flow as BuyDiamonds for non-diamond products, keyed by IAPObject id: 2, 3 and 4 start
    /// the matching store products, and other ids start nothing. On completion the handler records
    /// the IAPObject and applies any per-product unlock.
    /// </summary>
    public void BuyIAP(IAPObject iap, UnityAction onPurchaseOk, UnityAction onPurchaseFailed) {
        if (CheckIfCanPurchase()) {
            LockWhileLoadController.Show(0, 1);
            lastIAPPurchase = new IAPPurchase();
            lastIAPPurchase.onOk = onPurchaseOk;
            lastIAPPurchase.onFailed = onPurchaseFailed;
            lastIAPPurchase.iapObject = iap;
            switch (iap.id) {
                case 2:
                    EasyMobile.InAppPurchasing.Purchase("unlock_all_games_m2");
                    break;
                case 4:
                    EasyMobile.InAppPurchasing.Purchase("subscription_m2");
                    break;
                case 3:
                    EasyMobile.InAppPurchasing.Purchase("starter_pack_m2");
                    break;
                default:
                    break;
            }
        }
    }




    /// <summary>
    /// Credits a single currency: coins when positive, otherwise diamonds, so a price with both
    /// amounts adds only coins. The transaction log still records both amounts, and the game is
    /// saved after each call.
    /// </summary>
    public void MakePossitiveTransaction(TRANSACTION_TYPE transactionType, Price price) {
        CashTransaction ct = new CashTransaction(transactionType, price.Coins, price.Diamonds);
        if (price.Coins > 0) {
            Singleton<PlayerController>.I.Coins += price.Coins;
        }
        else if (price.Diamonds > 0) {
            Singleton<PlayerController>.I.Diamonds += price.Diamonds;
        }
        Singleton<PlayerController>.I.cashTransactions.Add(ct);
        GC.I().Save();
    }

    /// <summary>
    /// Mirror of MakePossitiveTransaction that subtracts instead. Within this class it is reached
    /// only after HandlePurchase has checked the price, and never for free items.
    /// </summary>
    public void MakeBuyTransaction(TRANSACTION_TYPE transactionType, Price price) {
        CashTransaction ct = new CashTransaction(transactionType, price.Coins, price.Diamonds);
        if (price.Coins > 0) {
            Singleton<PlayerController>.I.Coins -= price.Coins;
        }
        else if (price.Diamonds > 0) {
            Singleton<PlayerController>.I.Diamonds -= price.Diamonds;
        }
        Singleton<PlayerController>.I.cashTransactions.Add(ct);
        GC.I().Save();
    }

    /// <summary>
    /// Checks in a fixed order: level first, then a -1 amount, which Price's getters return when a
    /// value and its check copy disagree, then coins, then diamonds. Coins take priority when both
    /// are set. Example: with the level met, Coins 0, Diamonds 30 and a balance of 20 diamonds, the
    /// result is NO_DIAMONDS. A zero price yields YES; any other negative amount falls through to
    /// BAD_PRICE.
    /// </summary>
    public PURCHASE_RESULT ICanBuyThis(Price price, int levelRequeriment = 0) {
        if (levelRequeriment > Singleton<PlayerController>.I.Level) {
            return PURCHASE_RESULT.LEVEL_REQUERIMENT;
        }
        else if (price.Coins == -1 || price.Diamonds == -1) {
            return PURCHASE_RESULT.FAKE_PURCHASE;
        }
        else if (price.Coins > 0) {
            if (Singleton<PlayerController>.I.Coins >= price.Coins) {
                return PURCHASE_RESULT.YES;
            }
            else {
                return PURCHASE_RESULT.NO_COINS;
            }
        }
        else if (price.Diamonds > 0) {
            if (Singleton<PlayerController>.I.Diamonds >= price.Diamonds) {
                return PURCHASE_RESULT.YES;
            }
            else {
                return PURCHASE_RESULT.NO_DIAMONDS;
            }
        }
        else if (price.Diamonds == 0 && price.Coins == 0) {
            return PURCHASE_RESULT.YES;
        }
        return PURCHASE_RESULT.BAD_PRICE;
    }
}
