/*
 * Runs a stacking mini-game board. A grid of cells, built from the children of
 * stackPositionsObject, records whether each cell is Empty, reserved (Process) or Full, and pieces
 * spawned above chosen columns travel down to their cells. Start builds the spawn list, the cell
 * matrix and the column heights, then starts the player. StartSpawnPieces opens spawning, and
 * SpawnStackPiece asks GetPossibleIndexs and its helpers for one to three cells, which they
 * reserve before any piece moves. CheckRow speeds the game up when a row is complete and calls
 * DeleteRow, which shifts rows, pieces and the player down one index. UpdatePlayerPosition moves
 * the player between columns with DOTween jumps.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class StackBoardGameController : MonoBehaviour
{
    /// <summary>
    /// Found in Awake. Its currentPos, canMovePlayer, playerAlive and animation are read and
    /// written throughout the class, so this class and the player share that state.
    /// </summary>
    private PlayerStackMiniGameController _playerStack;
    private StackMiniGameManager _stackMiniGameManager;
    /// <summary>
    /// Holds the most recent instance made by SpawnOnePiece. A batch of two or three pieces
    /// overwrites it, so it holds only the last piece of the batch.
    /// </summary>
    GameObject stackPiece;

    /// <summary>
    /// Start rebuilds this list from this object's children, in child order, one per column.
    /// SpawnOnePiece reads spawnPositions[col], and GetOnePossibleIndex draws its column from 0 to
    /// Count - 1, so the child count must match numCols.
    /// </summary>
    [SerializeField] private List<Transform> spawnPositions;

    /// <summary>
    /// Child i is a row object and its child j is the cell transform for column j. Pieces and the
    /// player are parented to these cells, and DeleteRow moves the row objects themselves.
    /// </summary>
    public GameObject stackPositionsObject;
    /// <summary>
    /// Indexed [row, col], with numRows + 1 rows. Row 0 is the lowest: the pickers fill row 0 first
    /// and only offer a higher cell when the cell below it is not Empty.
    /// </summary>
    public StackPosition[,] stackPositions;
    
    /// <summary>
    /// One entry per column, found by its col field rather than by list position. Heights start at
    /// 0 and DeleteRow lowers every column by one. UpdatePlayerPosition compares heights to pick
    /// the landing row.
    /// </summary>
    public List<Column> columns;
    
    public Transform cameraTransform;
    
    /// <summary>
    /// SpawnOnePiece divides the fall distance by piecesVelocity * 100 to get the move duration.
    /// For example, 600 units at 3 gives 600 / 300 = 2. CheckRow raises it on each completed row.
    /// </summary>
    public float piecesVelocity = 3f;
    /// <summary>
    /// Added to piecesVelocity for each completed row, but only while currentRowsCumulative is
    /// below maxRowsCumulative. With the defaults, the speed goes from 3 to 3.3 after the first
    /// row.
    /// </summary>
    public float incrementVelocity = 0.3f;
    /// <summary>
    /// Added to probabilityStar for each completed row. With the defaults, 0.2 becomes 0.25 after
    /// one row.
    /// </summary>
    public float incrementProbStar = 0.05f;
    /// <summary>
    /// Resources folder path. SpawnOnePiece appends a prefab name to it, so the prefabs must sit
    /// directly in this folder.
    /// </summary>
    private string piecesURL = "Prefabs/MiniGames/Stack/StackPieces/";


    /// <summary>
    /// SpawnStackPiece returns at once while this is false. CheckRow clears it for the length of
    /// its own call, and StartSpawnPieces sets it again.
    /// </summary>
    private bool canSpawnPiece = true;
    
    /// <summary>
    /// Read in Start to size stackPositions and columns, so changes after Start have no effect on
    /// those arrays.
    /// </summary>
    public int numRows = 3;
    public int numCols = 5;
    
    /// <summary>
    /// Compared against a single Random.value in cumulative bands. With the defaults: up to 0.7
    /// gives one piece, up to 0.95 two, and up to 1.0 three. If the three values sum below 1, draws
    /// above the sum return an empty list, and nothing spawns that time.
    /// </summary>
    public float probabilityOnePiece = 0.7f;
    public float probabilityTwoPieces = 0.25f;
    public float probabilityThreePieces = 0.05f;
    /// <summary>
    /// Per-piece chance that the coin child of a new piece is shown and collidable.
    /// </summary>
    public float probabilityStar = 0.2f;
    
    /// <summary>
    /// When either flag is true, GetPossibleIndexs skips its random draw and asks for exactly one
    /// piece.
    /// </summary>
    private bool lastWasThree;
    private bool lastWasTwo; 

    /// <summary>
    /// Increments once per row removed through CheckRow.
    /// </summary>
    public int rowsDeleted = 0;

    /// <summary>
    /// Number of times a completed row may skip the camera and spawn-point scroll.
    /// </summary>
    public int maxRowsCumulative = 4;
    /// <summary>
    /// Completed rows counted before one completion skips the scroll. With the defaults,
    /// completions 1 to 3 scroll and the 4th does not; the count then resets and cumulative becomes
    /// 1. This repeats until cumulative passes 4, after five non-scrolling completions, and from
    /// then on every completion scrolls.
    /// </summary>
    public int counterRowsCompletedToCumulateOne = 3;
    
    /// <summary>
    /// Stored as (row, col) in (x, y). The matrix cell it names is the one with playerIn set, and
    /// every move clears that cell before setting the new one, so it must stay in step with the
    /// player's currentPos.
    /// </summary>
    [HideInInspector]
    public Vector2 lastPlayerPosition;
    
    public int skyColor = 0;

    [Range(100, 1000)]
    public float minDistanceToLandPiece = 200f;
    
    /// <summary>
    /// Counts the completions that skipped the scroll. CheckRow stops both the speed-up and the
    /// skipping once this passes its limits.
    /// </summary>
    public int currentRowsCumulative;
    /// <summary>
    /// Completions since the last non-scrolling one. It resets to 0 each time currentRowsCumulative
    /// grows.
    /// </summary>
    public int currentCounterRowsCompleted;
    /// <summary>
    /// Set by CheckRow before DeleteRow. When true, DeleteRow scrolls the camera and shifts the
    /// spawn points up by one row spacing. When false, both stay where they are.
    /// </summary>
    public bool deleteRow = true;

    /// <summary>
    /// Starts at 1 and grows by one per DeleteRow. Removed pieces get sortingOrder -100 * counter,
    /// so each later removal draws behind the earlier ones (-100, then -200, and so on).
    /// </summary>
    private int counter = 1;

    /// <summary>
    /// Runs before Start, so both references exist when Start calls StartPlayer.
    /// </summary>
    private void Awake()
    {
        _playerStack = FindObjectOfType<PlayerStackMiniGameController>().GetComponent<PlayerStackMiniGameController>();
        _stackMiniGameManager = FindObjectOfType<StackMiniGameManager>().GetComponent<StackMiniGameManager>();
    }

    private void Start()
    {
        // Replaces any serialized list, so spawn points come only from this object's children.
        spawnPositions = new List<Transform>();
        // The extra row gives DeleteRow a row above the playable ones whose states it can copy
        // down.
        stackPositions = new StackPosition[numRows + 1, numCols];
        columns = new List<Column>(numCols);
        
        FillSpawnPositionsList();
        
        if (stackPositionsObject == null)
        {
            Debug.LogError("playerPositionsObject is null, attach it in the inspector. ");
        }
        
        // Must run before FillColumnsList and StartPlayer, since the player's placement reads the
        // matrix.
        FillStackPositionsMatrix();
        FillColumnsList();
        _playerStack.StartPlayer();
    }

    /// <summary>
    /// A coroutine, so callers must start it with StartCoroutine. After a one-second wait it
    /// reopens spawning and spawns the first batch.
    /// </summary>
    public IEnumerator StartSpawnPieces()
    {
        yield return new WaitForSeconds(1f);
        canSpawnPiece = true;
        SpawnStackPiece();
    }

    private void FillSpawnPositionsList()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            spawnPositions.Add(transform.GetChild(i));
        }
    } 
    
    /// <summary>
    /// Every cell, including the extra top row, starts Empty, with no piece and no player.
    /// </summary>
    private void FillStackPositionsMatrix()
    {
        for (int i = 0; i < numRows + 1; i++)
        {
            for (int j = 0; j < numCols; j++)
            {
                Vector3 pos = GetPositionForIdx(i, j);
                stackPositions[i, j] = new StackPosition(pos, i, j, false, null, STACK_POSITION_STATE.Empty);
            }
        }
    }

    private void FillColumnsList()
    {

        for (int i = 0; i < numCols; i++)
        {
            columns.Add(new Column(i, 0));
        }
    }
    
    /// <summary>
    /// The x comes from the cell transform and the y from its row object, with z left at 0. A row
    /// Translate changes the y of all cells in that row at once.
    /// </summary>
    private Vector3 GetPositionForIdx(int i, int j)
    {
        return new Vector3 (stackPositionsObject.transform.GetChild(i).GetChild(j).position.x,
            stackPositionsObject.transform.GetChild(i).position.y);
    }
    
    /// <summary>
    /// Refreshes the stored positions of rows 0 to numRows - 1 from the current transforms. The
    /// extra top row is left out.
    /// </summary>
    private void AssignStackPositionsMatrixPositions()
    {
        for (int i = 0; i < numRows; i++)
        {
            for (int j = 0; j < numCols; j++)
            {
                stackPositions[i, j].position = GetPositionForIdx(i, j);
            }
        }
    }

    /// <summary>
    /// Changes only the states. playerIn and pieceGO are left as they were.
    /// </summary>
    private void SetRowEmpty(int i)
    {
        for (int j = 0; j < numCols; j++)
        {
            stackPositions[i, j].stackState = STACK_POSITION_STATE.Empty;
        }
    }

    /// <summary>
    /// Re-reads the world positions of row i after its row object has been translated.
    /// </summary>
    private void SetRowPositions(int i)
    {
        for (int j = 0; j < numCols; j++)
        {
            stackPositions[i, j].position = GetPositionForIdx(i, j);
        }
    }
    
    /// <summary>
    /// Copies only the states of row j into row i. Pieces move by reparenting in DeleteRow, and
    /// playerIn is handled by the player moves.
    /// </summary>
    private void SetRowStates(int i, int j)
    {
        for (int k = 0; k < numCols; k++)
        {
            stackPositions[i, k].stackState = stackPositions[j, k].stackState;
        }
    }
    
    /// <summary>
    /// Promotes reserved cells of row i to Full. Empty and Full cells stay unchanged.
    /// </summary>
    private void SetRowProcessFull(int i)
    {
        for (int k = 0; k < numCols; k++)
        {
            if (stackPositions[i, k].stackState == STACK_POSITION_STATE.Process)
            {
                stackPositions[i, k].stackState = STACK_POSITION_STATE.Full;
            }
        }
    }
    
    /// <summary>
    /// Lists the columns of row idx whose cell is Empty. Reserved (Process) and Full cells are
    /// excluded. For example, states E, F, P, E, E give [0, 3, 4].
    /// </summary>
    public List<int> GetAvailableGaps(int idx)
    {
        List<int> availableIndexs = new List<int>();
        for (int i = 0; i < numCols; i++)
        {
            switch (stackPositions[idx, i].stackState)
            {
                case STACK_POSITION_STATE.Empty:
                    availableIndexs.Add(i);
                    break;
            }
        }
        return availableIndexs;
    }

    /// <summary>
    /// Logs each entry as its integer x, a comma, then its y.
    /// </summary>
    void DebugList(List<Vector2> a)
    {
        for (int i = 0; i < a.Count; i++)
        {
            Debug.Log((int)a[i].x + ", " + a[i].y);
        }
    }
    
    /// <summary>
    /// One grid cell, with its row, column, world position, player flag, spawned piece and fill
    /// state. It is a class, so every array or list that holds it shares the same object.
    /// </summary>
    [System.Serializable]
    public class StackPosition
    {
        public int row;
        public int col;
        public Vector3 position;
        public bool playerIn = false;
        public GameObject pieceGO;
        public STACK_POSITION_STATE stackState;
        
        public StackPosition(Vector3 _position, int _row, int _col, bool _playerIn, GameObject _pieceGO, STACK_POSITION_STATE _stackState)
        {
            position = _position;
            row = _row;
            col = _col;
            playerIn = _playerIn;
            pieceGO = _pieceGO;
            stackState = _stackState;
        }
        
    }
    
    /// <summary>
    /// Tracks how many pieces a column holds. UpdatePlayerPosition compares two columns' heights to
    /// decide how many rows a jump rises or drops.
    /// </summary>
    [System.Serializable]
    public class Column
    {
        public int height;
        public int col;

        public Column(int col, int height)
        {
            this.col = col;
            this.height = height;
        }

        public void AddOneToHeight()
        {
            height++;
        }
        
        public void SubstractOneToHeight()
        {
            height--;
        }
    }

    /// <summary>
    /// Empty means free. Process means a picker has reserved the cell for a piece that has not
    /// landed yet. Full means occupied. CheckRow treats both Empty and Process as incomplete.
    /// </summary>
    public enum STACK_POSITION_STATE
    {
        Empty,
        Process,
        Full
    }

    /// <summary>
    /// Collects every height, then returns the first column in list order whose height equals the
    /// maximum. For example, heights [1, 2, 2, 0, 1] return the column at position 1.
    /// </summary>
    private Column MaxColumn()
    {
        List<int> heights = new List<int>(columns.Count);

        for (int i = 0; i < columns.Count; i++)
        {
            heights.Add(columns[i].height);
        }

        return columns.Find(x => x.height == Mathf.Max(heights.ToArray()));
    }
    
    /// <summary>
    /// Same as MaxColumn but for the minimum, and it also returns the first match on a tie. For
    /// example, heights [1, 0, 2, 0] return the column at position 1.
    /// </summary>
    private Column MinColumn()
    {
        List<int> heights = new List<int>(columns.Count);

        for (int i = 0; i < columns.Count; i++)
        {
            heights.Add(columns[i].height);
        }

        return columns.Find(x => x.height == Mathf.Min(heights.ToArray()));
    }
    
    /// <summary>
    /// Takes column numbers, not list positions. It returns true as soon as any listed column,
    /// grown by one, would differ from the lowest column by more than 1. For example, minimum 0 and
    /// a column at 1 give new height 2 and a gap of 2, so the result is true.
    /// </summary>
    private bool IsTheNextPieceGoingToUnbalance(List<int> idxsCols)
    {
        Column minColumn = MinColumn();
        
        for (int i = 0; i < idxsCols.Count; i++)
        {
            int minH = minColumn.height;
            int newH = columns.Find(x => x.col == idxsCols[i]).height + 1;
            
            if(Mathf.Abs(minH - newH) > 1)
            {
                Debug.Log("is going to unbalance!");
                return true;
            }
        }
       
        return false;
    }

    /// <summary>
    /// Spawns every cell returned by GetPossibleIndexs. Only the last piece of a batch gets
    /// spawnBack = true, so each batch passes that flag exactly once. An empty list spawns nothing.
    /// </summary>
    public void SpawnStackPiece()
    {
        if (!canSpawnPiece)
        {
            return; 
        }
        Debug.Log("Spawning pieces...");
        
        List<Vector2> idxsCols = GetPossibleIndexs();

        if (idxsCols.Count == 1)
        {
            Debug.Log("Spawning one piece!");
            SpawnOnePiece(true, idxsCols[0]);
        }
        else if (idxsCols.Count == 2)
        {
            Debug.Log("Spawning two pieces!");
            SpawnOnePiece(false, idxsCols[0]);
            SpawnOnePiece(true, idxsCols[1]);
        }
        else if (idxsCols.Count == 3)
        {
            Debug.Log("Spawning three pieces!");

            SpawnOnePiece(false, idxsCols[0]);
            SpawnOnePiece(false, idxsCols[1]);
            SpawnOnePiece(true, idxsCols[2]);
        }
    }

    /// <summary>
    /// Loads either the barrel or the box prefab, each with chance 0.5. It then starts the piece at
    /// its column's spawn point and moves it to the cell the picker reserved.
    /// </summary>
    public void SpawnOnePiece(bool spawnBack, Vector2 indexs)
    {
        float timeToReachPosition = 0f; 
        GameObject randomPiece = Random.value < 0.5 ?
            Resources.Load<GameObject>(piecesURL + "stackMinigameBarrel") :
            Resources.Load<GameObject>(piecesURL + "stackMinigameBox");

        int idxRow = (int) indexs.x;
        int idxCol = (int) indexs.y;
        
        // The target is the cell's stored position, which SetRowPositions keeps current after rows
        // shift.
        Vector3 pointToMove = stackPositions[idxRow, idxCol].position;
        Vector3 pointToSpawn = spawnPositions[idxCol].position;
        
        float randomValueStar= Random.value;
        bool star = false;
        
        if (randomValueStar < probabilityStar)
        {
            star = true;
        }

        if (star)
        {
            // The coin child is toggled on the loaded prefab before Instantiate, and the instance
            // copies that state. Both branches set the flags, so a leftover setting from an
            // earlier spawn never carries over.
            randomPiece.GetComponentInChildren<StackCoinBehaviour>().GetComponent<SpriteRenderer>().enabled = true;
            randomPiece.GetComponentInChildren<StackCoinBehaviour>().GetComponent<Collider2D>().enabled = true;
        }
        else
        {
            randomPiece.GetComponentInChildren<StackCoinBehaviour>().GetComponent<SpriteRenderer>().enabled = false;
            randomPiece.GetComponentInChildren<StackCoinBehaviour>().GetComponent<Collider2D>().enabled = false;
        }

        stackPiece = Instantiate(randomPiece, pointToSpawn, Quaternion.identity);
        stackPositions[idxRow, idxCol].pieceGO = stackPiece;

        // Parenting the piece to its cell is what lets DeleteRow find the piece later with
        // GetComponentInChildren on that cell.
        stackPiece.transform.SetParent(stackPositionsObject.transform.GetChild(idxRow).GetChild(idxCol));
        
        // Higher rows get a higher sorting order, so they draw over the rows below them.
        stackPiece.GetComponent<SpriteRenderer>().sortingOrder = idxRow;

        // The duration is the vertical distance over piecesVelocity * 100. For example, spawning
        // at y 500 with a target at y 200 and a velocity of 3 gives 300 / 300 = 1.
        timeToReachPosition = (stackPiece.transform.position.y - pointToMove.y) / (piecesVelocity * 100);
        
        stackPiece.GetComponent<StackPieceBehaviour>().MoveToPosition(idxRow, idxCol, timeToReachPosition, spawnBack);
    }
    
    /// <summary>
    /// Called by DeleteRow after row contents have moved down one index. The player is reparented
    /// to the cell one row lower in the same column, then currentPos, lastPlayerPosition and the
    /// playerIn flags are updated to match.
    /// </summary>
    public void MovePlayerDown()
    {
        stackPositions[(int) lastPlayerPosition.x, (int) lastPlayerPosition.y].playerIn = false;
        _playerStack.gameObject.transform.SetParent(stackPositionsObject.transform.GetChild((int)_playerStack.currentPos.x - 1).
            GetChild((int)_playerStack.currentPos.y));
        // A live player snaps to the cell origin. Otherwise the player is placed 80 units below it
        // at once, since a zero-duration tween still runs through DOTween.
        if (_playerStack.playerAlive)
        {
            _playerStack.transform.localPosition = Vector3.zero;
        }
        else
        {
            _playerStack.transform.DOLocalMove(new Vector2(0f, -80f), 0f);
        }
        
       
        
        _playerStack.currentPos = new Vector2(_playerStack.currentPos.x - 1, _playerStack.currentPos.y);
        lastPlayerPosition = new Vector2(_playerStack.currentPos.x, _playerStack.currentPos.y);
        stackPositions[(int) _playerStack.currentPos.x, (int) _playerStack.currentPos.y].playerIn = true;
    }
    
    /// <summary>
    /// The upward mirror of MovePlayerDown. The player is always snapped to the new cell's origin,
    /// whatever its alive state.
    /// </summary>
    public void MovePlayerUp()
    {
        stackPositions[(int) lastPlayerPosition.x, (int) lastPlayerPosition.y].playerIn = false;
        _playerStack.gameObject.transform.SetParent(stackPositionsObject.transform.GetChild((int)_playerStack.currentPos.x + 1).
            GetChild((int)_playerStack.currentPos.y));
        _playerStack.transform.localPosition = Vector3.zero;
        
        _playerStack.currentPos = new Vector2(_playerStack.currentPos.x + 1, _playerStack.currentPos.y);
        lastPlayerPosition = new Vector2(_playerStack.currentPos.x, _playerStack.currentPos.y);
        stackPositions[(int) _playerStack.currentPos.x, (int) _playerStack.currentPos.y].playerIn = true;
    }
    
    /// <summary>
    /// Handles a request to move the player to (row, col). Requests are rejected while the player
    /// is locked or dead, or when they step past either edge. The row is then corrected by the
    /// difference in column heights, and the move is rejected if that cell is Full.
    /// </summary>
    public void UpdatePlayerPosition(int row, int col)
    {
        if (!_playerStack.canMovePlayer || !_playerStack.playerAlive)
        {
            Debug.Log("me salgo por aqui!!");
            if(!_playerStack.canMovePlayer) Debug.Log("no se puede mover el player");
            if (!_playerStack.playerAlive) Debug.Log("estas muerto");
            return;
        }
        
        // col == -1 is a step left from column 0, and col == numCols is a step right from the last
        // column. Both would index outside the columns.
        if ((int) lastPlayerPosition.y == 0 && col == -1)
        {
            Debug.Log("no puede mas a la izquierda");
            return;
        }
        
        if ((int) lastPlayerPosition.y == numCols - 1 && col == numCols)
        {
            Debug.Log("no puede mas a la derecha");
            return;
        }
        
        Column actualColumn = columns.Find(x => x.col == (int) lastPlayerPosition.y);
        Column newColumn = columns.Find(x => x.col == col);

        // A positive value means the current column is taller, so the player drops. For example,
        // with heights 2 and 0 and a requested row of 2, the row becomes 0. A negative value
        // raises the row by the gap instead.
        int diffHeightBetweenColumns = actualColumn.height - newColumn.height;

        if (diffHeightBetweenColumns == 0 && stackPositions[row, col].stackState == STACK_POSITION_STATE.Full)
        {
            return; 
        }
        
        if (diffHeightBetweenColumns > 0)
        {
            row -= Mathf.Abs(diffHeightBetweenColumns);
            if (stackPositions[row, col].stackState == STACK_POSITION_STATE.Full)
            {
                return;
            }
        }
        else if (diffHeightBetweenColumns < 0)
        {
            row += Mathf.Abs(diffHeightBetweenColumns);
            if (stackPositions[row, col].stackState == STACK_POSITION_STATE.Full)
            {
                return;
            }

        }

        // The old cell is cleared only once the move is taken, so a rejected move keeps it marked.
        stackPositions[(int) lastPlayerPosition.x, (int) lastPlayerPosition.y].playerIn = false;
        stackPositions[row, col].playerIn = true;
        
        lastPlayerPosition = new Vector2(row, col);
        // Completing the running tweens first makes any earlier jump finish at its target and run
        // its OnComplete before the new parenting happens.
        _playerStack.gameObject.transform.DOKill(true);
        // SetParent keeps the world position, so the localPosition read next is the old spot
        // expressed in the new cell's space. The jump starts from there.
        _playerStack.gameObject.transform.SetParent(stackPositionsObject.transform.GetChild(row).GetChild(col));
        Vector3 startPoint = _playerStack.transform.localPosition;
        
        // Plays the move sound for every accepted move, before the animation branches.
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxMinigameTrafficMoveCat,0.8f,0.95f,false,0);
        _playerStack._anim.AnimationName = "jump2";  

        // Direction is taken by comparing currentPos.y, which still holds the old column until the
        // end of this method, with the target column.
        if (diffHeightBetweenColumns == 0)
        {
            _playerStack._anim.AnimationName = "jump2";  
            if ((int)_playerStack.currentPos.y > col)
            {
                // While the arc runs, input is locked and the player's BoxCollider2D is off.
                // OnComplete restores both, and it switches to the idle animation only if the
                // player is still alive.
                _playerStack.canMovePlayer = false;
                _playerStack.GetComponent<BoxCollider2D>().enabled = false;
                Sequence seq = DOTween.Sequence();
                // Level jump: up 30 and 50 sideways from the start, then down to the cell origin,
                // each half taking minTimeToChange / 2.
                seq.Append(_playerStack.transform.DOLocalMove(new Vector2(startPoint.x - 50, startPoint.y + 30), _playerStack.minTimeToChange / 2));
                seq.Append(_playerStack.transform.DOLocalMove(new Vector2(0,0), _playerStack.minTimeToChange / 2));
                seq.OnComplete(() =>
                {
                    if (_playerStack.playerAlive)
                    {
                        _playerStack._anim.AnimationName = "iddle";
                    }
                    _playerStack.canMovePlayer = true;
                    _playerStack.GetComponent<BoxCollider2D>().enabled = true;
                });
            }
            else if ((int)_playerStack.currentPos.y < col)
            {
                _playerStack.canMovePlayer = false;
                _playerStack.GetComponent<BoxCollider2D>().enabled = false;
                Sequence seq = DOTween.Sequence();
                seq.Append(_playerStack.transform.DOLocalMove(new Vector2(startPoint.x + 50, startPoint.y + 30), _playerStack.minTimeToChange / 2));
                seq.Append(_playerStack.transform.DOLocalMove(new Vector2(0,0), _playerStack.minTimeToChange / 2));
                seq.OnComplete(() =>
                {
                    if (_playerStack.playerAlive)
                    {
                        _playerStack._anim.AnimationName = "iddle";
                    }
                    _playerStack.canMovePlayer = true;
                    _playerStack.GetComponent<BoxCollider2D>().enabled = true;
                });
            }
            else
            {
                // No column change (the player's first placement): a straight move into the cell.
                _playerStack.transform.DOLocalMove(Vector3.zero, _playerStack.minTimeToChange).SetEase(Ease.Linear);
            }
        }
        else
        {
            _playerStack._anim.AnimationName = "jump2";  
            if (diffHeightBetweenColumns > 0)
            {
                if ((int) _playerStack.currentPos.y > col)
                {
                    _playerStack.canMovePlayer = false;
                    _playerStack.GetComponent<BoxCollider2D>().enabled = false;
                    Sequence seq = DOTween.Sequence();
                    // The time grows with the height gap. For example, a minTimeToChange of 0.3
                    // and a drop of 2 give 0.6, split into two 0.3 halves. This branch peaks 50
                    // above the start and 80 sideways.
                    float timeToReach = _playerStack.minTimeToChange * Mathf.Abs(diffHeightBetweenColumns);
                    seq.Append(_playerStack.transform
                        .DOLocalMove(new Vector2(startPoint.x - 80 , startPoint.y + 50), timeToReach / 2)
                        .SetEase(Ease.Linear));
                    seq.Append(_playerStack.transform.DOLocalMove(new Vector2(0, 0), timeToReach / 2).SetEase(Ease.Linear));
                    seq.OnComplete(() =>
                    {
                        if (_playerStack.playerAlive)
                        {
                            _playerStack._anim.AnimationName = "iddle";
                        }
                        _playerStack.canMovePlayer = true;
                        _playerStack.GetComponent<BoxCollider2D>().enabled = true;
                    });
                }
                else if ((int) _playerStack.currentPos.y < col)
                {
                    _playerStack.canMovePlayer = false;
                    _playerStack.GetComponent<BoxCollider2D>().enabled = false;
                    Sequence seq = DOTween.Sequence();
                    float timeToReach = _playerStack.minTimeToChange * Mathf.Abs(diffHeightBetweenColumns);
                    seq.Append(_playerStack.transform
                        .DOLocalMove(new Vector2(startPoint.x + 80, startPoint.y + 50), timeToReach / 2)
                        .SetEase(Ease.Linear));
                    seq.Append(_playerStack.transform.DOLocalMove(new Vector2(0, 0), timeToReach / 2).SetEase(Ease.Linear));
                    seq.OnComplete(() =>
                    {
                        if (_playerStack.playerAlive)
                        {
                            _playerStack._anim.AnimationName = "iddle";
                        }
                        _playerStack.canMovePlayer = true;
                        _playerStack.GetComponent<BoxCollider2D>().enabled = true;
                    });
                }
            }
            else
            {
                if ((int) _playerStack.currentPos.y > col)
                {
                    _playerStack.canMovePlayer = false;
                    _playerStack.GetComponent<BoxCollider2D>().enabled = false;
                    Sequence seq = DOTween.Sequence();
                    // On a climb, the peak rises 150 per row of gap, so a gap of 2 peaks 300 above
                    // the start. The time grows with the gap just as it does for drops.
                    float timeToReach = _playerStack.minTimeToChange * Mathf.Abs(diffHeightBetweenColumns);
                    seq.Append(_playerStack.transform
                        .DOLocalMove(new Vector2(startPoint.x - 80 , startPoint.y + (150 * Mathf.Abs(diffHeightBetweenColumns))), timeToReach / 2)
                        .SetEase(Ease.Linear));
                    seq.Append(_playerStack.transform.DOLocalMove(new Vector2(0, 0), timeToReach / 2).SetEase(Ease.Linear));
                    seq.OnComplete(() =>
                    {
                        if (_playerStack.playerAlive)
                        {
                            _playerStack._anim.AnimationName = "iddle";
                        }
                        _playerStack.canMovePlayer = true;
                        _playerStack.GetComponent<BoxCollider2D>().enabled = true;
                    });
                }
                else if ((int) _playerStack.currentPos.y < col)
                {
                    _playerStack.canMovePlayer = false;
                    _playerStack.GetComponent<BoxCollider2D>().enabled = false;
                    Sequence seq = DOTween.Sequence();
                    float timeToReach = _playerStack.minTimeToChange * Mathf.Abs(diffHeightBetweenColumns);
                    seq.Append(_playerStack.transform
                        .DOLocalMove(new Vector2(startPoint.x + 80, startPoint.y + (150 * Mathf.Abs(diffHeightBetweenColumns))), timeToReach / 2)
                        .SetEase(Ease.Linear));
                    seq.Append(_playerStack.transform.DOLocalMove(new Vector2(0, 0), timeToReach / 2).SetEase(Ease.Linear));
                    seq.OnComplete(() =>
                    {
                        if (_playerStack.playerAlive)
                        {
                            _playerStack._anim.AnimationName = "iddle";
                        }
                        _playerStack.canMovePlayer = true;
                        _playerStack.GetComponent<BoxCollider2D>().enabled = true;
                    });
                }
            }
        }
        
        // Updated last, after all the direction checks above have used the old column.
        _playerStack.currentPos = new Vector2(row, col);
    }

    /// <summary>
    /// Returns the cells reserved for the next batch, in the order they will spawn. A batch right
    /// after a two- or three-piece batch is forced to one piece. The other batches draw their count
    /// from the probability bands.
    /// </summary>
    private List<Vector2> GetPossibleIndexs()
    {
        List<Vector2> idxsCols = new List<Vector2>();

         if (lastWasTwo || lastWasThree)
         {
             idxsCols = GetOnePossibleIndex();
             return idxsCols;
         }
        
        float probabilityToGenerateNumberOfPieces = Random.value;

        if (probabilityToGenerateNumberOfPieces <= probabilityOnePiece)
        {
           Debug.Log("probability one piece");
           idxsCols = GetOnePossibleIndex();
        }
        else if(probabilityToGenerateNumberOfPieces > probabilityOnePiece && 
                probabilityToGenerateNumberOfPieces <= probabilityOnePiece + probabilityTwoPieces)
        {
           Debug.Log("probability two pieces");
           idxsCols = GetTwoPossibleIndex();
        }
        else if (probabilityToGenerateNumberOfPieces > probabilityOnePiece + probabilityTwoPieces &&
                 probabilityToGenerateNumberOfPieces <= probabilityOnePiece + probabilityTwoPieces + probabilityThreePieces)
        {
           Debug.Log("probability three pieces");
           idxsCols = GetThreePossibleIndex();
                
        }
        
        return idxsCols;
    }
    
    /// <summary>
    /// Draws a column from 0 to spawnPositions.Count - 1 and reserves the lowest Empty cell among
    /// rows 0, 1 and 2. A reserved cell counts as taken, so a piece can be placed above one that is
    /// still falling. If all three cells are taken, it retries with a new random column.
    /// </summary>
    private List<Vector2> GetOnePossibleIndex()
    {
        List<Vector2> idxsCols = new List<Vector2>();
        int randomIdx = Random.Range(0, spawnPositions.Count);

        if (stackPositions[0, randomIdx].stackState == STACK_POSITION_STATE.Empty)
        {
            stackPositions[0, randomIdx].stackState = STACK_POSITION_STATE.Process;
            
            idxsCols = new List<Vector2>
            {
                new Vector2(0, randomIdx)
            };
            return idxsCols;
        }   
        if (stackPositions[1, randomIdx].stackState == STACK_POSITION_STATE.Empty)
        {
            stackPositions[1, randomIdx].stackState = STACK_POSITION_STATE.Process;
            
            idxsCols = new List<Vector2>()
            {
                new Vector2(1, randomIdx)
            };
            return idxsCols;
        }

        if (stackPositions[2, randomIdx].stackState == STACK_POSITION_STATE.Empty)
        {
            stackPositions[2, randomIdx].stackState = STACK_POSITION_STATE.Process;
            
            idxsCols = new List<Vector2>()
            {
                new Vector2(2, randomIdx)
            };
            return idxsCols;
        }
        
        return GetOnePossibleIndex();
        
    }
    
    /// <summary>
    /// Finds the lowest of rows 0 to numRows - 1 with at least two Empty cells. It reserves two
    /// distinct cells there, and falls back to one piece when it cannot.
    /// </summary>
    private List<Vector2> GetTwoPossibleIndex()
    {
        List<Vector2> idxsCols = new List<Vector2>();
        List<int> availableGaps = new List<int>();
        int idxRowWithGap = -1;

        for (int i = 0; i < numRows; i++)
        {
            if (GetAvailableGaps(i).Count >= 2)
            {
                Debug.Log("en la fila " + i + " hay dos o más huecos. ");
                availableGaps = GetAvailableGaps(i);
                idxRowWithGap = i;
                break;
            }
        }

        // Only the first qualifying row is tried. If row 1 qualifies but lacks two supported gaps,
        // row 2 is not considered and the method falls back to a single piece.
        if (idxRowWithGap != -1) // aka, hay algún hueco en specific row
        {
            int idxGap1 =  -1;
            int idxGap2 =  -1;
            int idxRandomGap1 = -1;
            int idxRandomGap2 = -1;
            List<Vector2> indexsToReturn = new List<Vector2>();

            if (idxRowWithGap == 0)
            {
              idxGap1 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
              idxGap2 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
              
              // Both draws are repeated until they differ. With exactly two gaps, each pair of
              // draws succeeds with probability 1/2.
              while (idxGap1 == idxGap2)
              {
                idxGap1 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
                idxGap2 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
              }

              idxRandomGap1 = GetAvailableGaps(idxRowWithGap)[idxGap1];
              idxRandomGap2 = GetAvailableGaps(idxRowWithGap)[idxGap2];
              Debug.Log("los gaps de la fila 0 están en " + idxRandomGap1 + " y en " + idxRandomGap2);
              
              if (stackPositions[idxRowWithGap, idxRandomGap2].stackState == STACK_POSITION_STATE.Empty)
              {
                  stackPositions[idxRowWithGap, idxRandomGap2].stackState = STACK_POSITION_STATE.Process;
              }
              
              if (stackPositions[idxRowWithGap, idxRandomGap1].stackState == STACK_POSITION_STATE.Empty)
              {
                stackPositions[idxRowWithGap, idxRandomGap1].stackState = STACK_POSITION_STATE.Process;
              } 

              indexsToReturn = new List<Vector2>()
              {
                  new Vector2(idxRowWithGap, idxRandomGap1),
                  new Vector2(idxRowWithGap, idxRandomGap2),
              };
              
              return indexsToReturn;
            }
            
            else if( idxRowWithGap == 1)
            {
              List<Vector2> tempArray = new List<Vector2>();
              List<int> gapsDeLaFilaActual = GetAvailableGaps(1);
              Debug.Log("en la fila 1 hay " + gapsDeLaFilaActual.Count + " huecos. " );
              
              for (int i = 0; i < gapsDeLaFilaActual.Count; i++)
              {
                // Row 1 only accepts gaps whose cell in row 0 is reserved or Full, so no piece is
                // ever offered a cell with nothing below it.
                if (stackPositions[idxRowWithGap - 1, gapsDeLaFilaActual[i]].stackState != STACK_POSITION_STATE.Empty)
                {
                    tempArray.Add(new Vector2(idxRowWithGap, gapsDeLaFilaActual[i]));
                }
              }
              
              if (tempArray.Count >= 2)
              {
                  // Here the column numbers themselves are drawn from the supported gaps, rather
                  // than positions within the gap list as in row 0.
                  idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                  idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                  
                  while (idxGap1 == idxGap2)
                  { 
                      idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                      idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                  }
                  
                  if (stackPositions[1, idxGap2].stackState == STACK_POSITION_STATE.Empty)
                  {
                      stackPositions[1, idxGap2].stackState = STACK_POSITION_STATE.Process;
                  }
              
                  if (stackPositions[1, idxGap1].stackState == STACK_POSITION_STATE.Empty)
                  {
                      stackPositions[1, idxGap1].stackState = STACK_POSITION_STATE.Process;
                  } 
                  
                  indexsToReturn = new List<Vector2>()
                  {
                      new Vector2(1, idxGap1),
                      new Vector2(1, idxGap2),
                  };
                  
                  return indexsToReturn;
              }
            }
            
            else if( idxRowWithGap == 2)
            {
                List<Vector2> tempArray = new List<Vector2>();
                List<int> gapsDeLaFilaActual = GetAvailableGaps(2);
              
                for (int i = 0; i < gapsDeLaFilaActual.Count; i++)
                {
                    // Same support rule as row 1, checked against row 1 below.
                    if (stackPositions[idxRowWithGap - 1, gapsDeLaFilaActual[i]].stackState != STACK_POSITION_STATE.Empty)
                    {
                        tempArray.Add(new Vector2(idxRowWithGap, gapsDeLaFilaActual[i]));
                    }
                }
                
                if (tempArray.Count >= 2)
                {
                    idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                  
                    while (idxGap1 == idxGap2)
                    { 
                        idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                        idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    }
                  
                    if (stackPositions[2, idxGap2].stackState == STACK_POSITION_STATE.Empty)
                    {
                        stackPositions[2, idxGap2].stackState = STACK_POSITION_STATE.Process;
                    }
              
                    if (stackPositions[2, idxGap1].stackState == STACK_POSITION_STATE.Empty)
                    {
                        stackPositions[2, idxGap1].stackState = STACK_POSITION_STATE.Process;
                    } 
                  
                    indexsToReturn = new List<Vector2>()
                    {
                        new Vector2(2, idxGap1),
                        new Vector2(2, idxGap2),
                    };
                  
                    return indexsToReturn;
                }
            }
        }
        return GetOnePossibleIndex();
    }
    
    /// <summary>
    /// Same scheme as GetTwoPossibleIndex but for three distinct cells in the lowest row with three
    /// or more Empty cells. When no row qualifies, or the supported gaps number fewer than three,
    /// it falls back to the two-piece picker, which can in turn fall back to one.
    /// </summary>
    private List<Vector2> GetThreePossibleIndex()
    {
        List<Vector2> idxsCols = new List<Vector2>();

        bool firstRow = false;
        List<int> availableGaps = new List<int>();
        int idxRowWithGap = -1;

        for (int i = 0; i < numRows; i++)
        {
            if (GetAvailableGaps(i).Count >= 3)
            {
                availableGaps = GetAvailableGaps(i);
                idxRowWithGap = i;
                break;
            }
        }

        if (idxRowWithGap != -1)
        {
            int idxGap1 =  -1;
            int idxGap2 =  -1;
            int idxGap3 = -1;
            int idxRandomGap1 = -1;
            int idxRandomGap2 = -1;
            int idxRandomGap3 = -1;
            List<Vector2> indexsToReturn = new List<Vector2>();

            if (idxRowWithGap == 0)
            {
                idxGap1 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
                idxGap2 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
                idxGap3 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
              
                // All three draws are repeated until they are pairwise distinct. With exactly
                // three gaps, each round succeeds with probability 6 / 27.
                while ((idxGap1 == idxGap2) || (idxGap1 == idxGap3) || (idxGap2 == idxGap3))
                {
                    idxGap1 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
                    idxGap2 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
                    idxGap3 = Random.Range(0, GetAvailableGaps(idxRowWithGap).Count);
                }

                idxRandomGap1 = GetAvailableGaps(idxRowWithGap)[idxGap1];
                idxRandomGap2 = GetAvailableGaps(idxRowWithGap)[idxGap2];
                idxRandomGap3 = GetAvailableGaps(idxRowWithGap)[idxGap3];

                if (stackPositions[idxRowWithGap, idxRandomGap2].stackState == STACK_POSITION_STATE.Empty)
                {
                  stackPositions[idxRowWithGap, idxRandomGap2].stackState = STACK_POSITION_STATE.Process;
                }
              
                if (stackPositions[idxRowWithGap, idxRandomGap1].stackState == STACK_POSITION_STATE.Empty)
                {
                  stackPositions[idxRowWithGap, idxRandomGap1].stackState = STACK_POSITION_STATE.Process;
                } 
                
                if (stackPositions[idxRowWithGap, idxRandomGap3].stackState == STACK_POSITION_STATE.Empty)
                {
                  stackPositions[idxRowWithGap, idxRandomGap3].stackState = STACK_POSITION_STATE.Process;
                }

              indexsToReturn = new List<Vector2>()
              {
                  new Vector2(0, idxRandomGap1), new Vector2(0, idxRandomGap2), new Vector2(0, idxRandomGap3)
              };
              
              return indexsToReturn;
            }
            
            else if( idxRowWithGap == 1)
            {
                List<Vector2> tempArray = new List<Vector2>();
                List<int> gapsDeLaFilaActual = GetAvailableGaps(idxRowWithGap);
                
                for (int i = 0; i < gapsDeLaFilaActual.Count; i++)
                {
                    // Row 1 gaps count only when the row 0 cell beneath is reserved or Full.
                    if (stackPositions[idxRowWithGap - 1, gapsDeLaFilaActual[i]].stackState != STACK_POSITION_STATE.Empty)
                    {
                        tempArray.Add(new Vector2(idxRowWithGap, gapsDeLaFilaActual[i]));
                    }
                }
              
                if (tempArray.Count >= 3)
                {
                    idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    idxGap3 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                  
                    while ( (idxGap1 == idxGap2) || (idxGap2 == idxGap3) || (idxGap3 == idxGap1))
                    { 
                        idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                        idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                        idxGap3 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    }
                  
                    if (stackPositions[1, idxGap2].stackState == STACK_POSITION_STATE.Empty)
                    {
                        stackPositions[1, idxGap2].stackState = STACK_POSITION_STATE.Process;
                    }
              
                    if (stackPositions[1, idxGap1].stackState == STACK_POSITION_STATE.Empty)
                    {
                        stackPositions[1, idxGap1].stackState = STACK_POSITION_STATE.Process;
                    } 
                    
                    if (stackPositions[1, idxGap3].stackState == STACK_POSITION_STATE.Empty)
                    {
                        stackPositions[1, idxGap3].stackState = STACK_POSITION_STATE.Process;
                    }
                    
                  indexsToReturn = new List<Vector2>()
                  {
                      new Vector2(1, idxGap1), new Vector2(1, idxGap2), new Vector2(1, idxGap3)
                  };
              
                  return indexsToReturn;
                }
            }
                
            if(idxRowWithGap == 2)
            {
                List<Vector2> tempArray = new List<Vector2>();
                List<int> gapsDeLaFilaActual = GetAvailableGaps(idxRowWithGap);
                
                
                for (int i = 0; i < gapsDeLaFilaActual.Count; i++)
                {
                    // Row 2 gaps count only when the row 1 cell beneath is reserved or Full.
                    if (stackPositions[idxRowWithGap - 1, gapsDeLaFilaActual[i]].stackState != STACK_POSITION_STATE.Empty)
                    {
                        tempArray.Add(new Vector2(idxRowWithGap, gapsDeLaFilaActual[i]));
                    }
                }
              
                if (tempArray.Count >= 3)
                {
                    idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    idxGap3 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                  
                    while ( (idxGap1 == idxGap2) || (idxGap2 == idxGap3) || (idxGap1 == idxGap3))
                    { 
                        idxGap1 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                        idxGap2 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                        idxGap3 = (int) tempArray[Random.Range(0, tempArray.Count)].y;
                    }
                    
                  if (stackPositions[2, idxGap2].stackState == STACK_POSITION_STATE.Empty)
                  {
                    stackPositions[2, idxGap2].stackState = STACK_POSITION_STATE.Process;
                  }
              
                  if (stackPositions[2, idxGap1].stackState == STACK_POSITION_STATE.Empty)
                  {
                    stackPositions[2, idxGap1].stackState = STACK_POSITION_STATE.Process;
                  } 
                  
                  if (stackPositions[2, idxGap3].stackState == STACK_POSITION_STATE.Empty)
                  {
                    stackPositions[2, idxGap3].stackState = STACK_POSITION_STATE.Process;
                  }
                  
                  indexsToReturn = new List<Vector2>()
                  {
                      new Vector2(2, idxGap1), new Vector2(2, idxGap2), new Vector2(2, idxGap3)
                  };
              
                  return indexsToReturn;
                }
            }

        }

        return GetTwoPossibleIndex();
    }

    /// <summary>
    /// A row is complete only when every cell is Full, since reserved cells count as incomplete. On
    /// completion it raises the speed and star chance, sets deleteRow, and removes one row through
    /// DeleteRow.
    /// </summary>
    public void CheckRow(int i)
    {
        // Cleared here and restored at the end of this synchronous call, whether or not the row
        // was completed.
        canSpawnPiece = false;
        
        bool isRowCompleted = true;
        
        for (int j = 0; j < numCols; j++)
        {
            if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Empty || stackPositions[i, j].stackState == STACK_POSITION_STATE.Process)
            {
                isRowCompleted = false;
            }
        }

        if (isRowCompleted)
        {
            if (currentRowsCumulative < maxRowsCumulative)
            {
                piecesVelocity += incrementVelocity;
            }

            if (probabilityStar <= 100)
            {
                // With the defaults, 0.2 becomes 0.25 after one completed row.
                probabilityStar += incrementProbStar;
            }

            currentCounterRowsCompleted++;
            
            // The scroll-skip cycle runs only while currentRowsCumulative is at most
            // maxRowsCumulative. After that, every completion scrolls.
            if (currentRowsCumulative <= maxRowsCumulative)
            {
                if (currentCounterRowsCompleted <= counterRowsCompletedToCumulateOne)
                {
                    deleteRow = true;
                }
                else
                {
                    deleteRow = false;
                    currentCounterRowsCompleted = 0;
                    currentRowsCumulative++;
                }
            }
            else
            {
                deleteRow = true;
            }
            
            
            // Removes the row one index below the checked row, so i must be at least 1 for
            // GetChild to find a row object.
            DeleteRow(i - 1);

            rowsDeleted++;
        }
        canSpawnPiece = true;
    }

    /// <summary>
    /// Writes E, P or F into Text children of a scene object named Debug, for rows 0 to numRows - 1
    /// only.
    /// </summary>
    private void DrawMatrix()
    {
        for (int i = 0; i < numRows; i++)
        {
            for (int j = 0; j < numCols; j++)
            {
                string t = string.Empty;
                if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Empty)
                {
                    t = "E";
                }
                else if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Process)
                {
                    t = "P";
                }
                else if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Full)
                {
                    t = "F";
                }
                
                GameObject.Find("Debug").transform.GetChild(i).GetChild(j).gameObject.GetComponent<Text>().text = t;
            }
        }
    }
    
    /// <summary>
    /// Colors the cells of the DebugColors object green, yellow or red by state, and shows each
    /// cell's first child only where the player is. The extra top row is included.
    /// </summary>
    private void DrawMatrixColors()
    {
        for (int i = 0; i < numRows + 1; i++)
        {
            for (int j = 0; j < numCols; j++)
            {
                Color color = Color.white;
                if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Empty)
                {
                    color = Color.green;
                }
                else if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Process)
                {
                    color = Color.yellow;
                }
                else if (stackPositions[i, j].stackState == STACK_POSITION_STATE.Full)
                {
                    color = Color.red;
                }

                if (stackPositions[i, j].playerIn)
                {
                    GameObject.Find("DebugColors").transform.GetChild(i).GetChild(j).GetChild(0).
                        gameObject.SetActive(true);
                }
                else
                {
                    GameObject.Find("DebugColors").transform.GetChild(i).GetChild(j).GetChild(0).
                        gameObject.SetActive(false);
                }
                
                GameObject.Find("DebugColors").transform.GetChild(i).GetChild(j).gameObject.
                    GetComponent<Image>().color = color;
            }
        }
    }

    /// <summary>
    /// Removes row i and shifts the two rows above it down one index, while the remaining pieces
    /// keep their world positions. Each row object is translated up one row spacing before it
    /// receives the pieces of the row above, and SetParent keeps world positions. Child rows up to
    /// i + 3 must exist.
    /// </summary>
    private void DeleteRow(int i)
    {

        // The row spacing is positive when rows go upward. For example, rows at y 0 and 150 give
        // 150, and every translate below uses this one value.
        float diffBetweenRows = stackPositionsObject.transform.GetChild(i + 1).position.y - 
            stackPositionsObject.transform.GetChild(i).position.y;

        GameObject readyToDelete = GameObject.Find("ReadyToDelete");

        // Pushes everything removed earlier back by 101 sorting orders, so older removed pieces
        // draw behind newer ones.
        for (int j = 0; j < readyToDelete.transform.childCount; j++)
        {
            SpriteRenderer sp = readyToDelete.transform.GetChild(j).GetComponent<SpriteRenderer>();
            sp.sortingOrder = sp.sortingOrder - 101;
        }
        
            // Every cell of row i must hold a StackPieceBehaviour child. Otherwise the .gameObject
            // access below throws.
            for (int j = 0; j < numCols; j++)
        {
            // Each removed piece lowers its column's height by one.
            Column col = columns.Find(x => x.col == j);
            col.SubstractOneToHeight();
            
            //la row pasa a ser la de poner encima las cajas que bajan
            Transform t = stackPositionsObject.transform.GetChild(i).GetChild(j);

            GameObject pieceToParentChange = t.gameObject.GetComponentInChildren<StackPieceBehaviour>().gameObject;
            pieceToParentChange.GetComponent<SpriteRenderer>().sortingOrder = -100 * counter;

            // A removed piece's coin is hidden and loses its collider, so it can no longer be
            // collected.
            if (pieceToParentChange.GetComponentInChildren<StackCoinBehaviour>() != null)
            {
                if (pieceToParentChange.GetComponentInChildren<StackCoinBehaviour>().GetComponent<SpriteRenderer>() != null)
                {
                    pieceToParentChange.GetComponentInChildren<StackCoinBehaviour>().gameObject.GetComponent<SpriteRenderer>().sortingOrder = -300;
                    pieceToParentChange.GetComponentInChildren<StackCoinBehaviour>().gameObject.GetComponent<SpriteRenderer>().enabled = false;
                    pieceToParentChange.GetComponentInChildren<StackCoinBehaviour>().gameObject.GetComponent<Collider2D>().enabled = false;

                }
            }
            
            // Removed pieces go under the scene object ReadyToDelete. Later calls find them there
            // to lower their sorting order.
            stackPositionsObject.transform.GetChild(i).GetChild(j).gameObject.GetComponentInChildren<StackPieceBehaviour>().gameObject.transform.SetParent(
                GameObject.Find("ReadyToDelete").transform);
        }

        counter++;
        
        SetRowEmpty(i);

        if (deleteRow)
        {
            StartCoroutine(MoveCameraUp(diffBetweenRows));
        }
        
        // la row de arriba pasa a la de abajo
        stackPositionsObject.transform.GetChild(i).Translate(new Vector3(0f, diffBetweenRows, 0f));
        
        // actualizar las posiciones de la fila de abajo, con las en las que estaba la de arriba
        SetRowPositions(i);
        
        // mover las piezas de la de arriba a la de abajo.
        for (int j = 0; j < numCols; j++)
        {
            // Unlike the next loop, this one has no null check, so every cell of row i + 1 must
            // hold a piece when it runs.
            Transform t = stackPositionsObject.transform.GetChild(i + 1).GetChild(j);
            GameObject pieceToParentChange = t.gameObject.GetComponentInChildren<StackPieceBehaviour>().gameObject;
            
            Transform parent = stackPositionsObject.transform.GetChild(i).GetChild(j);
            pieceToParentChange.transform.SetParent(parent);
            // Pieces moved into row i take order i - 1, keeping them below the pieces moved into
            // row i + 1, which take order i.
            pieceToParentChange.GetComponent<SpriteRenderer>().sortingOrder = i - 1;
        }
        
        // actualizar los estados y posiciones de fila que ha subido
        SetRowStates(i, i + 1);
        
        // Row i + 1 moves up after its pieces have left and before row i + 2's pieces arrive, so
        // those pieces land in it without a visual jump.
        stackPositionsObject.transform.GetChild(i + 1).Translate(new Vector3(0f, diffBetweenRows, 0f));
        SetRowPositions(i + 1);
        
        for (int j = 0; j < numCols; j++)
        {
            Transform t = stackPositionsObject.transform.GetChild(i + 2).GetChild(j);

            // Cells of row i + 2 may be empty, so pieces are moved only where one exists.
            if (t.gameObject.GetComponentInChildren<StackPieceBehaviour>() != null)
            {
                GameObject pieceToParentChange = t.gameObject.GetComponentInChildren<StackPieceBehaviour>().gameObject;
            
                Transform parent = stackPositionsObject.transform.GetChild(i + 1).GetChild(j);
                pieceToParentChange.transform.SetParent(parent);
                pieceToParentChange.GetComponent<SpriteRenderer>().sortingOrder = i;
            }
        }
        
        // update stack state of next positions
        SetRowStates(i + 1, i + 2);
        
        // update last row to block
        stackPositionsObject.transform.GetChild(i + 2).Translate(new Vector3(0f, diffBetweenRows, 0f));
        SetRowPositions(i + 2);

        // Row contents have moved down one index, so a live player follows its cell down one row.
        if (_playerStack.playerAlive)
        {
            MovePlayerDown();
        }

        // change spawnposition
        if (deleteRow)
        {
            // The spawn points move only when the camera scrolls, which keeps their distance from
            // the view the same.
            foreach (Transform spawnPosition in spawnPositions)
            {
                spawnPosition.Translate(0, diffBetweenRows, 0);
            }
        }
        
        // The top shifted row becomes Empty, since its contents were copied into row i + 1.
        SetRowEmpty(i + 2);

        // Row i + 3 has no states to update here. Only its transform moves up, which keeps the
        // spacing of the row objects even.
        stackPositionsObject.transform.GetChild(i + 3).Translate(new Vector3(0f, diffBetweenRows, 0f));
    }
    
    /// <summary>
    /// The target is fixed once, value units above the camera's starting y. Each frame the lerp
    /// factor grows by 10 * deltaTime, and Vector3.Lerp clamps it to 1, so at 60 fps the camera
    /// reaches the target in about 6 frames.
    /// </summary>
    private IEnumerator MoveCameraUp(float value)
    {
        float lerpValue = 0f;
        Vector3 newPositionCamera = new Vector3(cameraTransform.position.x, cameraTransform.position.y + value,
            cameraTransform.position.z);
        
        while (lerpValue < 1)
        {
            lerpValue += Time.deltaTime * 10f;
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPositionCamera, lerpValue);
            yield return null;
        }
        yield return null;
    }
    
    /// <summary>
    /// Returns row i as a new array of the same StackPosition objects, so changing an element
    /// changes the matrix cell itself.
    /// </summary>
    private StackPosition[] GetStackPositionsList(int i)
    {
        StackPosition[] spa = new StackPosition[numCols];
        
        for (int j = 0; j < numCols; j++)
        {
            spa[j] = stackPositions[i, j];
        }
        
        return spa;
    }
    
    private void Update()
    {
    }
}
