/*
 * Runs a farm's monster spawning. Start reads the farm's spawn time and capacity and tries to
 * re-create each monster the player owns inside its area. If the player owns none, it drops a box
 * at area 1's centre. A coroutine then fills a progress bar over spawnTime and tries to spawn a
 * box each cycle. Spawns are counted against capacity through the per-area lists on the
 * FarmSelectorController, and each successful spawn saves the game. ReduceSpawnTimeHalf halves
 * spawnTime for a given duration while looping DOTween animations play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SpawnMonsterController : MonoBehaviour
{
    /// <summary>
    /// Farm data read in Start; the source of spawnTime and capacity.
    /// </summary>
    private FarmObject farm;
    /// <summary>
    /// Overwritten from the farm in Start; each area list may hold at most this many monsters.
    /// </summary>
    public int capacity;

    //time data
    public float spawnTime;

    //monsters spawned data
    private int
        currentNumberMonsters;

    /// <summary>
    /// Prefab chosen by SpawnBox for the rolled level and handed to the box.
    /// </summary>
    public GameObject monsterToSpawn;

    public GameObject box;

    //scenes data
    private FarmSceneController _farmSceneController;

    /// <summary>
    /// Holds the lists that say which area each monster belongs to.
    /// </summary>
    private FarmSelectorController
        _farmSelectorController; // contiene las listas que dicen a qué área pertenece cada monstruo

    //spawn limits

    public float minX;
    /// <summary>
    /// minX, minY, maxX and maxY are rewritten by GetScreenLimits with the rect of the last area
    /// asked for, so they hold one area's limits at a time.
    /// </summary>
    public float minY;

    public float maxX;
    public float maxY;

    //farm centers and limits
    public Transform CenterFarm01;
    public Transform CenterFarm02;
    public Transform CenterFarm03;
    public Transform CenterFarm04;

    public Transform LimitFarm01;
    public Transform LimitFarm02;
    public Transform LimitFarm03;
    public Transform LimitFarm04;


    /// <summary>
    /// Rects in their own local space; their centre and size bound random positions for areas 1 to
    /// 4.
    /// </summary>
    public RectTransform spawnLimits01;
    public RectTransform spawnLimits02;
    public RectTransform spawnLimits03;
    public RectTransform spawnLimits04;
    
    //spawn time ui
    public Image timeLeftSpawn;

    //x2
    public Image shineBar;
    /// <summary>
    /// Looping tweens created by StartX2Sequence and killed by StopX2Sequence.
    /// </summary>
    public Sequence x2Animation;
    public Sequence barx2Animation;
    
    public GameObject spawnTimeContainer;
    public Sequence containerAnimation;

    public Text X2Text;
    public SpriteRenderer x2Image;
    public Sequence textX2Animation;
    /// <summary>
    /// Chance that each level roll in SpawnBox stops, which makes it the chance of level 1. With
    /// 0.8, level 1 is 80 percent, level 2 is 16 percent and level 3 is 3.2 percent.
    /// </summary>
    [Range(0f, 1f)]
    public float probabilityLevel1 = 0.8f;
    /// <summary>
    /// Number of rolls before giving up; if every roll fails, the level becomes maxSlimeLevel + 1.
    /// </summary>
    public int maxSlimeLevel = 18;


    private void Awake()
    {
        // Awake runs before Start, so both references exist when Start reads the farm.
        // FarmSceneController must sit on the same GameObject.
        _farmSceneController = GetComponent<FarmSceneController>();

        _farmSelectorController = FindObjectOfType<FarmSelectorController>();
    }

    private void Start()
    {
        shineBar.enabled = false;
        x2Image.enabled = false;

        // The total owned is taken before anything spawns and only decides the starting box below.
        GetCurrentNumberMonstersSpawned();

        // Order matters: GetFarm must run before GetSpawnTime and GetCapacity, and
        // SpawnMonstersScreen needs capacity for its limit checks.
        GetFarm();

        GetSpawnTime();

        GetCapacity();

        SpawnMonstersScreen();

        timeLeftSpawn.fillAmount = 0;

        // With no monsters owned, a box is placed at area 1's centre at once instead of after a
        // full timer cycle.
        if (currentNumberMonsters == 0)
        {
            SpawnBox(true);
        }


        // The timer coroutine loops for as long as this component runs.
        StartCoroutine(HandleSpawnBasicMonster());
    }

    private void Update()
    {
    }

    private void GetCurrentNumberMonstersSpawned()
    {
        // Adds to the field without resetting it; it is only called from Start.
        for (var i = 0; i < Singleton<PlayerController>.I.discoveredMonsters.Count; i++)
            currentNumberMonsters += Singleton<PlayerController>.I.discoveredMonsters[i].currentAmount;
    }

    private void SpawnMonstersScreen()
    {
        for (var i = 0; i < Singleton<PlayerController>.I.discoveredMonsters.Count; i++)
        for (var j = 0; j < Singleton<PlayerController>.I.discoveredMonsters[i].currentAmount; j++)
        {
            // Each owned copy is looked up by id and spawned with loadingFarm true, which
            // re-places it inside its area. SpawnMonster skips copies beyond capacity, and every
            // spawn saves the game.
            var newMonster =
                Singleton<FarmController>.I.GetMonsterById(Singleton<PlayerController>.I.discoveredMonsters[i].id);
            var pos = new Vector3();
            pos = GetRandomSpawnPosition(newMonster.area);

            SpawnMonster(pos, newMonster, false, true);
        }
    }

    private void GetFarm()
    {
        farm = _farmSceneController.currentFarm;
    }

    private void GetSpawnTime()
    {
        spawnTime = farm.timeSpawn;
    }

    private void GetCapacity()
    {
        capacity = farm.capacity;
    }

    private void SpawnBox(bool init = false)
    {
        // Only area 1's list is checked because boxes are placed in area 1. At capacity no box is
        // made, and the bar keeps its fill until the coroutine resets it.
        if (_farmSelectorController.monstersArea1.Count + 1 > capacity)
            return;

        timeLeftSpawn.fillAmount = 0;
        
        int k;

        // Geometric roll: each pass stops with probabilityLevel1, so k counts failures before the
        // first success. Example with 0.8: Random.value 0.9 fails (k becomes 1), then 0.3 passes,
        // giving level 2.
        for (k = 0; k < maxSlimeLevel; k++)
        {
            if (Random.value <= probabilityLevel1)
            {
                break;
            }
        }
        int actualLevel = k + 1;
            
        Debug.Log("Spawning monster " + actualLevel);

        // monsters is indexed by k, which is the level minus one. If every roll fails, k equals
        // maxSlimeLevel, so the list needs maxSlimeLevel + 1 entries and a Monster prefab for that
        // level.
        var newMonster = Singleton<FarmController>.I.monsters[k];

        monsterToSpawn = Resources.Load<GameObject>("Prefabs/Farm/Monsters/Monster" + actualLevel);
        
        var pos = new Vector3();
        pos = GetRandomSpawnPosition(1);

        pos.Set(pos.x, pos.y, 0);

        // The rolled monster joins area 1's list now, so the box already counts against capacity.
        _farmSelectorController.monstersArea1.Add(newMonster);


        // The box goes under the Monsters child of area 1's centre parent; its first position is
        // replaced below.
        var boxController = Instantiate(box, pos, Quaternion.identity,
            CenterFarm01.parent.Find("Monsters").transform);
        boxController.GetComponent<MonsterBoxBehaviour>().GetData(newMonster, monsterToSpawn);
        var transformposition = boxController.transform.localPosition;
        transformposition.Set(boxController.transform.localPosition.x, boxController.transform.localPosition.y,
            boxController.transform.localPosition.y / 100);

        // Board measures are set before the placement loop that tests IsEggInside.
        boxController.GetComponent<MonsterBoxBehaviour>().AssignBoardMeasures();

        // Normal spawns retry random area-1 positions until IsEggInside accepts one, with no retry
        // cap. The starting box goes straight to CenterFarm01's local position.
        if (!init)
            do
            {
                boxController.transform.localPosition = GetRandomSpawnPosition(1);
            } while (!boxController.GetComponent<MonsterBoxBehaviour>()
                         .IsEggInside(boxController.transform.localPosition));
        else
            boxController.transform.localPosition = CenterFarm01.transform.localPosition;
        
        GC.I().Save();
    }

    public void SpawnMonster(Vector3 pos, Monster newMonster, bool firstTime, bool loadingFarm)
    {
        // Capacity is checked against the list for the data's area. Areas outside 1 to 4 are not
        // checked here and are not added to any list below.
        switch (newMonster.area)
        {
            case 1:
                if (_farmSelectorController.monstersArea1.Count + 1 > capacity)
                    return;
                break;

            case 2:
                Debug.Log("Añadimos un monstruo al area 2");
                if (_farmSelectorController.monstersArea2.Count + 1 > capacity)
                    return;
                break;

            case 3:
                if (_farmSelectorController.monstersArea3.Count + 1 > capacity)
                    return;
                break;

            case 4:
                if (_farmSelectorController.monstersArea4.Count + 1 > capacity)
                    return;
                break;
        }

        var monster =
            Instantiate(Resources.Load<GameObject>("Prefabs/Farm/Monsters/Monster" + newMonster.id));
        // Punches the scale by 0.3 over 0.5 s with vibrato 5 and elasticity 2.
        monster.transform.DOPunchScale(Vector3.one * 0.3f, 0.5f, 5, 2f);
        monster.GetComponent<MonsterBehaviour>().firstTime = firstTime;

        // The two branches differ only in order: loading calls CreateMonster with the extra true
        // before placing, while a new spawn places first.
        if (loadingFarm)
        {
            Debug.Log("loadingFarm = true");
            monster.GetComponent<MonsterBehaviour>()
                .CreateMonster(newMonster.id, newMonster.area, newMonster.nameKey, newMonster.imageName, true);
            monster.transform.localPosition = pos;
        }
        else
        {
            Debug.Log("loadingFarm = false");
            monster.transform.localPosition = pos;
            monster.GetComponent<MonsterBehaviour>()
                .CreateMonster(newMonster.id, newMonster.area, newMonster.nameKey, newMonster.imageName);
        }

        // When loading, the pos passed in is overwritten, so only newly created monsters keep the
        // caller's position.
        if (loadingFarm)
            switch (monster.GetComponent<MonsterBehaviour>().area)
            {
                // The block was written by hand so area borders are computed correctly while the
                // farm loads. Each case reads the area limits and board measures before retrying
                // positions until IsInside passes. None of the retry loops has a cap.
                case 1: // MEGA BLOQUE PUESTO A MANIVELA PARA QUE EN EL LOADING FARM CALCYULE BIEN LAS FRONTERAS
                    GetScreenLimits(1);
                    monster.GetComponent<MonsterBehaviour>().AssignBoardMeasures();
                    do
                    {
                        monster.transform.localPosition = GetRandomSpawnPosition(1);
                    } while (!monster.GetComponent<MonsterBehaviour>().IsInside(monster.transform.localPosition));

                    break;

                case 2:
                    GetScreenLimits(2);
                    monster.GetComponent<MonsterBehaviour>().AssignBoardMeasures();
                    do
                    {
                        monster.transform.localPosition = GetRandomSpawnPosition(2);
                    } while (!monster.GetComponent<MonsterBehaviour>().IsInside(monster.transform.localPosition));

                    break;

                case 3:
                    GetScreenLimits(3);
                    monster.GetComponent<MonsterBehaviour>().AssignBoardMeasures();
                    do
                    {
                        monster.transform.localPosition = GetRandomSpawnPosition(3);
                    } while (!monster.GetComponent<MonsterBehaviour>().IsInside(monster.transform.localPosition));

                    break;

                case 4:
                    GetScreenLimits(4);
                    monster.GetComponent<MonsterBehaviour>().AssignBoardMeasures();
                    do
                    {
                        monster.transform.localPosition = GetRandomSpawnPosition(4);
                    } while (!monster.GetComponent<MonsterBehaviour>().IsInside(monster.transform.localPosition));

                    break;
            }


        // The list is chosen from MonsterBehaviour.area, set by CreateMonster, while the capacity
        // check above used newMonster.area.
        switch (monster.GetComponent<MonsterBehaviour>().area)
        {
            case 1:
                _farmSelectorController.monstersArea1.Add(newMonster);
                break;

            case 2:
                _farmSelectorController.monstersArea2.Add(newMonster);
                break;

            case 3:
                _farmSelectorController.monstersArea3.Add(newMonster);
                break;

            case 4:
                _farmSelectorController.monstersArea4.Add(newMonster);
                break;
        }

        // Runs after every spawn that got past the capacity check, followed by a save.
        _farmSelectorController.HandleFarmsNotEmpty();
        
        GC.I().Save();
    }

    /// <summary>
    /// Returns a point from Util.RandomPointInRect in the area rect's local space; an unknown area
    /// returns the zero vector. It also calls GetScreenLimits, so the min and max fields change as
    /// a side effect.
    /// </summary>
    public Vector3 GetRandomSpawnPosition(int area)
    {
        var pos = new Vector3();
        switch (area)
        {
            case 1:
                pos = Util.RandomPointInRect(spawnLimits01.rect.center, spawnLimits01.rect.size);
                break;

            case 2:
                pos = Util.RandomPointInRect(spawnLimits02.rect.center, spawnLimits02.rect.size);
                break;

            case 3:
                pos = Util.RandomPointInRect(spawnLimits03.rect.center, spawnLimits03.rect.size);
                break;

            case 4:
                pos = Util.RandomPointInRect(spawnLimits04.rect.center, spawnLimits04.rect.size);
                break;
        }

        GetScreenLimits(area);

        return pos;
    }

    public void GetScreenLimits(int area)
    {
        // Copies the area rect's edges into minX, maxX, minY and maxY; an unknown area leaves them
        // as they were.
        switch (area)
        {
            case 1:
                minX = spawnLimits01.rect.xMin;
                maxX = spawnLimits01.rect.xMax;
                minY = spawnLimits01.rect.yMin;
                maxY = spawnLimits01.rect.yMax;
                break;

            case 2:
                minX = spawnLimits02.rect.xMin;
                maxX = spawnLimits02.rect.xMax;
                minY = spawnLimits02.rect.yMin;
                maxY = spawnLimits02.rect.yMax;
                break;

            case 3:
                minX = spawnLimits03.rect.xMin;
                maxX = spawnLimits03.rect.xMax;
                minY = spawnLimits03.rect.yMin;
                maxY = spawnLimits03.rect.yMax;
                break;

            case 4:
                minX = spawnLimits04.rect.xMin;
                maxX = spawnLimits04.rect.xMax;
                minY = spawnLimits04.rect.yMin;
                maxY = spawnLimits04.rect.yMax;
                break;
        }
    }

    /// <summary>
    /// The argument is how long, in seconds, the halved time lasts, not an amount to subtract.
    /// </summary>
    public void ReduceSpawnTimeHalf(float time)
    {
        StartCoroutine(HandleSpawnTimeReduction(time));
    }

    private IEnumerator HandleSpawnBasicMonster()
    {
        while (true)
        {
            var currentTime = 0f;
            timeLeftSpawn.fillAmount = 0;

            // spawnTime is read on every frame, so a change mid-cycle takes effect at once.
            // Example: spawnTime 60 with 40 s elapsed is halved to 30. currentTime already exceeds
            // 30, so the box is tried on the next frame.
            while (currentTime <= spawnTime)
            {
                currentTime += Time.deltaTime;
                // The fill rises from 0 toward 1 over spawnTime seconds of scaled time.
                timeLeftSpawn.fillAmount = currentTime / spawnTime;
                yield return null;
            }

            // A box is tried after each full cycle; at capacity SpawnBox returns early and the
            // next cycle starts anyway.
            SpawnBox();
            yield return null;
        }
    }

    private IEnumerator HandleSpawnTimeReduction(float time)
    {
        // The X2 button stays non-interactable, showing its disabled sprite, until the reduction
        // ends.
        _farmSceneController.X2Button.interactable = false;
        _farmSceneController.X2Button.image.sprite = _farmSceneController.X2ButtonDisabled;
        
        // Halving and later doubling restores the value only if nothing else changed spawnTime in
        // between.
        spawnTime /= 2;
        StartX2Sequence();
        // WaitForSeconds uses scaled time, so a zero time scale also holds the boost.
        yield return new WaitForSeconds(time);
        spawnTime *= 2;
        StopX2Sequence();
        
        _farmSceneController.X2Button.interactable = true;
        _farmSceneController.X2Button.image.sprite = _farmSceneController.X2ButtonEnabled;
    }


    public void StartX2Sequence()
    {
        shineBar.enabled = true;
        x2Image.enabled = true;
        // All three sequences loop forever and run until StopX2Sequence kills them. The shine bar
        // pulses from 1 to 1.5 and back each second, the bar flashes between colorBar1 and
        // colorBar2, and the x2 image pulses from 0.6 to 0.8.
        x2Animation = DOTween.Sequence();
        x2Animation.Append(shineBar.transform.DOScale(1.5f, 0.5f));
        x2Animation.Append(shineBar.transform.DOScale(1f, 0.5f));
        x2Animation.SetLoops(-1);

        barx2Animation = DOTween.Sequence();
        // The zero-duration first step snaps the bar to colorBar1 at the start of every loop.
        barx2Animation.Append(timeLeftSpawn.DOColor(_farmSceneController.colorBar1, 0f));
        barx2Animation.Append(timeLeftSpawn.DOColor(_farmSceneController.colorBar2, 0.5f));
        barx2Animation.Append(timeLeftSpawn.DOColor(_farmSceneController.colorBar1, 0.5f));
        barx2Animation.SetLoops(-1);

        textX2Animation = DOTween.Sequence();
        textX2Animation.Append(x2Image.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.001f));
        textX2Animation.Append(x2Image.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f));
        textX2Animation.Append(x2Image.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.5f));
        textX2Animation.SetLoops(-1);
    }

    public void StopX2Sequence()
    {
        // Resets the bar colour and hides the x2 visuals so they don't stay in a mid-animation
        // state once the tweens are killed.
        X2Text.transform.localScale = new Vector3(2, 2, 2);
        timeLeftSpawn.color = _farmSceneController.colorBar1;
        shineBar.enabled = false;
        X2Text.enabled = false;
        x2Image.enabled = false;

        x2Animation.Kill();
        barx2Animation.Kill();
        textX2Animation.Kill();
        containerAnimation.Kill();
    }
}
