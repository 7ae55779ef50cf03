using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    // Use this for initialization
    void Start()
    {
        // The X move is inserted at 0 with the length measured so far (1 + 1 = 2 seconds), so it
        // spans the whole sequence; the four yoyo loops then play forward, back, forward, back.
        Sequence mySequence = DOTween.Sequence();
        // Add a movement tween at the beginning
        mySequence.Append(target.DOMoveY(2, 1));
        // Add a rotation tween that plays together with the previous one
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        // Add a scale tween after the previous ones are finished
        mySequence.Append(target.DOScaleY(0.2f, 1));
        // Also insert a tween that will be played while the Sequence is going
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        // Play the whole Sequence 4 times, yoyoing it (A to B and then B to A)
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
