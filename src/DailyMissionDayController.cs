/*
 * Renders one day tile of the daily mission calendar. Load takes a day number and either a mission
 * object or just a status, which it wraps in a fresh DailyMissionObject. From the status it picks
 * the tile's sprite and which of five child objects are visible. It then schedules a short delayed
 * layout rebuild so the tile resizes to fit the children now shown.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class DailyMissionDayController : MonoBehaviour
{

    /// <summary>
    /// Only its status is read here, and the status-only overload fills in nothing else.
    /// </summary>
    DailyMissionObject dailyMission;

    public Text dayTitle;
    public GameObject completedInfo;        
    public GameObject rewardInfo;           // container with all the elements related to reward        
    public Button claimButton;        
    public GameObject timerInfo;        
    public GameObject nextMissionLabel;

    /// <summary>
    /// Stored by Load for the day check in ClaimReward.
    /// </summary>
    int day;

    /// <summary>
    /// Lets the scene controller mark past and future days without a real mission object.
    /// </summary>
    public void Load(int day, DAILY_MISSION_STATUS status)
    {
        var dailyMission = new DailyMissionObject();
        dailyMission.status = status;
        Load(day, dailyMission);
    }

    public void Load(int day, DailyMissionObject dailyMission)    
    {

        this.dailyMission = dailyMission;        
        this.day = day;                
                
        // The translated string needs a {0} placeholder for the day, or String.Format leaves the
        // number out. The trailing space becomes part of the format string.
        this.dayTitle.text = String.Format(GameObjectTranslator.i18n("DailyMission.Day")+" ",day);        
        
        // Every case sets the sprite and all five children, so a tile redrawn each second never
        // keeps visibility from an earlier status. A status outside these five leaves the tile
        // unchanged. For example, PENDING_TO_CLAIM gives the gold sprite with reward and claim
        // button, while CLAIMED gives green with the completion mark, timer and next-mission
        // label.
        switch (this.dailyMission.status)
        {
            case DAILY_MISSION_STATUS.COMPLETED:
                                
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGreen");                
                timerInfo.gameObject.SetActive(false);
                completedInfo.SetActive(true);
                rewardInfo.SetActive(false);
                claimButton.gameObject.SetActive(false);
                nextMissionLabel.SetActive(false);    
                break;

            case DAILY_MISSION_STATUS.FUTURE:
                
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGray");                
                timerInfo.gameObject.SetActive(false);
                completedInfo.SetActive(false);
                rewardInfo.SetActive(true);
                claimButton.gameObject.SetActive(false);                
                nextMissionLabel.SetActive(false);    
                break;

            case DAILY_MISSION_STATUS.PENDING_TO_CLAIM:
                
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGold");                              
                timerInfo.gameObject.SetActive(false);
                completedInfo.SetActive(false);
                rewardInfo.SetActive(true);
                claimButton.gameObject.SetActive(true);
                nextMissionLabel.SetActive(false);                    
                break;

            case DAILY_MISSION_STATUS.CLAIMED:
                
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGreen");                
                timerInfo.gameObject.SetActive(true);
                completedInfo.SetActive(true);
                rewardInfo.SetActive(false);
                claimButton.gameObject.SetActive(false);    
                nextMissionLabel.SetActive(true);                
                break;

            case DAILY_MISSION_STATUS.RUNNING:
                
                GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonBlue");                    
                completedInfo.SetActive(false);
                timerInfo.gameObject.SetActive(true);
                rewardInfo.SetActive(true);
                claimButton.gameObject.SetActive(false);    
                nextMissionLabel.SetActive(false);
                break;
        }


        // DELAY AND VERIFY SIZE
        Sequence sequence = DOTween.Sequence();
        // The 0.1 s wait lets the SetActive changes above take effect. The canvas is then flushed
        // and this tile's layout rebuilt at once, so its size matches the visible children.
        sequence.AppendInterval(0.1f);
        sequence.AppendCallback(() => {


            Canvas.ForceUpdateCanvases();

            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
                        
        });
            

    }

    public void ClaimReward()
    {
        if (this.day == 1)
        {
            
        }

    }

}
