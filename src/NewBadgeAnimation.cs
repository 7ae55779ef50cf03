using UnityEngine;
using DG.Tweening;

public class NewBadgeAnimation : MonoBehaviour
{
    Sequence s;
    private void OnEnable()
    {
        // Each enable starts a new endless pulse between scale 2 and 1.5.
        s = DOTween.Sequence();
        s.AppendInterval(.2f);
        s.Append(gameObject.GetComponent<RectTransform>().DOScale(new Vector3(2, 2, 2), .2f));
        s.AppendInterval(.2f);
        s.Append(gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1.5f, 1.5f, 1), .2f));
        s.SetLoops(-1, LoopType.Restart);
    }

    // The pulse ends with the badge (disabled or destroyed); the next enable starts a new one.
    private void OnDisable()
    {
        s.Kill();
    }


}
