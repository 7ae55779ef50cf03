/*
 * Ties the bedroom to the player's sleep state. On Awake it restores sleep if the player was
 * already sleeping, takes the light and energy buttons from the StatusBar object, and hooks the
 * light button to PressSleepButton. A press toggles sleep and then reloads the room. Reloading
 * shows both buttons and fades the night background in or out to match the new state. CleanRoom
 * hides both buttons again.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using EazyTools.SoundManager;

public class BedroomController : RoomController
{
    GameObject buttonLight;
    public GameObject buttonEnergy;

    void Awake(){
        if(PlayerController.I.status.isSleeping) PlayerController.I.characterController.GoSleep(forceStatus:true);
        this.buttonLight = GameObject.Find("StatusBar").GetComponent<StatusBarsController>().buttonLight.gameObject;
        this.buttonEnergy = GameObject.Find("StatusBar").GetComponent<StatusBarsController>().buttonEnergy.gameObject;
        buttonLight.GetComponent<Button>().onClick.AddListener(this.PressSleepButton);
    }

    public void PressSleepButton(){
        // The flag is set after the event is sent, so isFirstAction is true only for the first action.
        AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
        {
            { "actionName", "PressSleepButton" },
            { "isFirstAction", !MainSceneController.firstActionRegistered }
        });
        MainSceneController.firstActionRegistered = true;
        if(PlayerController.I.status.isSleeping){
            SoundManager.I.PlaySound(AudioController.I.sfxUISwitchOn);
            PlayerController.I.characterController.WakeUp(forceStatus:true);
        }else {
            SoundManager.I.PlaySound(AudioController.I.sfxUISwitchOff);
            PlayerController.I.characterController.GoSleep(false);
        }
        // Reloading after the toggle reaches SetBedroomDayNight through the override, so the
        // background and the icon follow the state just set.
        this.LoadRoomWithDecoration();
    }

    public void SetBedroomDayNight(){
        // Nothing changes unless locationRoom is BEDROOM. While sleeping, NightBackground fades to
        // opaque over 0.2 s and the lightOff icon shows; while awake it fades out and lightOn
        // shows.
        if(this.locationRoom == ROOM.BEDROOM && PlayerController.I.status.isSleeping){
            this.gameObject.FindObject("NightBackground").GetComponent<Image>().DOFade(1, 0.2f);
            this.buttonLight.FindObject("LightIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/CharacterStatusBar/lightOff");
        }else if(this.locationRoom == ROOM.BEDROOM && !PlayerController.I.status.isSleeping){
            this.gameObject.FindObject("NightBackground").GetComponent<Image>().DOFade(0, 0.2f);
            this.buttonLight.FindObject("LightIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/CharacterStatusBar/lightOn");
        }
    }

    public override void LoadRoomWithDecoration()
    {
        base.LoadRoomWithDecoration();
        this.buttonLight.SetActive(true);
        this.buttonEnergy.SetActive(true);
        this.SetBedroomDayNight();
    }

    public override void CleanRoom()
    {
        // Hides the two status-bar buttons that LoadRoomWithDecoration turned on, so they do not
        // stay visible after leaving this room.
        this.decorationObjects.Clear();
        this.buttonLight.SetActive(false);
        this.buttonEnergy.SetActive(false);
    }
}
