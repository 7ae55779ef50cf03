/*
 * Drives the energy potion button. While Energy is below 500, the button shows either a use badge
 * with the owned count of potion id 1 or a buy badge with its diamond price. Otherwise it is
 * hidden. Refresh runs at Start and then once every second. A press uses an owned potion or tries
 * to buy one. After a purchase succeeds, either at once or on a later confirm event, the player is
 * woken if sleeping and the potion is taken.
 */
using UnityEngine;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class EnergyButtonController : MonoBehaviour
{
    public Text diamondsAmount;
    public Text energyPotionsAmount;
    public GameObject buyEnergyPotionBadge;
    public GameObject useEnergyPotionBadge;
    

    void Start()
    {
        Refresh();
        // InvokeRepeating looks Refresh up by its string name, so the string must match the method
        // name.
        InvokeRepeating("Refresh", 1, 1);
    }

    void Refresh()
    {
        if (PlayerController.I.status.Energy < 500)
        {
            // Visibility changes only through CanvasGroup alpha, so the object stays active and
            // the repeating Refresh keeps running.
            this.GetComponent<CanvasGroup>().alpha = 1;
            BoughtPotionObject boughtEnergyPotions = PlayerController.I.boughtPotions.Find(x => x.id == 1);
            if (boughtEnergyPotions != null && boughtEnergyPotions.currentQuantity > 0)
            {
                this.buyEnergyPotionBadge.SetActive(false);
                this.useEnergyPotionBadge.SetActive(true);
                this.energyPotionsAmount.text = boughtEnergyPotions.currentQuantity.ToString();
            }
            else
            {
                this.buyEnergyPotionBadge.SetActive(true);
                this.useEnergyPotionBadge.SetActive(false);
                // Reached also when no bought entry exists, so the price comes from the catalogue.
                this.diamondsAmount.text = ProductController.I.GetPotionObjectById(1).price.Diamonds.ToString();
            }
        }
        else
        {
            this.GetComponent<CanvasGroup>().alpha = 0;
        }
    }


    public void OnButtonPressed(){
        BoughtPotionObject boughtEnergyPotions = PlayerController.I.boughtPotions.Find(x => x.id == 1);
        if(boughtEnergyPotions != null && boughtEnergyPotions.currentQuantity > 0) UseEnergyPotion();
        else PurchaseEnergy();

        
    }

    private void PurchaseEnergy()
    {
        if (CashTransactionsController.I.BuyPotion(ProductController.I.productsPotions.Find(x => x.id == 1), true, false) == PURCHASE_RESULT.SUCCESS)
        {
            SoundManager.I.PlaySound(AudioController.I.sfxUIBuyItem);
            OnConfirmPurchase();
        }
        else
        {
            SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);
            // When the purchase does not complete at once, OnConfirmPurchase waits for
            // CONFIRM_PURCHASE_ITEM, and it unregisters itself as its first step.
            EventController.I.StartListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase, true);
        }
    }

    private void OnConfirmPurchase()
    {
        EventController.I.StopListening(PURCHASE_EVENTS.CONFIRM_PURCHASE_ITEM, OnConfirmPurchase);
        if (PlayerController.I.status.isSleeping)
        {
            PlayerController.I.characterController.WakeUp(forceStatus: true);
            // Waking is forced, then the bedroom is redrawn so the night background and the light
            // icon leave sleep mode.
            FindObjectOfType<BedroomController>().SetBedroomDayNight();
        }
        PlayerController.I.characterController.TakePotion(PlayerController.I.boughtPotions.Find(x => x.id == 1));
        
        this.Refresh();
    }

    private void UseEnergyPotion()
    {
        if (PlayerController.I.status.isSleeping)
        {
            PlayerController.I.characterController.WakeUp(forceStatus: true);
            FindObjectOfType<BedroomController>().SetBedroomDayNight();
        }
        PlayerController.I.characterController.TakePotion(PlayerController.I.boughtPotions.Find(x => x.id == 1));
        
        this.Refresh();
    }
}
