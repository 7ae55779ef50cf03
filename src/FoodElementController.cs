/*
 * Public references that link one food slot's icon, price display, product data and shelf.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodElementController : MonoBehaviour {
    public Image imageIcon;

    public FoodObject foodObject;

    public Text price;
    public Image priceIcon;

    public FoodShelfController foodShelf;
}
