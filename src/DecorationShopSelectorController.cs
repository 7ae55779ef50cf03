/*
 * Specializes the product shop for decorations. LoadProducts lists the catalog decorations that
 * share the given product's type and the player's current room, sorted by required level.
 * LoadProduct previews the entry at currIdx by loading it into the room object named after its
 * type. Equip and Unequip change the bought object, then reload the current element.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using EazyTools.SoundManager;
public class DecorationShopSelectorController : ProductShopSelectorController {
    protected override void LoadProducts(ProductObject productObject)
    {
        currentProducts = ProductController.I.productsDecoration.FindAll(x => x.type == ((DecorationObject)productObject).type && x.locationRoom == PlayerController.I.status.currentRoom.ToString()).OrderBy(x => x.levelRequired).Cast<ProductObject>().ToList();
    }

    /* 
     *  Loads the current element in the screen and updates the canvas with the new information
     */
    protected override ProductObject LoadProduct ()
    {
        ProductObject product = currentProducts[currIdx];
        // The preview target is found by type name, so each decoration type needs a room object
        // with exactly that name.
        GameObject siblingGO = Util.GetMainSceneController().GetCurrentRoom().gameObject.FindObject (((DecorationObject)product).type);
		siblingGO.GetComponent<DecorationObjectController> ().Load ((DecorationObject) product);
		return product;
	}

    /* 
     * Equips a bought decoration
     */
    public override void Equip()
    {
        SoundManager.I.PlaySound(AudioController.I.sfxUISwitchOn);
        BoughtDecorationObject decorationObject = PlayerController.I.boughtDecoration.Find(x => x.id == currentProducts[currIdx].id);

        decorationObject.Equip();

        LoadCurrentElement(false);
    }

    /* 
     * Unequips a bought decoration
     */
    public override void Unequip()
    {
        SoundManager.I.PlaySound(AudioController.I.sfxUISwitchOn);
        BoughtDecorationObject decorationObject = PlayerController.I.boughtDecoration.Find(x => x.id == currentProducts[currIdx].id);
        decorationObject.Unequip();
        // After unequipping, currIdx moves to the default product of the same type and room, so
        // the shop shows what the room falls back to. If several are default, the last one in the
        // list wins.
        foreach (DecorationObject product in currentProducts) {
            if (product.byDefault && product.locationRoom == PlayerController.I.status.currentRoom.ToString() && product.type == ((DecorationObject) currentProducts[currIdx]).type) {
                currIdx = currentProducts.FindIndex(x => x.id == product.id);
            }
        }

        LoadCurrentElement(false);
    }

}
