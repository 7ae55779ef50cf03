/*
 * Public references to one shelf's XP, hunger and level texts and its band object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodShelfController : MonoBehaviour
{
    public Text xpValue;
    public Text hungerValue;
    public GameObject band;

    public Text level;
}
