/*
 * Garden upgrade panel whose OK button handler has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupGardenUpgradedController : GenericPanelController {

	public GameObject popupUpgradeGardenController;

    public void ButtonOKPressed()
    {
      
    }
}
