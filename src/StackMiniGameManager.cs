/*
 * Runs the Stack mini-game on top of the shared mini-game manager. Awake caches the board and
 * player controllers, and Start binds the saved status entry with the Stack id. Starting the game
 * spawns the first piece, and continuing revives the player and restarts the piece spawner.
 */
using UnityEngine;

public class StackMiniGameManager : MiniGameManager
{

    private StackBoardGameController _stackBoardGameController;
    private PlayerStackMiniGameController _playerStackMiniGameController;

    protected override void Awake ()
    {
        base.Awake ();
        _stackBoardGameController = FindObjectOfType<StackBoardGameController> ().GetComponent<StackBoardGameController> ();
        _playerStackMiniGameController = FindObjectOfType<PlayerStackMiniGameController> ().GetComponent<PlayerStackMiniGameController> ();
    }

    // Use this for initialization
    void Start ()
    {
        minigameStatus = Singleton<PlayerController>.I.minigamesStatus.Find (x => x.id == (int)MINIGAME.STACK);
    }

    public override void InitMiniGame ()
    {
        base.InitMiniGame ();
        _stackBoardGameController.SpawnStackPiece ();
    }

    public override void EndMiniGame (MiniGameManager.GAMEOVER_REASON gameOverReason)
    {
        base.EndMiniGame (gameOverReason);
    }

    public override void ContinueMiniGame ()
    {
        // Revives the player before the base continue runs: movement is re-enabled, the idle
        // animation plays at normal speed, the position is reset to the local origin, and then the
        // spawn coroutine restarts.
        _playerStackMiniGameController.canMovePlayer = true;
        _playerStackMiniGameController._anim.AnimationName = "iddle";
        _playerStackMiniGameController._anim.timeScale = 1f;
        _playerStackMiniGameController.transform.localPosition = Vector3.zero;
        _playerStackMiniGameController.playerAlive = true;
        StartCoroutine (_stackBoardGameController.StartSpawnPieces ());
        base.ContinueMiniGame ();

    }

    public override void QuitMiniGame ()
    {
        // Counts a finished game before the base class ends it, as Run and Traffic do.
        minigameStatus.gamesPlayed++;
        base.QuitMiniGame ();
    }
}
