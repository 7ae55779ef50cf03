/*
 * Builds and scrolls the Traffic mini-game board. logicalBoard holds row types: AddLogicTile
 * generates them under adjacency rules, and InstantiateTile creates the matching prefab under
 * tilesParent. For grass, InstantiateTile picks an edge piece from both neighbours; for other
 * rows, it tells the tile's spawner what traffic to create. Tiles are built one row behind the
 * logical list, since a grass row reads the row after it. Update moves boardParent down at
 * boardSpeed, which the start, end, continue, speed-up and slow calls adjust.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TrafficBoardGameController : MonoBehaviour  {

    /// <summary>
    /// Starts at 0, so the board stays still until BoardStart.
    /// </summary>
    private float boardSpeed;
    [SerializeField] private float initialBoardSpeed;
    [SerializeField] private float boardSpeedPerTile;
    [SerializeField] private float maxBoardSpeed;
    [Space]
    [SerializeField] private int initialGrassCount;

    [SerializeField] private GameObject[] tilesTerrainPrefabs;
    public Transform boardParent;
    public Transform tilesParent;

    public List<TileType> logicalBoard;

    public TrafficPlayerController player;

    // Use this for initialization
    void Start () {
        InitBoardGame();
    }

    void InitBoardGame()
    {
        logicalBoard = new List<TileType>();

        // AddLogicTile indexes the last entries, so the list needs at least one row before the 20
        // generated rows are added, and at least two once player.logicPos passes 10.
        for(int i = 0 ; i < initialGrassCount ; i++)
        {
            this.logicalBoard.Add(TileType.GRASS);
        }

        for (int i = 0; i < 20; i++)
        {
            this.AddLogicTile();
        }

        // Stops one short of the end because the last row has no successor yet for a grass tile to
        // inspect; CreateNewTile builds it later.
        for (int i = 0; i < logicalBoard.Count-1; i++)
        {
            InstantiateTile(i);
        }
    }

    public void CreateNewTile()
    {
        this.AddLogicTile();
        // After the new logical row is added, Count-2 is the previous last row, which now has a
        // successor.
        this.InstantiateTile(logicalBoard.Count -2);
    }

    public void AddLogicTile()
    {
        bool randomTileLoop = false;

        int grassCount = 1;

        // maxDualTiles is 0 up to row 10, then 1, 2 past row 20 and 3 past row 40. A run of
        // identical rows is capped at maxDualTiles + 1. At 0, rows strictly alternate between
        // grass and a random other type.
        int maxDualTiles = 0;

        //a partir de la fila 10, 20 y 40 se aumentan las filas con tiles dobles consecutivos
        if(player.logicPos > 10) maxDualTiles++;
        if(player.logicPos > 20) maxDualTiles++;
        if(player.logicPos > 40) maxDualTiles++;

        do{
            // grassCount counts identical rows at the end of the list. Once it exceeds the cap,
            // the type is forced to change. Random.Range with ints excludes the upper bound, so
            // the cast uses 1, 2 or 3.
            if(grassCount > maxDualTiles)
            {
                //si la última fila es GRASS, entonces se viene una fila random
                //de lo contrario se viene una fila de GRASS
                if (logicalBoard[logicalBoard.Count - 1] == TileType.GRASS)
                {
                    this.logicalBoard.Add((TileType)(Random.Range(1, 4)));
                }
                else
                {
                    this.logicalBoard.Add(TileType.GRASS);
                }

                randomTileLoop = true;
            }
            else if (logicalBoard[logicalBoard.Count - grassCount] == logicalBoard[logicalBoard.Count - (grassCount + 1)])
            {
                grassCount++;
            }
            else
            {
                // River and road may repeat within the cap, a train row is always followed by
                // grass, and grass is followed by a random non-zero type.
                switch (logicalBoard[logicalBoard.Count - 1])
                {
                    case TileType.GRASS:
                        this.logicalBoard.Add((TileType)(Random.Range(1, 4)));
                        break;
                    case TileType.RIVER:
                        TileType[] riverTilePosibilities = { TileType.GRASS, TileType.RIVER };
                        this.logicalBoard.Add(riverTilePosibilities[Random.Range(0, riverTilePosibilities.Length)]);
                        break;
                    case TileType.ROAD:
                        TileType[] roadTilePosibilities = { TileType.GRASS, TileType.ROAD };
                        this.logicalBoard.Add(roadTilePosibilities[Random.Range(0, roadTilePosibilities.Length)]);
                        break;
                    case TileType.TRAIN:
                        this.logicalBoard.Add(TileType.GRASS);
                        break;
                }
                randomTileLoop = true;
            }
        }while(!randomTileLoop);
    }

    //la posicion del tile en la lista logica
    void InstantiateTile(int logicTilePosition)
    {
        switch(logicalBoard[logicTilePosition]) 
        {
            case TileType.GRASS:
                //Se busca y posiciona el tile correcto respecto de sus vecinos
                TileType top;

                // Row 0 has no predecessor, so it counts as having grass above.
                if(logicTilePosition > 0)
                {
                    top = logicalBoard[logicTilePosition - 1];
                }
                else
                {
                    top = TileType.GRASS;
                }

                // Needs a row at logicTilePosition + 1, which is why both callers leave the last
                // logical row unbuilt.
                TileType bottom = logicalBoard[logicTilePosition + 1];

                if (top == TileType.GRASS && bottom == TileType.GRASS)
                {
                    Instantiate(this.tilesTerrainPrefabs[0], this.tilesParent);
                }
                else if (top == TileType.GRASS && bottom == TileType.RIVER)
                {
                    Instantiate(this.tilesTerrainPrefabs[4], this.tilesParent);
                }
                else if (top == TileType.GRASS && (bottom == TileType.ROAD || bottom == TileType.TRAIN))
                {
                    Instantiate(this.tilesTerrainPrefabs[5], this.tilesParent);
                }
                else if (top == TileType.RIVER && bottom == TileType.RIVER)
                {
                    Instantiate(this.tilesTerrainPrefabs[6], this.tilesParent);
                }
                else if (top == TileType.RIVER && (bottom == TileType.ROAD || bottom == TileType.TRAIN))
                {
                    Instantiate(this.tilesTerrainPrefabs[7], this.tilesParent);
                }
                else if (top == TileType.RIVER && bottom == TileType.GRASS)
                {
                    Instantiate(this.tilesTerrainPrefabs[8], this.tilesParent);
                }
                else if ((top == TileType.TRAIN || top == TileType.ROAD) && bottom == TileType.RIVER)
                {
                    Instantiate(this.tilesTerrainPrefabs[9], this.tilesParent);
                }
                else if ((top == TileType.TRAIN || top == TileType.ROAD) && (bottom == TileType.ROAD || bottom == TileType.TRAIN))
                {
                    Instantiate(this.tilesTerrainPrefabs[10], this.tilesParent);
                }
                else if ((top == TileType.TRAIN || top == TileType.ROAD) && bottom == TileType.GRASS)
                {
                    Instantiate(this.tilesTerrainPrefabs[11], this.tilesParent);
                }
                break;
            case TileType.RIVER:
                //Instantiate

                GameObject riverTilePrefab = Instantiate(this.tilesTerrainPrefabs[1], this.tilesParent);

                TrafficSpawner riverTileBehaviour = riverTilePrefab.GetComponent<TrafficSpawner>();

                riverTileBehaviour.Spawn(TrafficSpawner.SpawnObjectType.TRUNK);
                break;
            case TileType.ROAD:
                //Instantiate

                GameObject roadTilePrefab = Instantiate(this.tilesTerrainPrefabs[2], this.tilesParent);

                TrafficSpawner roadTileBehaviour = roadTilePrefab.GetComponent<TrafficSpawner>();

                roadTileBehaviour.Spawn(TrafficSpawner.SpawnObjectType.VEHICLE);
                break;
            case TileType.TRAIN:
                //Instantiate

                GameObject trainTilePrefab = Instantiate(this.tilesTerrainPrefabs[3], this.tilesParent);

                TrafficSpawner trainTileBehaviour = trainTilePrefab.GetComponent<TrafficSpawner>();

                trainTileBehaviour.Spawn(TrafficSpawner.SpawnObjectType.TRAIN);
                break;
        }
    }

    private void Update() 
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            // Pressing Space reloads the Traffic scene.
            Singleton<SceneLoader>.I.Load("TrafficMiniGameScene", null, false, false, null);
        }

        // Moves the whole board down by boardSpeed units per second. TileDestroyer reacts when a
        // tile passes its limit.
        boardParent.transform.position += Vector3.down * boardSpeed * Time.deltaTime;
    }

    public void BoardStart()
    {
        boardSpeed = initialBoardSpeed;
    }

    public void BoardEnd()
    {
        // Stores the reached speed in initialBoardSpeed, so BoardContinue resumes at that pace
        // rather than the starting value.
        initialBoardSpeed = boardSpeed;
        boardSpeed = 0;
    }

    public void BoardContinue()
    {
        boardSpeed = initialBoardSpeed;
    }

    public void IncreaseBoardSpeed()
    {
        // The check happens before adding, so the speed can end up to one step above the maximum:
        // with a maximum of 10 and a step of 3, a speed of 9 becomes 12.
        if(boardSpeed < maxBoardSpeed)
        {
            boardSpeed += boardSpeedPerTile;
        }
    }

    public void BoardSlow(bool active)
    {
        Debug.Log("Board Slow : " + active);
        if (active) 
        {
            // Saves the current speed so BoardSlow(false) tweens back to it. Slowing eases to 70%
            // over 0.5 s, for example from 10 to 7.
            initialBoardSpeed = boardSpeed;
            DOTween.To(()=> boardSpeed, x=> boardSpeed = x, boardSpeed * 0.7f, 0.5f);
        }
        else
        {
            DOTween.To(()=> boardSpeed, x=> boardSpeed = x, initialBoardSpeed, 0.5f);
        }
    }
}
