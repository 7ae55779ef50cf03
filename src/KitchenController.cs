/*
 * Runs the kitchen room. Cleaning it resets the plate display. The shop button advances the
 * tutorial, logs an analytics event and opens the food shop scene. Loading the room with
 * decorations also sets up that button for the tutorial.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class KitchenController : RoomController
{
    public GameObject platesContainer;

    public Image shopIndicator;

    public Button foodShopButton;

    public override void CleanRoom()
    {
        decorationObjects.Clear();
        // Deactivating and then reactivating the container runs the OnDisable and OnEnable
        // callbacks of the objects under it.
        platesContainer.SetActive(false);
        platesContainer.SetActive(true);
    }

    public void PressFoodShopButton()
    {
        // Only the forced-shop tutorial step moves on to the food shop step; any other step is
        // left as it is.
        if (TUT.IsActive() && TUT.Current() == GameController.TUTORIAL_STEP.STEP_004_FORCE_GO_TO_SHOP)
        {
            Singleton<GameController>.I.currentTutorialStep = GameController.TUTORIAL_STEP.STEP_005_FOOD_SHOP;
        }
        // The flag is set after the event is sent, so isFirstAction is true only for the first action.
        AnalyticsEvent.Custom("FromMainMenuAction", new Dictionary<string, object>
        {
            { "actionName", "FoodShopFromTable" },
            { "isFirstAction", !MainSceneController.firstActionRegistered }
        });
        MainSceneController.firstActionRegistered = true;
        Singleton<SceneLoader>.I.Load("FoodShopScene", null, true, false, null);
    }

    public override void LoadRoomWithDecoration()
    {
        base.LoadRoomWithDecoration();
        // During the tutorial, the shop button appears only at the forced-shop step, with an
        // indicator that moves 30 units up over one second and back, looping without end. Outside
        // the tutorial, the button is left as it is.
        if (TUT.IsActive())
        {
            if (TUT.Current() == GameController.TUTORIAL_STEP.STEP_004_FORCE_GO_TO_SHOP)
            {
                foodShopButton.gameObject.SetActive(true);
                shopIndicator.gameObject.SetActive(true);
                shopIndicator.GetComponent<RectTransform>().DOBlendableMoveBy(new Vector3(0f, 30f, 0f), 1f, false).SetEase(Ease.InSine)
                    .SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                foodShopButton.gameObject.SetActive(false);
            }
        }
    }
}
