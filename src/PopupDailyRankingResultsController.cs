/*
 * Lists the player's daily mini-game ranking results in a popup and reports them as seen when it
 * closes. Create builds the popup under the forced modal canvas and fills it before opening it.
 * LoadElements clones a hidden template row for each result. HidePanel then tells the server the
 * results were notified.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EazyTools.SoundManager;
using System.Linq;
using UnityEngine.Events;

public class PopupDailyRankingResultsController : GenericPanelController
{
    public GameObject resultElement;
    public GameObject resultContainer;

    // Use this for initialization
    void Awake()
    {
        // The row template lives inside the container and has to stay hidden. Only its clones are
        // shown.
        resultElement.SetActive(false);
    }

    public static PopupDailyRankingResultsController Create()
    {
        GameObject newModal = Instantiate(Resources.Load("Prefabs/PopupDailyRankingsResults")) as GameObject;
        PopupDailyRankingResultsController createdModal = newModal.GetComponent<PopupDailyRankingResultsController>();
        createdModal.name = "PopupDailyRankingResultsController";
        createdModal.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        createdModal.LoadElements();
        createdModal.OpenPanel();
        return createdModal;
    }

    public void LoadElements()
    {
        CleanListElements();


        // Rows are created in ascending position order, so first place comes first.
        foreach (var rankResult in MinigameDataController.I.dailyRankingResults.OrderBy(x => x.position))
        {


        var result = Instantiate(resultElement, Vector3.zero, Quaternion.identity) as GameObject;
        result.SetActive(true);
        result.transform.SetParent(resultContainer.GetComponent<Transform>(), false);
        result.FindObject("LabelScoreValue").GetComponent<Text>().text = rankResult.dailyRecordScore.ToString("#,##0");
        // Each result that gets a row is flagged as notified in memory. HidePanel reports this to
        // the server.
        rankResult.notified = 1; 
        result.FindObject("LabelTrophiesValue").GetComponent<Text>().text = "+" + rankResult.trophies.ToString("#,##0");
        result.FindObject("LabelPosition").GetComponent<Text>().text = rankResult.position + "º";
        // The icon name comes from the mini-game whose id matches the result's idMinigame.
        result.FindObject("MinigameIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/MiniGames/Icons/" + MinigameDataController.I.minigames.Find(x => x.id == rankResult.idMinigame).imageName);
        }
    }

    public override void HidePanel()
    {
        base.HidePanel();
         // Called after the base hide, with no success or error handler.
         ServerController.I.SetMinigamesDailyRankingsResultsAsNotified(null, null);
}

    public void CleanListElements()
    {
        resultElement.SetActive(false);
        // Removes the rows of an earlier load from resultContainer; the inactive template stays.
        foreach (Transform child in resultContainer.transform)
        {
            if (child.gameObject.activeInHierarchy && child.GetComponent<Text>() == null)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
