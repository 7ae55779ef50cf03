/*
 * Runs the run minigame on top of the shared MiniGameManager. It forces landscape on Awake, and
 * Start fetches and resets the run score record and finds the player controller. Init, continue
 * and pause calls go to the player or the sound manager, and the base class is also called.
 */
using UnityEngine;

public class RunMiniGameManager :  MiniGameManager
{

    public float runnerMiniGameTime = 30f;

    public PlayerCharacterController playerCharacterController;

    protected override void Awake()
    {
        base.Awake();

        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    // Use this for initialization
    void Start()
    {

        if(miniGameTimerController != null)
        {
            miniGameTimerController.SetCurrentTime(runnerMiniGameTime);
        }

        // This run entry becomes minigameStatus, which the player controller adds coin points to
        // and reads for difficulty steps.
        minigameStatus = PlayerController.I.minigamesStatus.Find(x => x.id == (int)MINIGAME.RUN);
        minigameStatus.ResetCurrentScore();

        playerCharacterController = FindObjectOfType<PlayerCharacterController>();
    }

    public override void InitMiniGame()
    {
        base.InitMiniGame();

        playerCharacterController.InitPlayerCharacter();

      
    }

    public override void QuitMiniGame()
    {
        minigameStatus.gamesPlayed++;

        base.QuitMiniGame();
    }

    public override void ContinueMiniGame()
    {
        // The respawn comes first: it places the character three units left of the nearest
        // platform behind it. InitPlayerCharacter then zeroes velocity and sets running before the
        // base class resumes play.
        playerCharacterController.MovePlayerCharacterToRespawnPoint();
        playerCharacterController.InitPlayerCharacter();
        base.ContinueMiniGame();
    }

    public override void PauseMinigame()
    {
        EazyTools.SoundManager.SoundManager.PauseAllSounds();
        base.PauseMinigame();
    }

    public override void UnpauseMiniGame()
    {
        // The sounds PauseMinigame paused play on.
        EazyTools.SoundManager.SoundManager.ResumeAllSounds();

        base.UnpauseMiniGame();
    }
}
