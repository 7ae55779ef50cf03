/*
 * Drives one decoration slot in a room and its selector button in edit mode. Load shows the
 * decoration's sprite, choosing a Rear/Front or Night variant by type. SelectForEdit first resets
 * every other slot in the current room and reloads the room. If the player owns no non-default
 * decoration of this type for the room, it opens a repair popup. Otherwise the first tap opens the
 * decoration shop and a repeated tap moves the shop to the next product. lastState records whether
 * this slot is already selected, and HideToggleSelector and the other slots'
 * UnselectAllButtonsExceptThis clear it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using EazyTools.SoundManager;

public class DecorationObjectController : MonoBehaviour
{
    DecorationObject decorationObject;
    public Button selector;

    private bool lastState = false;

    /// <summary>
    /// Cached from the Icon child on the first Load, so ShowToggleSelector can put it back after
    /// the repair icon has replaced it.
    /// </summary>
    private Sprite originalIcon;

    /* 
     * Loads the content of the decoration object in the canvas
    */
    public void Load(DecorationObject decorationObject)
    {
        this.decorationObject = decorationObject;

        string imageName = decorationObject.imageName;

        if (originalIcon == null)
        {
            originalIcon = gameObject.FindObject("Icon").GetComponent<Image>().sprite;
        }

        // Quilts and beds are drawn in two layers. The Rear sprite goes to a separate object in
        // the current room and this object gets the Front sprite. For imageName X, the QuiltRear
        // object loads XRear and this object loads XFront.
        if (this.decorationObject.type == "Quilt")
        {
            MainSceneController mainSceneController = FindObjectOfType<MainSceneController>();
            GameObject quiltRear = mainSceneController.GetCurrentRoom().gameObject.FindObject("QuiltRear");
            quiltRear.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/DecorationObjects/" + decorationObject.locationRoom + "/" + imageName + "Rear");

            imageName += "Front";
        }

        if (this.decorationObject.type == "Bed"){
            Debug.Log("Sprites/Shop/ProductObjects/DecorationObjects/" + decorationObject.locationRoom + "/" + imageName + "Rear");
            MainSceneController mainSceneController = FindObjectOfType<MainSceneController>();
            GameObject bedRear = mainSceneController.GetCurrentRoom().gameObject.FindObject("BedRear");
            bedRear.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/DecorationObjects/" + decorationObject.locationRoom + "/" + imageName + "Rear");

            imageName += "Front";
        }

        // A bedroom window uses its Night sprite while the player sleeps, and windows in other
        // rooms never switch.
        if (this.decorationObject.type == "Window")
        {
            if (decorationObject.locationRoom == ROOM.BEDROOM.ToString() && PlayerController.I.status.isSleeping)
            {
                imageName += "Night";
            }
        }

        gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Shop/ProductObjects/DecorationObjects/" + decorationObject.locationRoom + "/" + imageName);
    }

    /* 
     *  Shows the shop toggle when the decoration is selected in edit mode (appears down the corner)
     */
    public void ShowToggleSelector()
    {
        if (IsRepairingMode())
        {
            gameObject.FindObject("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/Icons/IconRepair");
        }
        else if (originalIcon != null) {
            gameObject.FindObject("Icon").GetComponent<Image>().sprite = originalIcon;
        }

        selector.gameObject.SetActive(true);
    }

    // repairingMode when the user doesn't own a repaired version of the element
    public bool IsRepairingMode()
    {
        // True when no bought decoration for the current room with this slot's type is
        // non-default, that is, only default ones are owned or none at all.
        return PlayerController.I.boughtDecoration.Find(x =>
        x.GetProductObject().locationRoom == PlayerController.I.status.currentRoom.ToString() &&
        x.GetProductObject().type == this.decorationObject.type && !x.GetProductObject().byDefault) == null;
    }

    public DecorationObject GetRepairedObject()
    {
        // Returns the first catalog decoration for the current room and type that is non-default
        // and whose image name contains "repaired", case-insensitively, or null if there is none.
        return ProductController.I.productsDecoration.Find(x =>
        x.locationRoom == PlayerController.I.status.currentRoom.ToString() &&
        x.type == this.decorationObject.type && !x.byDefault && x.imageName.ToLower().Contains("repaired"));
    }

    /* 
     *  Hides the shop toggle when the decoration is **un**selected in edit mode
     */
    public void HideToggleSelector()
    {
        // Clearing lastState makes the next SelectForEdit tap open the shop again instead of
        // advancing it.
        gameObject.GetComponent<DecorationObjectController>().lastState = false;
        gameObject.FindObject("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonDecorationSelectorInactive");
        // Kills any tween on the Icon before easing it back to scale 1 over 0.2 s.
        DOTween.Kill(gameObject.FindObject("Icon").transform);
        gameObject.FindObject("Icon").transform.DOScale(new Vector2(1.0f, 1.0f), 0.2f);

        selector.gameObject.SetActive(false);
    }

    /* 
     * Selects the object and toggles the shop
     */
    public void SelectForEdit()
    {
        // Resets the other slots first, which also reloads the room's decoration, so the branches
        // below start from a freshly loaded room.
        UnselectAllButtonsExceptThis();
        GameObject uiContainerEditMode = Util.GetMainSceneController().UIContainerEditMode;
        GameObject decorationShopSelector = uiContainerEditMode.FindObject("DecorationShopSelector");
        SoundManager.I.PlaySound(AudioController.I.sfxUIButtonClick);
        // In repair mode the shop stays hidden. The popup's callback always loads the repaired
        // product into the shop. During the STEP_010 tutorial step it then leaves edit mode, hides
        // the selector and marks the tutorial finished; otherwise it shows the selector again.
        if (IsRepairingMode())
        {
            decorationShopSelector.SetActive(false);
            SelectButton();
            GameObject popup = Instantiate(Resources.Load("Prefabs/PopupRepairDecoration")) as GameObject;

            popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").transform, false);

            popup.GetComponent<PopupRepairDecorationController>().LoadWithProduct(
                GetRepairedObject(),
                delegate { 
                decorationShopSelector.GetComponent<DecorationShopSelectorController>().Load(GetRepairedObject());
                if (GC.I().currentTutorialStep == GameController.TUTORIAL_STEP.STEP_010_ITEM_REPAIRED)
                {
                    FindObjectOfType<MainSceneController>().QuitEditMode();
                    this.HideToggleSelector();
                    GC.I().currentTutorialStep = GameController.TUTORIAL_STEP.STEP_099_FINISHED;
                    FindObjectOfType<MainSceneController>().TutorialNextStep();
                }
                else
                {
                    this.ShowToggleSelector();
                }
                });
        }
        else if (lastState == false)
        {
            lastState = true;

            SelectButton();

            decorationShopSelector.SetActive(true);
            DecorationShopSelectorController shopController = decorationShopSelector.GetComponent<DecorationShopSelectorController>();
            shopController.Load(decorationObject);
        }
        else if (lastState == true)
        {
            DecorationShopSelectorController shopController = decorationShopSelector.GetComponent<DecorationShopSelectorController>();
            shopController.NextElement();
        }
    }

    private void SelectButton()
    {
        selector.gameObject.FindObject("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonDecorationSelectorActive");
        // Loops forever as a yoyo; only DOTween.Kill on this transform stops it, so a pulse left
        // from an earlier tap is killed first and the pulse starts again from the rest scale.
        DOTween.Kill(selector.gameObject.FindObject("Icon").transform);
        selector.gameObject.FindObject("Icon").transform.localScale = Vector3.one;
        selector.gameObject.FindObject("Icon").transform.DOScale(new Vector2(1.1f, 1.1f), 0.3f).SetLoops(-1, LoopType.Yoyo);
    }

    void UnselectAllButtonsExceptThis()
    {
        MainSceneController mainScene = FindObjectOfType<MainSceneController>();
        foreach (GameObject ob in mainScene.GetCurrentRoom().decorationObjects)
        {
            // Slots are compared by decoration id. Each other slot loses its selected state, its
            // active background and its pulse.
            if (ob.GetComponent<DecorationObjectController>().decorationObject.id != decorationObject.id)
            {
                ob.GetComponent<DecorationObjectController>().lastState = false;
                ob.FindObject("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonDecorationSelectorInactive");
                DOTween.Kill(ob.FindObject("Icon").transform);
                ob.gameObject.FindObject("Icon").transform.DOScale(new Vector2(1.0f, 1.0f), 0.2f);
            }
        }

        mainScene.GetCurrentRoom().LoadRoomWithDecoration();
    }
}
