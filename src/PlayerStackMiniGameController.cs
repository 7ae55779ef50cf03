/*
 * Drives the player in a stacking mini-game: it sends left and right moves to the board
 * controller, collects coins and dies when a falling piece hits it. Each move first starts the
 * game if the manager is still in its tutorial state. Only while playing does it ask the board for
 * the next column, reading currentPos to find the target cell. A hit from a piece that has not
 * landed runs the death sequence, which shakes the camera, drops the player, ends the game as a
 * failure and then seats the player on top of the column that hit it.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;
using EazyTools.SoundManager;

public class PlayerStackMiniGameController : MonoBehaviour
{
    // GameControllerReference
    private StackBoardGameController _stackBoardGameController;
    private StackMiniGameManager _stackMiniGameManager;
    /// <summary>
    /// Overwritten in Awake with the component on this same GameObject.
    /// </summary>
    public SkeletonAnimation _anim;
    /// <summary>
    /// x holds the row and y the column, as set in StartPlayer and read by both move methods.
    /// </summary>
    public Vector2 currentPos = new Vector2();

    /// <summary>
    /// Cleared by PlayerDead, which then ignores any further hits, and checked before a piece may
    /// kill.
    /// </summary>
    public bool playerAlive = true;
    

    public int rowInitialPosition;
    public int colInitialPosition;

    public float minTimeToChange = 0.2f;
    public bool canMovePlayer = true;

    public bool jumping = false;


    void Awake()
    {
        _stackBoardGameController = FindObjectOfType<StackBoardGameController>().GetComponent<StackBoardGameController>();
        _stackMiniGameManager = FindObjectOfType<StackMiniGameManager>().GetComponent<StackMiniGameManager>();
        
        _anim = GetComponent<SkeletonAnimation>();
    }

    public void StartPlayer()
    {
        _stackBoardGameController.UpdatePlayerPosition(rowInitialPosition, colInitialPosition);
        currentPos = new Vector2(rowInitialPosition, colInitialPosition);
    }

    public void MovePlayerRight()
    {
        // Checked before the Playing test, so if InitMiniGame sets the state to Playing, the same
        // press also moves.
        if (_stackMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Tutorial)
        {
            _stackMiniGameManager.InitMiniGame();
        }
        if(_stackMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
        {
            Debug.Log("pressing right");
            // From (2,3) this asks for (2,4); no bounds check is made here.
            _stackBoardGameController.UpdatePlayerPosition((int)currentPos.x, (int)currentPos.y + 1);
        }
    }

    public void MovePlayerLeft()
    {
        if (_stackMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Tutorial)
        {
            _stackMiniGameManager.InitMiniGame();
        }
        if (_stackMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
        {
            Debug.Log("pressing left");
            _stackBoardGameController.UpdatePlayerPosition((int)currentPos.x, (int)currentPos.y - 1);
        }
    }

    void Update()
    {   
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Coins are collected only while canMovePlayer is true.
        if(collision.gameObject.GetComponent<StackCoinBehaviour>() && canMovePlayer)
        {
            Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxMinigameStarCollect, 0.8f, 0.95f);
            collision.gameObject.GetComponentInChildren<StackCoinBehaviour>().PlayAnimation(this.transform);
        }
        if (collision.gameObject.GetComponent<StackPieceBehaviour>())
        {
            // Scans every cell to confirm the piece sits on the board; the matching column j
            // becomes the column passed to PlayerDead.
            for (int i = 0; i < _stackBoardGameController.numRows; i ++)
            {
                for (int j = 0; j < _stackBoardGameController.numCols; j ++)
                {
                    if(_stackBoardGameController.stackPositions[i, j].pieceGO == collision.gameObject && 
                        !collision.gameObject.GetComponent<StackPieceBehaviour>().landed &&
                        playerAlive)
                    {
                        var pieceRow = collision.gameObject.GetComponent<StackPieceBehaviour>().i;
                        var pieceCol = collision.gameObject.GetComponent<StackPieceBehaviour>().j;
                        // Stops the piece's tween, marks it as the killer, disables its collider
                        // so it cannot trigger again, and frees its cell.
                        collision.gameObject.GetComponent<StackPieceBehaviour>().s.Kill();
                        collision.gameObject.GetComponent<StackPieceBehaviour>().thisKillPlayer = true;
                        collision.enabled = false;
                        _stackBoardGameController.stackPositions[pieceRow, pieceCol].stackState = StackBoardGameController.STACK_POSITION_STATE.Empty;
                        PlayerDead(j, collision.gameObject);
                    }
                }
            }
            
        }

    }

    public void PlayerDead(int col, GameObject pieceKilledUs)
    {
        if (!playerAlive) return;
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxMinigameStackBreakBox, 0.8f, 0.95f);
        GetComponent<BoxCollider2D>().enabled = false;
        transform.DOKill();
        playerAlive = false;
        _anim.AnimationName = "hit";
        // Zero time scale freezes the hit animation.
        _anim.timeScale = 0;
        // Static keeps physics from moving the player while the tweens run.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        Sequence killedSequence = DOTween.Sequence();
        Camera.main.DOShakePosition(.5f,20,30,90,true);
        // Tweening to the current position for one second works as a pause.
        killedSequence.Append(transform.DOMove(transform.position, 1f));
        // Fall time grows with the column: column 0 takes 1 s, column 4 takes 2 s.
        killedSequence.Append(transform.DOMoveY(FindObjectOfType<StackDestructor>().gameObject.transform.position.y, 0.25f * col + 1f));
        killedSequence.AppendInterval(0.1f);
        killedSequence.OnComplete(() => {
            Destroy(pieceKilledUs);
            _stackMiniGameManager.EndMiniGame(MiniGameManager.GAMEOVER_REASON.FAIL);
            // The player is placed in the cell at the column's current height.
            int row = _stackBoardGameController.columns.Find(x => x.col == col).height;
            transform.SetParent(_stackBoardGameController.stackPositionsObject.transform.GetChild(row).GetChild(col));
            // Clears the old cell's flag before setting the new one, so only one cell marks the
            // player.
            _stackBoardGameController.stackPositions[(int)_stackBoardGameController.lastPlayerPosition.x, (int)_stackBoardGameController.lastPlayerPosition.y].playerIn = false;
            currentPos.Set(row, col);
            _stackBoardGameController.lastPlayerPosition.Set(row, col);
            _stackBoardGameController.stackPositions[row, col].playerIn = true;
            // Physics and collider are restored only after the player is reparented.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            GetComponent<BoxCollider2D>().enabled = true;
        });
    }

}
