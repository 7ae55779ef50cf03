/*
 * Spawns one foam patch under FoamCanvas at a screen position. Load starts it at 1.1 scale, grows
 * it to 1.2–1.4 over 4 s and fades it to 0.7–0.95 alpha, and Start drifts it up to one unit.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Foam : MonoBehaviour
{
    /// <summary>
    /// Set once a fade-out has begun, so ShowerController skips this foam when it chooses one to
    /// remove.
    /// </summary>
    public bool markForDestroy = false;
    public static Foam Load(Vector2 position)
    {
        var itemObject = Resources.Load("Prefabs/Foam") as GameObject;
        GameObject foam = Instantiate(itemObject);
        foam.transform.SetParent(GameObject.Find("FoamCanvas").GetComponent<Transform>(), false);
        foam.GetComponent<RectTransform>().position = position;
        foam.GetComponent<RectTransform>().localScale = new Vector3(1.1f, 1.1f, 1);
        foam.GetComponent<Image>().DOFade(UnityEngine.Random.Range(0.7f, 0.95f), 0.8f);
        var scaleTo = UnityEngine.Random.Range(1.2f, 1.4f);
        foam.GetComponent<RectTransform>().DOScale(new Vector3(scaleTo, scaleTo, 1), 4);
        foam.SetActive(true);
        return foam.GetComponent<Foam>();
    }

    private void Start()
    {
        GetComponent<RectTransform>().DOMove((Vector2)transform.position + UnityEngine.Random.insideUnitCircle, 2.4f).SetEase(Ease.InOutSine);
    }
}
