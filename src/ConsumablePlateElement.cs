/*
 * Shows one bought consumable in a plate slot. Load stores the object and picks its icon from the
 * food or potion catalog by id. It then makes the icon opaque and visible, fades in the label's
 * parent group and activates the slot. Update then copies the current quantity into the label
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ConsumablePlateElement : MonoBehaviour
{
    public int currentIndex;

    public BoughtConsumableObject consumableObject;

    public Image consumableIcon;
    public Image ghostConsumable;

    public Text amountLabel;

    public void Load(BoughtConsumableObject consumableObject)
    {
        this.consumableObject = consumableObject;

        // Only an exact BoughtFoodObject type reads the food catalog. Any other type, a subclass
        // of BoughtFoodObject included, is looked up as a potion.
        if (consumableObject.GetType() == typeof(BoughtFoodObject))
        {
            consumableIcon.sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/ConsumableObjects/" + ProductController.I.GetProductObjectById(typeof(FoodObject), consumableObject.id).imageName);
        }
        else
        {
            consumableIcon.sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/ConsumableObjects/" + ProductController.I.GetProductObjectById(typeof(PotionObject), consumableObject.id).imageName);
        }

        consumableIcon.color = new Color(1, 1, 1, 1);

        consumableIcon.gameObject.SetActive(true);
        amountLabel.transform.parent.GetComponent<CanvasGroup>().DOFade(1.0f, 0.1f);
        gameObject.SetActive(true);
    }

    void Update()
    {
        if(consumableObject != null)
        {
            // Read every frame, so quantity changes appear without calling Load again.
            amountLabel.text = consumableObject.currentQuantity.ToString();   
        }
    }
}
