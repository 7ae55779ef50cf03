using DG.Tweening;
using EazyTools.SoundManager;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Collects the wander points and decides which child slimes are shown, based on the player's
/// discovered monsters.
/// </summary>
public class SlimesDecorationController : MonoBehaviour
{
    public List<GameObject> slimes;
    public List<GameObject> currentSlimes; 
    public List<Vector3> points;

    public int maxSlimesScreen = 3; 

    void Awake()
    {
        // Points are captured as world positions in Awake, before any
        // SlimeMovementDecorationController's Start reads them.
        Transform pointsParent = transform.Find("Points");
        for (int i = 0; i < pointsParent.transform.childCount; i++)
        {
            points.Add(pointsParent.transform.GetChild(i).transform.position);
        }

        Transform slimesParent = transform.Find("Slimes");
        // Activa el egg si no hay monstruos descubiertos
        if (Singleton<PlayerController>.I.discoveredMonsters.Count == 0)
        {
            slimesParent.Find("egg").gameObject.SetActive(true);
            slimesParent.Find("egg").GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "idle";
        }
        else
        {
            slimesParent.Find("egg").gameObject.SetActive(false);
        }

        // Agarra los slimes que podes mostrar a parte del huevo por ejemplo
        currentSlimes = new List<GameObject>();
        // A child is counted only when its name equals a discovered monster's id and that
        // monster's currentAmount is above zero. Other children get their Image hidden if they
        // have one.
        for (int i = 0; i < slimesParent.childCount; i++)
        {
            slimes.Add(slimesParent.GetChild(i).gameObject);
            var discoveredMonster = Singleton<PlayerController>.I.discoveredMonsters.Find(x => x.id.ToString() == slimesParent.GetChild(i).name && x.currentAmount > 0); 
            if (discoveredMonster != null)
            {
                currentSlimes.Add(slimesParent.GetChild(i).gameObject);
            }
            else
            {
                if (slimesParent.GetChild(i).GetComponent<Image>() != null)
                {
                    slimesParent.GetChild(i).GetComponent<Image>().enabled = false;
                }
            }
        }

        // This walks currentSlimes from last to first. An Image is hidden for entries whose count
        // from the end is maxSlimesScreen or more. With 5 slimes and a max of 3, those are indices
        // 1 and 0.
        int j = 0;
        for (int i = currentSlimes.Count-1; i >= 0; i--)
        {
            if(j >= maxSlimesScreen)
            {
                currentSlimes[i].GetComponent<Image>().enabled = false;
            }

            j++;
        }
    }


}
