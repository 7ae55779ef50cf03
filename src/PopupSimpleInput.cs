/*
 * Creates a popup from the PopupSimpleInput prefab under the ForcedModalCanvas, sets its title,
 * info and placeholder texts, stores a callback and opens it; pressing the button runs the
 * callback and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSimpleInput : GenericPanelController
{
    public Text titleText;
    public Text infoText;
    public Text placeholderText;
    public Text inputText;

    public Button okButton;
    public static PopupSimpleInput Create(string titleText, string infoText, string placeHolderText, UnityEngine.Events.UnityAction callback)
    {
        GameObject popup = Instantiate(Resources.Load("Prefabs/PopupSimpleInput")) as GameObject;
        PopupSimpleInput inputPopup = popup.GetComponent<PopupSimpleInput>();
        inputPopup.titleText.text = titleText;
        inputPopup.infoText.text = infoText;
        inputPopup.placeholderText.text = placeHolderText;
        inputPopup.callback = callback;
        // SetParent with false keeps the prefab's local layout instead of its world position.
        inputPopup.transform.SetParent(GameObject.Find("ForcedModalCanvas").transform, false);

        inputPopup.OpenPanel();

        return inputPopup;
    }

    public UnityEngine.Events.UnityAction callback;

    public void PressButton()
    {
        callback.Invoke();
        ClosePanel();
    }


}
