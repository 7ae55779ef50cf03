/*
 * Loops a two-second move of the hand object to 20 units below the slime's position.
 */
using DG.Tweening;
using UnityEngine;

public class TutorialSlimesController : MonoBehaviour
{
    public GameObject slimeHand;
    public GameObject slime;

    private Sequence s;

    public void Start()
    {
        s = DOTween.Sequence();

        var pos = slime.transform.position;
        pos.Set(pos.x, pos.y - 20f, pos.z);

        s.Append(slimeHand.transform.DOMove(pos, 2));

        // Loops forever using DOTween's default restart, so the hand jumps back each cycle.
        s.SetLoops(-1);
    }
}
