/*
 * A farm monster that wanders inside its area's bounds, can be dragged, and when dropped on
 * another monster asks FarmSceneController.PairTwoMonsters to pair them. CreateMonster sets its
 * data, moves it under its area's Monsters container and loads that area's limits, then may tween
 * it to another farm's centre before wandering starts. The MonsterMovement3 coroutine and the
 * mouse handlers share the possible flag. The coroutine picks a new target only while possible is
 * true; dragging clears it, and finishing a move or a bounce-back sets it again. Dragging outside
 * the limits starts a bounce-back toward the farm centre, and setting pairing stops wandering and
 * its tweens.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MonsterBehaviour : MonoBehaviour {

    public bool canDrag = true;
    public int id;
    public int area;
    public string nameKey;
    public string imageName;
    public Sprite monsterImage;
    public bool possible = true;
    private bool canJoin;

    /// <summary>
    /// Monster's screen position at press time; posX and posY hold the pointer's offset from it,
    /// which OnMouseDrag subtracts so the monster keeps the same grip point under the pointer.
    /// </summary>
    Vector2 dist;
    float posX, posY;
    FarmSceneController _farmSceneController;
    SpawnMonsterController _spawnMonsterController;
    FarmSelectorController _farmSelectorController;

    public float minTime;
    public float maxTime;
    public float minRotation;
    public float maxRotation;
    public float distance;
    /// <summary>
    /// Board limits copied from SpawnMonsterController by AssignBoardMeasures; IsInside tests
    /// positions against them.
    /// </summary>
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;
    /// <summary>
    /// Read only in the farm transfer, where together with monsterJustDiscovered it lights the
    /// next-farm new badge.
    /// </summary>
    public bool firstTime;
    public Sequence init;
    /// <summary>
    /// True while the farm transfer tween runs. If it is already set when Start runs, Start skips
    /// launching wandering, because the transfer's completion starts it.
    /// </summary>
    public bool changingFarm;
    /// <summary>
    /// Set during the bounce-back after leaving the limits; press, drag and release are ignored
    /// until that tween completes.
    /// </summary>
    public bool goingBackArea;
    public Sequence slimeMovement;
    /// <summary>
    /// Local z saved at press and used as the depth of the screen point converted on each drag
    /// frame.
    /// </summary>
    public float currentZ;

    public bool isBox;
    /// <summary>
    /// Set from outside; it ends the wander loop, makes Update kill tweens each frame, and blocks
    /// drag and release.
    /// </summary>
    public bool pairing;
    /// <summary>
    /// Parent object whose children are reset when this monster is pressed; Start and AssignAreas
    /// refresh it.
    /// </summary>
    private GameObject ourContainer;

    private void Awake()
    {
        // Requires one of each controller in the scene; a missing one makes the chained
        // GetComponent throw.
        _farmSceneController = FindObjectOfType<FarmSceneController>().GetComponent<FarmSceneController>();
        _spawnMonsterController = FindObjectOfType<SpawnMonsterController>().GetComponent<SpawnMonsterController>();
        _farmSelectorController = FindObjectOfType<FarmSelectorController>().GetComponent<FarmSelectorController>();
        
        // Colliders start solid; only a drop in OnMouseUp makes this one a trigger for the join
        // window.
        GetComponentInChildren<Collider2D>().isTrigger = false;
        canJoin = false;
    }

    void Start()
    {
        // An empty sequence is created first so OnDestroy always has one to kill, even if no
        // transfer ran.
        init = DOTween.Sequence();

        if (changingFarm) { return; }
        StartCoroutine(MonsterMovement3()); 
        // GetScreenLimits is called before AssignBoardMeasures copies the controller's limit
        // fields.
        _spawnMonsterController.GetScreenLimits(area);
        AssignBoardMeasures();

        ourContainer = transform.parent.gameObject;

        transform.Find("MonsterImage").transform.Find("Image").GetComponent<SpriteRenderer>().sortingOrder = 0;
    }

    /// <summary>
    /// Loads the limits for the area and moves the monster under the Monsters child of that farm
    /// centre's parent. An area outside 1 to 4 keeps the current parent, which still becomes
    /// ourContainer.
    /// </summary>
    void AssignAreas(int area)
    {
        _spawnMonsterController.GetScreenLimits(area);
        AssignBoardMeasures();
        if(area == 1)
        {
            transform.parent = _spawnMonsterController.CenterFarm01.parent.Find("Monsters");
        }else if(area == 2)
        {
            transform.parent = _spawnMonsterController.CenterFarm02.parent.Find("Monsters");
        }else if (area ==3)
        {
            transform.parent = _spawnMonsterController.CenterFarm03.parent.Find("Monsters");
        }else if(area == 4)
        {
            transform.parent = _spawnMonsterController.CenterFarm04.parent.Find("Monsters");
        }

        ourContainer = transform.parent.gameObject;
    }
    
    /// <summary>
    /// Ids 6 to 10 walk to farm 02's centre, 11 to 15 to farm 03's and 16 and up to farm 04's; ids
    /// below 6 stay put. The walk always takes 2 seconds.
    /// </summary>
    void CheckIfMustChangeArea()
    {
        if(id >=6 && id < 11)
        {
            changingFarm = true;
            float time = 2f;
            init = DOTween.Sequence();

            // The badge is lit only for a first-time monster, and clearing monsterJustDiscovered
            // means one discovery lights it once.
            if (firstTime && _farmSceneController.monsterJustDiscovered)
            {
                _farmSceneController.enableNewBadgeNextFarm = true;
                _farmSelectorController.newBadgeNextFarmImage.gameObject.SetActive(true);
                _farmSceneController.monsterJustDiscovered = false;
            }

            init.Append(transform.DOLocalMove(_spawnMonsterController.CenterFarm02.localPosition, time, false));

            // Wandering starts only after the two-second walk ends, and changingFarm is cleared at
            // the same moment.
            init.OnComplete(() =>
            {
                StartCoroutine(MonsterMovement3());
                changingFarm = false;
                Debug.Log("completed");
            });
        }else if(id >=11 && id < 16)
        {
            // Same steps as the 6 to 10 branch, aimed at farm 03's centre.
            changingFarm = true;
            float time = 2f;
            init = DOTween.Sequence();

            if (firstTime && _farmSceneController.monsterJustDiscovered)
            {
                _farmSceneController.enableNewBadgeNextFarm = true;
                _farmSelectorController.newBadgeNextFarmImage.gameObject.SetActive(true);
                _farmSceneController.monsterJustDiscovered = false;
            }

            init.Append(transform.DOLocalMove(_spawnMonsterController.CenterFarm03.localPosition, time, false));

            init.OnComplete(() =>
            {
                StartCoroutine(MonsterMovement3());
                changingFarm = false;
                Debug.Log("completed");
            });
        }else if(id >=16)
        {
            changingFarm = true;
            float time = 2f;
            init = DOTween.Sequence();

            if (firstTime && _farmSceneController.monsterJustDiscovered)
            {
                _farmSceneController.enableNewBadgeNextFarm = true;
                _farmSelectorController.newBadgeNextFarmImage.gameObject.SetActive(true);
                _farmSceneController.monsterJustDiscovered = false;
            }

            init.Append(transform.DOLocalMove(_spawnMonsterController.CenterFarm04.localPosition, time, false));

            init.OnComplete(() =>
            {
                StartCoroutine(MonsterMovement3());
                changingFarm = false;
                Debug.Log("completed");
            });
        }
    }

    /// <summary>
    /// Copies the limits last computed in SpawnMonsterController, so GetScreenLimits for the wanted
    /// area runs first, as in Start and AssignAreas.
    /// </summary>
    public void AssignBoardMeasures()
    {
        minX = _spawnMonsterController.minX;
        minY = _spawnMonsterController.minY;
        maxY = _spawnMonsterController.maxY;
        maxX = _spawnMonsterController.maxX;
    }

    /// <summary>
    /// Called right after instantiation. It stores the data, sets MonsterImage above its inner
    /// Image and joins the area's container; unless loadingFarm is true, it may also start a farm
    /// transfer by id.
    /// </summary>
    public void CreateMonster(int id, int area, string nameKey, string imageName, bool loadingFarm = false)
    {
        this.id = id;
        this.area = area;
        this.nameKey = nameKey;
        this.imageName = imageName;

        transform.Find("MonsterImage").GetComponent<SpriteRenderer>().sortingOrder = 2;
        transform.Find("MonsterImage").Find("Image").GetComponent<SpriteRenderer>().sortingOrder = 1;

        AssignAreas(area);

        if (!loadingFarm)
        {
            CheckIfMustChangeArea();
        }
    }

    /// <summary>
    /// Checks that the collider's half-extents fit inside the limits, using the first of box,
    /// circle, capsule or polygon found; with none, the point itself is tested. Example: a box 2 by
    /// 1 with limits x 0 to 5 and y 0 to 3 passes for x 1 to 4 and y 0.5 to 2.5.
    /// </summary>
    public bool IsInside(Vector3 position)
    { 
        float colliderWidth = 0;
        float colliderHeight = 0;        

        if (GetComponent<BoxCollider2D>() != null)
        {
            colliderWidth = GetComponent<BoxCollider2D>().size.x / 2;
            colliderHeight = GetComponent<BoxCollider2D>().size.y / 2;
        }
        else if (GetComponent<CircleCollider2D>() != null)
        {
            colliderWidth = GetComponent<CircleCollider2D>().radius;
            colliderHeight = colliderWidth;
        }
        else if (GetComponent<CapsuleCollider2D>() != null)
        {
            colliderWidth = GetComponent<CapsuleCollider2D>().size.x / 2;
            colliderHeight = GetComponent<CapsuleCollider2D>().size.y / 2; 
        }
        else if (GetComponent<PolygonCollider2D>() != null)
        {
            // Polygon extents come from world-space bounds, while box and capsule use the
            // collider's own size.
            colliderWidth = GetComponent<PolygonCollider2D>().bounds.size.x / 2;
            colliderHeight = GetComponent<PolygonCollider2D>().bounds.size.y / 2;
        }

        if (position.x + colliderWidth <= maxX && position.x - colliderWidth >= minX )
        {
            if (position.y + colliderHeight <= maxY && position.y - colliderHeight >= minY )
            {
                return true;
            }
        }

        return (false);
    }

    /// <summary>
    /// Ignored during a bounce-back; otherwise wandering stops because possible is cleared and the
    /// current move is killed.
    /// </summary>
    void OnMouseDown()
    {
        if(goingBackArea) { return; }
        
        currentZ = transform.localPosition.z;
        possible = false;
        slimeMovement.Kill(false);

        // Every monster in the same container loses its join window and every child's collider
        // turns solid, so only the monster dropped next can trigger a pairing.
        for (int i =0; i < ourContainer.transform.childCount; i++)
        {
            if(ourContainer.transform.GetChild(i).GetComponent<MonsterBehaviour>() != null)
            {
                ourContainer.transform.GetChild(i).GetComponent<MonsterBehaviour>().canJoin = false;
            }
                    
            ourContainer.transform.GetChild(i).GetComponent<Collider2D>().isTrigger = false;
        }

        // Example: a monster at screen (300, 200) pressed with the pointer at (310, 190) gives
        // posX 10 and posY -10.
        dist = Camera.main.WorldToScreenPoint(transform.position);
        posX = Input.mousePosition.x - dist.x;
        posY = Input.mousePosition.y - dist.y;
    }

    void OnMouseDrag()
    {
        if (goingBackArea || pairing) { return; }
        possible = false;
        
        slimeMovement.Kill(false);
        
        // Pointer minus the press offset, at depth currentZ, converted back to world space.
        Vector3 currentPos = new Vector3(Input.mousePosition.x - posX, Input.mousePosition.y - posY, currentZ);
        Vector3 wp = Camera.main.ScreenToWorldPoint(currentPos);

        transform.Find("MonsterImage").GetComponent<SpriteRenderer>().sortingOrder = 4;

        // The test uses the position before this frame's move, so the monster can step past the
        // limits once before the next drag frame sends it back.
        if (IsInside(transform.localPosition))
        { 
            transform.position = wp;                
        }
        else
        {
            transform.Find("MonsterImage").GetComponent<SpriteRenderer>().sortingOrder = 2;
            
            // canDrag false makes the next release only re-arm dragging, with no join window.
            slimeMovement.Kill();
            goingBackArea = true;
            possible = false;
            canDrag = false;
            float time = 0;   
            Vector3 objectiveLocalPosition = new Vector3(0, 0, 0);
            Vector3 myPosition = new Vector3(0, 0, 0);
            Vector3 direction = new Vector3(0, 0, 0);

            switch (area)
            {
                case 1:
                    objectiveLocalPosition = _spawnMonsterController.CenterFarm01.localPosition;
                    direction = objectiveLocalPosition - transform.localPosition;
                    time = Random.Range(2f, 4f);
                    // The target is direction.normalized scaled by 0.5 to 7 from the container's
                    // local origin, not from the current position. Example: a monster at (10, 0)
                    // with the centre at the origin, both z 0, gets a target between (-7, 0) and
                    // (-0.5, 0). Completion re-enables wandering.
                    transform.DOLocalMove(direction.normalized * Random.Range(0.5f, 7), time,false).OnComplete(()=> { goingBackArea = false;
                        possible = true; });
                    break;
                case 2:
                    objectiveLocalPosition = _spawnMonsterController.CenterFarm02.localPosition;
                    direction = objectiveLocalPosition - transform.localPosition;
                    time = Random.Range(2f, 4f);
                    transform.DOLocalMove(direction.normalized * Random.Range(0.5f, 7), time, false).OnComplete(() =>
                    {
                        goingBackArea = false;
                        possible = true;
                    });
                    break;
                case 3:
                    objectiveLocalPosition = _spawnMonsterController.CenterFarm03.localPosition;
                    direction = objectiveLocalPosition - transform.localPosition;
                    time = Random.Range(2f, 4f);
                    transform.DOLocalMove(direction.normalized * Random.Range(0.5f, 7), time, false).OnComplete(() =>
                    {
                        goingBackArea = false;
                        possible = true;
                    });
                    break;
                case 4:
                    objectiveLocalPosition = _spawnMonsterController.CenterFarm04.localPosition;
                    direction = objectiveLocalPosition - transform.localPosition;
                    time = Random.Range(2f, 4f);
                    transform.DOLocalMove(direction.normalized * Random.Range(0.5f, 7), time, false).OnComplete(() =>
                    {
                        goingBackArea = false;
                        possible = true;
                    });
                    break;
            }
        }
    }

    /// <summary>
    /// A release after a bounce-back only resets canDrag. A normal drop turns the collider into a
    /// trigger and opens a 0.5-second join window, which setCanJoinFalse later closes.
    /// </summary>
    void OnMouseUp()
    {
        if (goingBackArea || pairing) { return; }
        transform.Find("MonsterImage").GetComponent<SpriteRenderer>().sortingOrder = 2;

        if (!canDrag)
        {
            canDrag = true;
            return;
        }else
        {
            possible = true;
            GetComponent<Collider2D>().isTrigger = true;
            canJoin = true;
            StartCoroutine(setCanJoinFalse());
        }
    }

    /// <summary>
    /// Only a monster with an open join window asks for a pairing, passing itself first and the
    /// touched monster second. Once a pairing is accepted the window closes, so one drop pairs
    /// once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(!canJoin) { return; }
        if(other.gameObject.GetComponent<MonsterBehaviour>() != null)
        {
            bool accepted = _farmSceneController.PairTwoMonsters(this.gameObject.GetComponent<MonsterBehaviour>(), other.GetComponent<MonsterBehaviour>());
            
            if (accepted)
            {
                GetComponent<Collider2D>().isTrigger = false;
                canJoin = false;
            }
        }
    }

    IEnumerator setCanJoinFalse()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<Collider2D>().isTrigger = false;
        canJoin = false;
    }

    /// <summary>
    /// Clears canJoin on every other child of the container; each child must carry a
    /// MonsterBehaviour, since the result is used directly.
    /// </summary>
    void HandleOthersCanJoin()
    {

        for (int i = 0; i < ourContainer.transform.childCount; i++)
        {
            if (ourContainer.transform.GetChild(i).GetComponent<MonsterBehaviour>() != this)
            {
                ourContainer.transform.GetChild(i).GetComponent<MonsterBehaviour>().canJoin = false;
            }
        }
    }

    /// <summary>
    /// Runs once per frame until pairing is set.
    /// </summary>
    public IEnumerator MonsterMovement3()
    {
        while (!pairing)
        {
            // z follows y/100, so y 250 gives z 2.5 and depth tracks height on the board.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y / 100);
            if (possible)
            {
                float distance = 0;
                // Cleared at once so no second target is picked while this one is being sought or
                // travelled.
                possible = false;
                Vector2 targetPosition;
                do
                {
                    
                    // Samples random spawn positions in the area, one per frame, until one fits
                    // this monster's collider inside the limits.
                    do
                    {                        
                        targetPosition = _spawnMonsterController.GetRandomSpawnPosition(area);
                        targetPosition.Set(targetPosition.x, targetPosition.y);
                        Debug.Log(targetPosition);
                        float timeWait = Random.Range(2f, 6f); 
                        float timeToGo = Random.Range(3f, 6f); 
                        distance = Vector3.Distance(new Vector3(transform.localPosition.x, transform.localPosition.y, 0), targetPosition);
                        yield return null;
                    } while (!IsInside(targetPosition));
                }while(distance > _farmSceneController.maxSlimesMovementDistance && (!possible && !pairing));

                slimeMovement = DOTween.Sequence();
                Vector3 objectiveLocalPosition = new Vector3(targetPosition.x, targetPosition.y, transform.localPosition.z);
                // Duration is distance over slimesMovementSpeed, so 6 units at speed 2 takes 3
                // seconds and the speed stays constant; the target keeps the current z.
                slimeMovement.Append(transform.DOLocalMove(objectiveLocalPosition, distance / _farmSceneController.slimesMovementSpeed, false));

                // Setting possible on arrival lets the next loop pass choose a new target.
                slimeMovement.OnComplete(() =>
                {
                    slimeMovement.Kill(false);
                    possible = true;
                });
            }
            yield return null;
        }
    }

    /// <summary>
    /// Kills both sequences so their completion callbacks don't run on a destroyed monster.
    /// </summary>
    void OnDestroy()
    {
        init.Kill(false);
        slimeMovement.Kill(false);
    }

    /// <summary>
    /// While pairing is set, every frame kills the tweens targeting this component and the wander
    /// sequence.
    /// </summary>
    private void Update()
    {
        if (pairing)
        {
            this.DOKill(false);
            slimeMovement.Kill(false);
            StopCoroutine(MonsterMovement3());
        }
    }
}
