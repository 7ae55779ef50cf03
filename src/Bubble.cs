/*
 * Spawns and animates one bubble. Load instantiates the Bubble prefab under BubblesCanvas at a
 * screen position and starts it at 0.3 scale. It then grows the bubble to a random 0.5–0.7 over 4
 * s and fades it to 0.65–0.9 alpha. Start drifts the bubble upward and destroys it after a delay.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Bubble : MonoBehaviour
{
    public static Bubble Load(Vector2 position)
    {
        var itemObject = Resources.Load("Prefabs/Bubble") as GameObject;
        GameObject bubble = Instantiate(itemObject);
        bubble.transform.SetParent(GameObject.Find("BubblesCanvas").GetComponent<Transform>(), false);
        bubble.GetComponent<RectTransform>().position = position;
        bubble.GetComponent<RectTransform>().localScale = new Vector3(0.3f, 0.3f, 1);

        var scaleTo = UnityEngine.Random.Range(0.5f, 0.7f);
        bubble.GetComponent<RectTransform>().DOScale(new Vector3(scaleTo, scaleTo, 1), 4);
        bubble.GetComponent<Image>().DOFade(UnityEngine.Random.Range(0.65f, 0.9f), 0.8f);
        bubble.SetActive(true);

        return bubble.GetComponent<Bubble>();
    }

    private void Start()
    {
        var random = new Vector2(UnityEngine.Random.insideUnitCircle.x, 40 + Mathf.Abs(UnityEngine.Random.insideUnitCircle.y * 100));
        GetComponent<RectTransform>().DOMove((Vector2)transform.position + random, 3).SetEase(Ease.InOutSine);
        // Random.Range with int arguments excludes the upper bound, so the delay is 2 or 3
        // seconds.
        DOVirtual.DelayedCall(UnityEngine.Random.Range(2, 4), () =>
        {
            if (gameObject != null)
                Destroy(gameObject);
        });
    }
}
