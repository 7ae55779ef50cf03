/*
 * Connects the Traffic mini-game's board and player to the shared mini-game manager. Start finds
 * both, then binds and clears the saved status for this game. Each lifecycle override adjusts the
 * board or player before calling the base version.
 */
using UnityEngine;

public class TrafficMiniGameManager : MiniGameManager
{
    private TrafficBoardGameController trafficBoardGameController;
    private TrafficPlayerController trafficPlayerController;

    // Use this for initialization
    void Start ()
    {
        trafficBoardGameController = FindObjectOfType<TrafficBoardGameController> ();
        trafficPlayerController = FindObjectOfType<TrafficPlayerController> ();
        minigameStatus = Singleton<PlayerController>.I.minigamesStatus.Find ((x) => x.id == (int)MINIGAME.TRAFFIC);
        minigameStatus.ResetCurrentScore ();
    }

    public override void InitMiniGame ()
    {
        base.InitMiniGame ();
        trafficBoardGameController.BoardStart ();
    }

    public override void ContinueMiniGame ()
    {
        trafficBoardGameController.BoardContinue ();
        trafficPlayerController.PlayerContinue ();
        base.ContinueMiniGame ();
    }

    public override void PauseMinigame ()
    {
        trafficPlayerController.startClick = false;
        base.PauseMinigame ();
    }

    public override void EndMiniGame (MiniGameManager.GAMEOVER_REASON gameOverReason)
    {
        // Stopping the board first also stores its speed for BoardContinue.
        trafficBoardGameController.BoardEnd ();
        base.EndMiniGame (gameOverReason);
    }

    public override void QuitMiniGame ()
    {
        // A game counts as played only on quit, not when it ends.
        minigameStatus.gamesPlayed++;
        base.QuitMiniGame ();
    }

}
