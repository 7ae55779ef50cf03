/*
 * An egg that opens on a press and release. It plays the open animation and sound, then after 0.75
 * seconds spawns the monster prefab from GetData at its own spot and initialises it with
 * CreateMonster. It then records the find in PlayerController's discovered list, destroys itself
 * and saves. A first find also fills the prize icon, shows the reward popup and updates the farm
 * selector. GetData has to be called before the egg is tapped, and Update keeps z at y/100 as
 * monsters do.
 */
using DG.Tweening;
using EazyTools.SoundManager;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MonsterBoxBehaviour : MonoBehaviour
{
    FarmSelectorController _farmSelectorController;
    FarmSceneController _farmSceneController;
    SpawnMonsterController _spawnMonsterController;

    bool click;
    /// <summary>
    /// Set on the first open; all later presses and releases are ignored, so an egg opens once.
    /// </summary>
    bool eggOpened;
    Monster monster;
    GameObject monsterToSpawn;

    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    private void Awake()
    {
        _farmSelectorController = FindObjectOfType<FarmSelectorController>();
        _farmSceneController = FindObjectOfType<FarmSceneController>();
        _spawnMonsterController = FindObjectOfType<SpawnMonsterController>();
    }

    void Start()
    {

        this.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle";
        Vector3 currentPosition = transform.localPosition;
        currentPosition.Set(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y / 100);
    }


    /// <summary>
    /// Always reads spawnLimits01's rect, whatever area the egg belongs to.
    /// </summary>
    public void AssignBoardMeasures()
    {
        minX = _spawnMonsterController.spawnLimits01.rect.xMin;
        maxX = _spawnMonsterController.spawnLimits01.rect.xMax;
        minY = _spawnMonsterController.spawnLimits01.rect.yMin;
        maxY = _spawnMonsterController.spawnLimits01.rect.yMax;
    }

    /// <summary>
    /// Only a polygon collider widens the test; without one, the point itself must lie within the
    /// limits.
    /// </summary>
    public bool IsEggInside(Vector3 position)
    {
        float colliderWidth = 0;
        float colliderHeight = 0;

        if (GetComponent<PolygonCollider2D>() != null)
        {
            colliderWidth = GetComponent<PolygonCollider2D>().bounds.size.x / 2;
            colliderHeight = GetComponent<PolygonCollider2D>().bounds.size.y / 2;
        }

        if (position.x + colliderWidth <= maxX && position.x - colliderWidth >= minX)
        {
            if (position.y + colliderHeight <= maxY && position.y - colliderHeight >= minY)
            {                
                return true;
            }
        }

        return (false);
    }

    void OnMouseDown()
    {
        if (eggOpened) { return; }

        click = true;
    }

    void OnMouseUp()
    {
        if (eggOpened) { return; }
        if (click)
        {
            eggOpened = true;
            SoundManager.I.PlaySound(AudioController.I.sfxEggOpen);
            Sequence s = DOTween.Sequence();                       
            this.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "open";
            this.GetComponent<Spine.Unity.SkeletonAnimation>().loop = false;
            // The interval gives the non-looping open animation time to play before the monster
            // appears.
            s.AppendInterval(.75f);

            s.OnComplete(() =>
            {
                GameObject go = Instantiate(monsterToSpawn);
                go.transform.DOPunchScale(new Vector3(1,1, 1) * .3f, .5f, 5,2);
                // The monster takes the egg's parent and local position before CreateMonster moves
                // it to its area's container.
                go.transform.parent = this.transform.parent;
                go.transform.localPosition = this.transform.localPosition;
                go.GetComponent<MonsterBehaviour>().CreateMonster(monster.id, monster.area, monster.nameKey, monster.imageName, false);

                bool monsterExists = false;

                // The loop does not stop at a match, so every entry with this id has both counts
                // raised.
                for (int i = 0; i < PlayerController.I.discoveredMonsters.Count; i++)
                {
                    if(PlayerController.I.discoveredMonsters[i].id == monster.id)
                    {
                        monsterExists = true;
                        PlayerController.I.discoveredMonsters[i].currentAmount++;
                        PlayerController.I.discoveredMonsters[i].totalTimesAmount++;
                    }
                }

                // A first find starts both counts at 1 and stamps the current local time.
                if (!monsterExists)
                {
                    DiscoveredMonster monsterToSave = new DiscoveredMonster();
                    monsterToSave.id = monster.id;
                    monsterToSave.currentAmount = 1;
                    monsterToSave.totalTimesAmount = 1;
                    Debug.Log(DateTime.Now);
                    monsterToSave.discoveredDate = DateTime.Now;
                    PlayerController.I.discoveredMonsters.Add(monsterToSave);
                    // Prize slots and the monster list are both indexed id - 1.
                    _farmSceneController.monsterPrizesContainer.transform.GetChild(monsterToSave.id - 1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Farm/Monsters/icons/color/" + FarmController.I.monsters[monsterToSave.id - 1].imageName);
                    _farmSceneController.ShowRewardPopup(monsterToSave.id - 1);
                    _farmSelectorController.HandleFarmsNotEmpty();
                }

                // The egg is destroyed before the save runs, inside the same callback.
                Destroy(gameObject);                
                GC.I().Save();
            });

        }
        click = false;
       
    }

    public void GetData(Monster monster, GameObject monsterToSpawn)
    {
        this.monster = monster;
        this.monsterToSpawn = monsterToSpawn;
    }

    private void Update()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.y / 100);
    }
}
