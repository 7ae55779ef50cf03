/*
 * Shows a modal upgrade popup for a farm that compares current and next level, capacity, spawn
 * time and cost. Create builds it from a Resources prefab, writes caller-formatted strings into
 * its Text fields, stores the purchase callback, parents it under ForcedModalCanvas and opens it.
 * ConfirmBuy later runs that callback and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PopupInfoFarmController : GenericPanelController
{
    
    // Produccion actual del granjero
    public FarmObject currentFarm;
    [HideInInspector]
    public int currentFarmLevel;
    public int currentFarmCapacity;
    public float currentFarmTimeSpawn;

    // Produccion proxima del granjero
    public FarmObject nextFarm;
    public int nextFarmLevel;
    public int nextFarmCapacity;
    public float nextFarmTimeSpawn;
    public Price nextFarmCost;

    public Text currentFarmLevelText;
    public Text nextFarmLevelText;
    public Text nextFarmCostText;

    public Text currentFarmCapacityText;
    public Text currentFarmTimeSpawnText;
    public Text nextFarmCapacityText;
    public Text nextFarmTimeSpawnText;
    public Image cashIcon;
    public Image arrow1;
    public Image arrow2;
    public Text maxText;
    public Button upgradeButton;

    ExteriorSceneController _exteriorSceneController;

    public UnityAction callback;


    void Awake()
    {
        _exteriorSceneController = FindObjectOfType<ExteriorSceneController>();
    }

    /// <summary>
    /// Every value arrives already formatted as a string, so number formatting belongs to the
    /// caller, and cashIcon only swaps the sprite.
    /// </summary>
    public static PopupInfoFarmController Create(FarmObject currentFarm, FarmObject nextFarm, string currentFarmLevel, string nextFarmLevel,
                                                string nextFarmCost, string currentFarmCapacity, string nextFarmCapacity, string currentFarmTimeSpawn,
                                                string nextFarmTimeSpawn, Sprite cashIcon, UnityAction callback)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/PopupInfoFarm"));
        PopupInfoFarmController popup = go.GetComponent<PopupInfoFarmController>();

        popup.currentFarmLevelText.text = currentFarmLevel;
        popup.nextFarmLevelText.text = nextFarmLevel;
        popup.nextFarmCostText.text = nextFarmCost;

        popup.currentFarmCapacityText.text = currentFarmCapacity;
        popup.nextFarmCapacityText.text = nextFarmCapacity;

        popup.currentFarmTimeSpawnText.text = currentFarmTimeSpawn;
        popup.nextFarmTimeSpawnText.text = nextFarmTimeSpawn;

        popup.cashIcon.sprite = cashIcon;

        popup.callback = callback;

        // Passing false keeps the prefab's local position, rotation and scale under the canvas
        // instead of its world placement; if no active object is named ForcedModalCanvas, Find
        // returns null and this line throws.
        popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        popup.OpenPanel();

        return popup;
    }
    
    public void ConfirmBuy()
    {
        // The callback runs before the panel closes, so a null or throwing callback leaves the
        // panel open.
        callback();
        ClosePanel();
    }

}
