/*
 * Builds a modal message popup with a title, a text and one action button, and opens it at once
 * over the forced modal canvas; pressing the button runs the given callback and then closes the
 * popup.
 */
using UnityEngine;
using EasyMobile;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class PopupInfoAcceptController : GenericPanelController
{
	public Text titleText;
	public Text labelText;
	public Text buttonText;
	public Button closeButton;
	public Button button;
	UnityAction callback;



	public static PopupInfoAcceptController Create (string titleText, string labelText, UnityAction callback, bool closeButtonDisabled = true)
	{
		
		GameObject popupPrefab = Instantiate (Resources.Load ("Prefabs/PopupInfoAccept")) as GameObject;
		PopupInfoAcceptController popup = popupPrefab.GetComponent<PopupInfoAcceptController> ();
		popup.titleText.text =	titleText;
		popup.labelText.text = labelText;
		popup.callback = callback;
		// The close button is shown when closeButtonDisabled is true, which is the default.
		popup.closeButton.gameObject.SetActive (closeButtonDisabled);
	
		popup.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
		popup.OpenPanel();
		return popup;
	}

	public void PressButton(){
		// The callback is invoked without a null check, and it runs before ClosePanel.
		callback();
		ClosePanel();
	}
}
