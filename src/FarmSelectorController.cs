/*
 * Pages between the four farm areas of the farm scene. currentFarm is 1-based, while
 * farmsDiscovered and farmContainers are 0-based, so farm n uses index n - 1. Paging scrolls a
 * panel so the chosen container sits at its origin and refreshes the previous and next buttons,
 * which lead only to discovered farms. HandleFarmsNotEmpty unlocks farms from the slimes the
 * player currently owns. The per-area monster lists are created here and trimmed by
 * FarmSceneController when slimes merge.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine.UI;

public class FarmSelectorController : MonoBehaviour
{
    private SpawnMonsterController _spawnMonsterController;
    private FarmSceneController _farmSceneController;

    /// <summary>
    /// Ranges from 1 to 4; paging clamps it and Start resets it to 1.
    /// </summary>
    public int currentFarm = 1;
    /// <summary>
    /// Index 0 is farm 1, set in Start; indices 1 to 3 are set only by HandleFarmsNotEmpty.
    /// </summary>
    public bool[] farmsDiscovered = new bool[4];

    public Button previousButton;
    public Button nextButton;
    public Text currentFarmText;

    public RectTransform scrollPanelRT;

    /// <summary>
    /// Allocated in Awake before any Start runs; FarmSceneController removes two entries per merge.
    /// </summary>
    public List<Monster> monstersArea1;
    public List<Monster> monstersArea2;
    public List<Monster> monstersArea3;
    public List<Monster> monstersArea4;

    public Transform containerMonsters1;
    public Transform containerMonsters2;
    public Transform containerMonsters3;
    public Transform containerMonsters4;

    public GameObject[] farmContainers = new GameObject[4];

    public SpriteRenderer newBadgeNextFarmImage;


    void Awake()
    {

        _spawnMonsterController = FindObjectOfType<SpawnMonsterController>();
        _farmSceneController = FindObjectOfType<FarmSceneController>();

        monstersArea1 = new List<Monster>();
        monstersArea2 = new List<Monster>();
        monstersArea3 = new List<Monster>();
        monstersArea4 = new List<Monster>();

    }

    /// <summary>
    /// Always opens on farm 1 with farm 1 unlocked, then hides or shows the arrows to match.
    /// </summary>
    void Start()
    {
        currentFarm = 1;
        farmsDiscovered[0] = true;
        HandleStatusButtons();
    }

    /// <summary>
    /// Hides the new-farm badge the first time it is used, then steps forward unless already on
    /// farm 4. It scrolls to the new farm and completes any running init tweens of the slimes in
    /// that farm's container, so they appear in their end state.
    /// </summary>
    public void ChangeNextFarm()
    {
        if (_farmSceneController.enableNewBadgeNextFarm)
        {
            newBadgeNextFarmImage.gameObject.SetActive(false);
            _farmSceneController.enableNewBadgeNextFarm = false;
        }

        if (currentFarm != 4)
        {
            currentFarm++;
        }

        // Negating the container's x moves it to the panel origin: a container at x 720 puts the
        // panel at -720, keeping the current y.
        scrollPanelRT.anchoredPosition = new Vector2(-farmContainers[currentFarm - 1].GetComponent<RectTransform>().anchoredPosition.x, scrollPanelRT.anchoredPosition.y);


        HandleStatusButtons();

        currentFarmText.text = currentFarm + "/4";

        switch (currentFarm)
        {
            case 1:
                for (int i = 0; i < containerMonsters1.childCount; i++)
                {
                    if (containerMonsters1.GetChild(i).GetComponent<MonsterBehaviour>().init.IsActive())
                    {
                        containerMonsters1.GetChild(i).GetComponent<MonsterBehaviour>().init.Complete();
                    }
                }

                break;

            case 2:
                for (int i = 0; i < containerMonsters2.childCount; i++)
                {
                    if (containerMonsters2.GetChild(i).GetComponent<MonsterBehaviour>().init.IsActive())
                    {
                        containerMonsters2.GetChild(i).GetComponent<MonsterBehaviour>().init.Complete();
                    }
                }

                break;

            case 3:
                for (int i = 0; i < containerMonsters3.childCount; i++)
                {
                    if (containerMonsters3.GetChild(i).GetComponent<MonsterBehaviour>().init.IsActive())
                    {
                        containerMonsters3.GetChild(i).GetComponent<MonsterBehaviour>().init.Complete();
                    }
                }
                break;

            case 4:
                for (int i = 0; i < containerMonsters4.childCount; i++)
                {
                    if (containerMonsters4.GetChild(i).GetComponent<MonsterBehaviour>().init.IsActive())
                    {
                        containerMonsters4.GetChild(i).GetComponent<MonsterBehaviour>().init.Complete();
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Mirrors ChangeNextFarm, stopping at farm 1; it leaves the badge and slime init tweens
    /// untouched.
    /// </summary>
    public void ChangePreviousFarm()
    {
        if (currentFarm != 1)
        {
            currentFarm--;
        }

        scrollPanelRT.anchoredPosition = new Vector2(-farmContainers[currentFarm - 1].GetComponent<RectTransform>().anchoredPosition.x, scrollPanelRT.anchoredPosition.y);

        HandleStatusButtons();

        currentFarmText.text = currentFarm + "/4";
    }

    /// <summary>
    /// A slime in area n marks every farm from 2 up to n as discovered, so a single slime in area 4
    /// unlocks farms 2, 3 and 4. Area 1 or any other value changes nothing, and flags are never
    /// cleared here.
    /// </summary>
    public void HandleFarmsNotEmpty()
    {
        List<Monster> currentSlimes = _farmSceneController.GetCurrentSlimes();

        for (int i = 0; i < currentSlimes.Count; i++)
        {
            if (currentSlimes[i].area == 2)
            {
                farmsDiscovered[1] = true;
            }
            else if (currentSlimes[i].area == 3)
            {
                farmsDiscovered[1] = true;
                farmsDiscovered[2] = true;
            }
            else if (currentSlimes[i].area == 4)
            {
                farmsDiscovered[1] = true;
                farmsDiscovered[2] = true;
                farmsDiscovered[3] = true;
            }
        }

        HandleStatusButtons();
    }

    /// <summary>
    /// Previous is hidden on farm 1 and shown elsewhere. Next is hidden on farm 4 and otherwise
    /// shown only when the following farm is discovered; on farm 2, for example, it needs
    /// farmsDiscovered[2].
    /// </summary>
    private void HandleStatusButtons()
    {
        if (currentFarm == 1)
        {
            previousButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(true);

            if (farmsDiscovered[1])
            {
                nextButton.gameObject.SetActive(true);
            }
            else
            {
                nextButton.gameObject.SetActive(false);
            }
        }

        if (currentFarm == 2)
        {
            previousButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(true);
            previousButton.enabled = true;

            if (farmsDiscovered[2])
            {
                nextButton.gameObject.SetActive(true);
            }
            else
            {
                nextButton.gameObject.SetActive(false);
            }
        }

        if (currentFarm == 3)
        {
            nextButton.gameObject.SetActive(true);
            previousButton.gameObject.SetActive(true);
            previousButton.enabled = true;

            if (farmsDiscovered[3])
            {
                nextButton.gameObject.SetActive(true);
            }
            else
            {
                nextButton.gameObject.SetActive(false);
            }
        }

        if (currentFarm == 4)
        {
            previousButton.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);
            previousButton.enabled = true;
        }
    }

    /// <summary>
    /// Rewrites the page label every frame, so it also follows changes to currentFarm made outside
    /// the paging methods.
    /// </summary>
    private void Update()
    {
        currentFarmText.text = currentFarm + "/4";
    }

}
