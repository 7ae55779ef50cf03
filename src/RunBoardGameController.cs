using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds platforms ahead of the runner from pooled prefabs, places coins, rockets and bushes, and
/// holds the difficulty settings.
/// </summary>
public class RunBoardGameController : MonoBehaviour
{
    private RunMiniGameManager runMiniGameManager;

    //Prefabs Platform Type
    public GameObject[] platformsTypeA;

    //Prefabs Bush
    public GameObject[] bushes;

    //List To Save Platforms On Game
    public List<GameObject> platformsOnGame;

    //Parent Platforms GameObject
    public GameObject parentPlatforms;

    //Parent Misc GameObject
    public GameObject parentMisc;

    //Prefab Of Coin
    public GameObject runCoin;

    //Prefab Of Rocket
    public GameObject rocket;

    //Player GameObject
    public GameObject goPlayerCharacter;

    //Top Limit Point
    public GameObject topLimitPoint;

    //Bottom Limit Point
    public GameObject bottomLimitPoint;

    //Middle Platform Point
    public GameObject platformMiddlePoint;

    //Last Platform Instantiated
    GameObject lastInstantiatedPlatform;

    //Define Z Axe From Platform Position
    int zAxisCurrentPlatform;

    //Step By Step Increment In Hard Level
    float minDistance;
    float maxDistance;
    float minHeight;
    float maxHeight;

    int platformNumber;
    int platformQuantity;

    //Max Number Of Platforms On Game - To Save Performance
    int maxPlatformsInGame = 10;

    //Evaluate The Chance Of Creating A Hole Between Platforms
    int[] propabilityofHole = { 20, 25, 30, 35, 40 };
    int indexProbabilityofHole;

    // Awake Before Start
    void Awake()
    {
        //Preload Platforms
        foreach (GameObject platform in platformsTypeA)
        {
            SimplePool.Preload(platform, 10);
        }

        //Preload Coin
        SimplePool.Preload(runCoin, 10);
        initialCoinScale = runCoin. transform.localScale;

        //Preload Rocket
        SimplePool.Preload(rocket, 10);
    }

    Vector3 initialCoinScale;

    // Use this for initialization
    void Start()
    {
        //Get Last Platform At Scene
        lastInstantiatedPlatform = GameObject.Find("Initial Platform");

        //Get ReferenceMinigameManager
        runMiniGameManager = FindObjectOfType<RunMiniGameManager>().GetComponent<RunMiniGameManager>();

        //Set Z Axis
        zAxisCurrentPlatform = -8;

        //Set Start Min and And Max Height To Jump
        minHeight = 1;
       maxHeight = 3.5f;

        //Set Start Min and Max Gap Between Platforms
       minDistance = 3;
        maxDistance = 5;

        //Number Of Platforms Choosed To Create
        platformQuantity = 6;

        //Generate Platforms
        for (int i = 0; i < maxPlatformsInGame; i++)
        {
            // The int Random.Range excludes its maximum, so with 6 this picks 1 to 5 blocks.
            // platformsTypeA must hold at least platformQuantity - 1 prefabs.
            platformNumber = Random.Range(1, platformQuantity);
            GeneratePlatformFromSize(platformNumber);

          
        }

        
    }

    public void RemovePlatformFromArray()
    {
        //Decrement Quantity Of Platforms
        platformQuantity--;

        //Lock Possibility To Generate Only One Bloco Platform
        if (platformQuantity < 3)
        {
            // With the floor at 3, sizes drop to 1 or 2 blocks at most.
            platformQuantity = 3;
        }
    }

    public void SetMoreHoleBetweenPlatforms()
    {
        maxDistance += 1;
    }

    public void SetMoreHeightBetweenPlatforms()
    {
        maxHeight += 1;
    }

    // Update is called once per frame
    void Update()
    {
        //During Minigame Generate Platforms endlessly
        if (runMiniGameManager.GetCurrentMiniGameState() == MiniGameState.Playing)
        {
            // A new platform spawns once the player passes the seventh platform from the newest.
            // This needs at least 7 platforms, and Start creates 10.
            if (goPlayerCharacter.transform.position.x > platformsOnGame[platformsOnGame.Count - 7].transform.position.x)
            {
                platformNumber = Random.Range(1, platformQuantity);

                GeneratePlatformFromSize(platformNumber);
            }

        }
    }

    public void GenerateCoinOverLastPlatform()
    {
        GameObject coin = SimplePool.Spawn(runCoin, runCoin.transform.position, runCoin.transform.rotation);
        coin.transform.SetParent(parentMisc.transform);

        if (coin.transform.localScale == Vector3.zero)
        {
            coin.transform.localScale = initialCoinScale;
            coin.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        }
        
        coin.transform.localPosition = new Vector3(lastInstantiatedPlatform.transform.position.x, lastInstantiatedPlatform.transform.position.y + Random.Range(10, 12), 0);
    }

    public void GenerateRocketOverLastPlatform()
    {
        GameObject newRocket = SimplePool.Spawn(rocket, rocket.transform.position, rocket.transform.rotation);
        newRocket.transform.SetParent(parentMisc.transform);
        newRocket.transform.localPosition = new Vector3(lastInstantiatedPlatform.transform.position.x, lastInstantiatedPlatform.transform.position.y + Random.Range(10, 12), 0);
    }

    //Generate Firk Platform From Number of Blocks
    public void GeneratePlatformFromSize(int numberBlocks)
    {

        //Instantiate Platform
        GameObject newplatform = SimplePool.Spawn(platformsTypeA[numberBlocks - 1], platformsTypeA[numberBlocks - 1].transform.position, platformsTypeA[numberBlocks - 1].transform.rotation);
        newplatform.transform.SetParent(parentPlatforms.transform);

        //Set Position Of New Platform
        newplatform.transform.localPosition = new Vector3(lastInstantiatedPlatform.transform.position.x + GetWidthByPlatform(lastInstantiatedPlatform) / 2 * 2 +
                                                                                 (GetWidthByPlatform(newplatform) / 2 * 2 + GetDistanceBetweenOldAndNewPlatforms()),
                                                                         lastInstantiatedPlatform.transform.position.y + GetHeightNewPlatform(lastInstantiatedPlatform), zAxisCurrentPlatform++);
        //Reset Z Axis
        if (zAxisCurrentPlatform > 0)
        {
            zAxisCurrentPlatform = -8;
        }

        //Is the platform above the topLimitPoint
        if (newplatform.transform.position.y > topLimitPoint.transform.position.y)
        {
            newplatform.transform.position = new Vector3(newplatform.transform.position.x, topLimitPoint.transform.position.y, newplatform.transform.position.z);
        }

        //Is the platform under the BottomLimitPoint
        if (newplatform.transform.position.y < bottomLimitPoint.transform.position.y)
        {
            //Change Position When Less Than Bottom Limit
            newplatform.transform.position = new Vector3(newplatform.transform.position.x, bottomLimitPoint.transform.position.y, newplatform.transform.position.z);
        }

        //Atribute New Platform As Last Platform
        lastInstantiatedPlatform = newplatform;

        //Add Instantiated New Platform On List
        platformsOnGame.Add(newplatform);

        //Check If List > Max Quantity Of Platforms, If Yes Remove First Platform Of List
        if (platformsOnGame.Count > maxPlatformsInGame)
        {
            // Decoration is removed before the despawn, so a reused pooled platform comes back
            // without it.
            RemovePlatformDecoration(platformsOnGame[0]);
            SimplePool.Despawn(platformsOnGame[0]);
            platformsOnGame.RemoveAt(0);
        }

        //Generate Coin On 3 Of 4 Platforms
        int percent20Coin = Random.Range(0, 4);
        if (percent20Coin != 0)
        {
            //Create Coin Over Last Plataform
            GenerateCoinOverLastPlatform();
        }
        else //Otherwise Generate Rocket 1 Of 9 Times
        {
            int percent10Rocket = Random.Range(0, 9);
            if (percent10Rocket == 0)
            {
                //Create Rocket Over Last Plataform
                GenerateRocketOverLastPlatform();
            }
        }

        //Generate Bush 40 Percent
        int percent60bush = Random.Range(0, 100);
        // 60 to 99, so a bush appears on 40 percent of platforms.
        if (percent60bush >= 60)
        {
            // Bushes are instantiated, not pooled. They are parented to the platform and leave
            // with it.
            GameObject newBush = GetBush();
            newBush.transform.SetParent(newplatform.transform);
            newBush.transform.position = new Vector3(Random.Range(newplatform.transform.position.x - ((GetWidthByPlatform(newplatform) / 2)),
                                                         (newplatform.transform.position.x + (GetWidthByPlatform(newplatform) / 2))),
                                                     newplatform.transform.position.y + GetHeightByPlatform(newplatform), newplatform.transform.position.z);
        }

    }

    // Remove If Exists Extra Lights In Platform
    void RemovePlatformDecoration(GameObject platform)
    {
        SpriteRenderer[] sprites = platform.GetComponentsInChildren<SpriteRenderer>();
        // The prefab has three renderers, so a fourth one is the extra decoration.
        if (sprites.Length == 4)
        {
           Destroy(sprites[sprites.Length - 1].transform.gameObject);
        }

    }

    //Get Width Of New Platform
    public float GetWidthByPlatform(GameObject currentPlatform)
    {
        SpriteRenderer[] sprites = currentPlatform.GetComponentsInChildren<SpriteRenderer>();
        // Relies on the prefab's child order, with the platform body third.
        return sprites[2].size.x; // [0] is the luz, [1] border platform, [2] platform
    }

    //Get Height Of New Platform
    public float GetHeightByPlatform(GameObject currentPlatform)
    {
        SpriteRenderer[] sprites = currentPlatform.GetComponentsInChildren<SpriteRenderer>();
        return sprites[2].size.y; // [0] is the luz, [1] border platform, [2] platform
    }

    //Get Distance Between Last And New Platform
    public float GetDistanceBetweenOldAndNewPlatforms()
    {
        //Chance Of Creating A Hole
        int percentHole = Random.Range(0, 100);

        //Default Equal 0
        float distance = 0;

        if (percentHole < propabilityofHole[indexProbabilityofHole])
        {
            // The float Random.Range here may return either bound, so a hole is 3 to 5 units by
            // default. The max grows by 1 per difficulty step.
            distance = Random.Range(minDistance, maxDistance);
        }

        return distance;
    }

    //Difficulty - Increment Chance To Create A Hole
    public void IncrementChanceOfHole()
    {
        indexProbabilityofHole++;

        if (indexProbabilityofHole > 4)
        {
            indexProbabilityofHole = 4;
        }
    }


    //Get Height Of New Platform
    public float GetHeightNewPlatform(GameObject lastPlatform)
    {
        //Define Random Jump Height
        float height = Random.Range(minHeight, maxHeight);

        //Change Height
        if (lastPlatform.transform.position.y <= platformMiddlePoint.transform.position.y)
        {
            return height;
        }
        else
        {
            return -1 * height;
        }
    }

    //Get Random Bush
    public GameObject GetBush()
    {
        //Choose Random Bush
        int value = Random.Range(0, bushes.Length);

        //Instantiate Bush
        GameObject newBush = Instantiate(bushes[value]);

        return newBush;
    }

    public float GetClosetsPlatform()
    {
        // Returns the largest platform x that isn't ahead of the player. If every platform is
        // ahead, this returns the oldest platform's x.
        float closestAxisX = platformsOnGame[0].transform.position.x;

        foreach (GameObject platform in platformsOnGame)
        {
            if (goPlayerCharacter.transform.position.x  >= platform.transform.position.x)
            {
                if (platform.transform.position.x > closestAxisX)
                {
                    closestAxisX = platform.transform.position.x;
                }
            }
        }

        return closestAxisX;
    }


}
