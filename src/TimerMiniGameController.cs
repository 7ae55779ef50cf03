/*
 * Counts down the mini-game clock while the manager reports Playing. It draws the remaining share
 * of the limit as a fill bar whose sprite turns yellow and then red, and it ticks a countdown
 * sound near the end. When time runs out, it ends the game with a timeout once, and
 * SetUnlockContinue re-arms that so a continued game can time out again. Other code can add time,
 * shorten the limit or set either value.
 */
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TimerMiniGameController : MonoBehaviour {

    MiniGameManager miniGameManager;
    public Image timerFillerImage;

    public Image clockBar;

    float elapsedTime;

    //tiempo que queda en el timer
    float secondsforEnd = 5;

    //tiempo limite de la barrita
    float secondsLimit = 30;

    //limite para la reduccion del tiempo
    float secondsLimitMIN = 3;

    bool lockEndGame = true;
    private void Awake() {
        miniGameManager = FindObjectOfType<MiniGameManager>();

        timerFillerImage.fillAmount = 1;

        Sequence s = DOTween.Sequence();
        // This is DOTween's global default, so every later tween relying on the default overshoot
        // also gets 1.08.
        DOTween.defaultEaseOvershootOrAmplitude = 1.08f;
        s.Append(clockBar.transform.DORotate(new Vector3(0, 0, -90f), 0.7f).SetEase(Ease.OutElastic));
        // SetLoops acts on the whole sequence, and Incremental adds another -90 degrees each pass.
        // The hand therefore turns a quarter every second (a 0.7 s swing plus a 0.3 s pause),
        // without end.
        s.AppendInterval(0.3f).SetLoops(-1, LoopType.Incremental);
    }

    void Update () {     
        if(secondsforEnd > 0)
        {   
            if(miniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
            {
                secondsforEnd -= Time.deltaTime;

                // Fill is the remaining share of the limit, so 12 s left of 30 gives 0.4. With a
                // 30 s limit, the bar turns yellow below 12 s and red below 6 s.
                timerFillerImage.fillAmount = secondsforEnd / secondsLimit;

                //Se cambia el color de la barra al llegar al 40% y 20%...
                if (secondsforEnd < secondsLimit * 0.2f) {

                    timerFillerImage.sprite = Resources.Load<Sprite> ("Sprites/ProgressBars/timerBarFrontRed");

                }else if (secondsforEnd < secondsLimit * 0.4f) {

                    timerFillerImage.sprite = Resources.Load<Sprite> ("Sprites/ProgressBars/timerBarFrontYellow");

                } else {

                    timerFillerImage.sprite = Resources.Load<Sprite> ("Sprites/ProgressBars/timerBarFrontGreen");

                }

                //Sonido antes de terminar el minijuego...
                if (secondsforEnd < secondsLimit * 0.3f) {

                    // Below 30% of the limit (9 s of 30), elapsedTime counts up to one second and
                    // then the countdown sound plays, so it sounds about once a second.
                    if (elapsedTime < 1) {
                        
                        elapsedTime += Time.deltaTime;

                    } else {

                        elapsedTime = 0;
                        Singleton<SoundManager>.I.PlaySound (Singleton<AudioController>.I.sfxMinigameCountDown);

                    }

                }
            }
        }else{
            // lockEndGame keeps EndMiniGame from being called on every frame once the time is at
            // or below zero.
            if(lockEndGame)
            {
                lockEndGame = false;
                miniGameManager.EndMiniGame(MiniGameManager.GAMEOVER_REASON.TIMEOUT);
            }
            
        }
	}

    public void AddExtraTime(float timeToAdd)
    {
        // Clamped to the limit: 28 s plus 5 gives 30 when the limit is 30.
        secondsforEnd += timeToAdd;

        if(secondsforEnd > secondsLimit)
        {
            secondsforEnd = secondsLimit;
        }
    }

    public void SubstractSecondsToLimit(float timeToSubstract)
    {
        // Floors at secondsLimitMIN, so a 4 s limit reduced by 2 becomes 3, not 2.
        secondsLimit -= timeToSubstract;

        if(secondsLimit < secondsLimitMIN)
        {
            secondsLimit = secondsLimitMIN;
        }
    }

    public void SetCurrentTime(float timeToSet)
    {
        if(timeToSet > secondsLimit) 
            secondsforEnd = secondsLimit;
        else 
            secondsforEnd = timeToSet;
    }

    public void SetLimitTime(float limitTime)
    {
        // Unlike the other setters, this one applies no clamping.
        secondsLimit = limitTime;
    }

    public float GetCurrentTime()
    {
        return this.secondsforEnd;
    }

    public void SetUnlockContinue()
    {
        lockEndGame = true;
    }
}
