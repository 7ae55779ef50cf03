/*
 * Opens a popup from the PopupWithTutorial prefab under the ForcedModalCanvas, with a title, text
 * and a copy of the given tutorial object inside fatherGO, and plays a sound unless playSound is
 * false. Pressing its button plays a click and closes it.
 */
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class PopupWithTutorialController : GenericPanelController
{
    public Text titleText;
    public Text infoText;
    public GameObject fatherGO;
    public GameObject tutorial;
    public Button okButton;

    public static PopupWithTutorialController Create(string titleText, string infoText, GameObject tutorialInfo, bool playSound = true)
    {
        GameObject popup = Instantiate(Resources.Load("Prefabs/PopupWithTutorial")) as GameObject;
        PopupWithTutorialController popupTutorial = popup.GetComponent<PopupWithTutorialController>();
        popupTutorial.titleText.text = titleText;
        popupTutorial.infoText.text = infoText;
        // The copy becomes a child of fatherGO and is later set to local position zero, so it sits
        // at fatherGO's origin whatever its prefab position was.
        popupTutorial.tutorial = Instantiate(tutorialInfo, popupTutorial.fatherGO.transform);
        popupTutorial.transform.SetParent(GameObject.Find("ForcedModalCanvas").transform, false);
        popupTutorial.tutorial.transform.localPosition = Vector3.zero;

        popupTutorial.OpenPanel();

        if (playSound)
        {
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIPopupCashPrizeShow);
        }
        return popupTutorial;
    }

    public void PressButton()
    {
        // Closing the farm's tutorial popup (the one shown in the farm) clears the first-time farm
        // flag and saves it; the garden's harvest popup leaves it.
        if (FindObjectOfType<FarmSceneController>() != null)
        {
            GC.I().firstTimeFarm = false;
            GC.I().Save();
        }
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
        ClosePanel();
    }


}
