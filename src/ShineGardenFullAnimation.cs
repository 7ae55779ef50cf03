/*
 * Makes an object spin and pulse while it is enabled, starts again from scale 1 on each enable,
 * and kills both tweens on disable so they don't stack.
 */
using DG;
using DG.Tweening;
using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.UI;

public class ShineGardenFullAnimation : MonoBehaviour
{
    public float speedRotation = 1.0f;
    public Sequence s;
    public Tweener a;

    private void OnEnable()
    {
        this.GetComponent<RectTransform>().DOScale(1, 0);

        // Incremental loops carry on from where each loop ended, so the spin keeps going in
        // 2-second steps instead of snapping back.
        a = transform.DORotate(new Vector3(0, 0, 1) * speedRotation, 2, RotateMode.Fast)
                .SetLoops(-1, LoopType.Incremental)
                .SetEase(Ease.Linear);

        s = DOTween.Sequence();
        s.Append(transform.DOScale(2, .75f).SetEase(Ease.Linear));
        s.Append(transform.DOScale(1, .75f).SetEase(Ease.Linear));
        s.SetLoops(-1, LoopType.Restart);
    }

    private void OnDisable()
    {
        s.Kill();
        a.Kill();
    }
}
