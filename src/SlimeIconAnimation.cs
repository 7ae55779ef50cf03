/*
 * Bobs the object in an endless loop: up 10 units, then down to 10 below its start, then restart.
 * StopAnimation kills the loop.
 */
using UnityEngine;
using DG.Tweening;

public class SlimeIconAnimation : MonoBehaviour {

    Sequence s;

    public void StartAnimation()
    {
        s = DOTween.Sequence();
        s.AppendInterval(0.1f);
        s.Append(this.transform.DOMoveY(this.transform.position.y + 10, 0.2f));
        s.AppendInterval(0.1f);
        s.Append(this.transform.DOMoveY(this.transform.position.y + -10, 0.2f));
        s.SetLoops(-1, LoopType.Restart);
    }

    public void StopAnimation()
    {
        s.Kill(false);
    }
}
