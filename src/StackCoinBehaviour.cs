/*
 * Flies a collected star coin to a point near the player, then to the on-screen star icon, then
 * fades and shrinks it. Once it has shrunk, it adds the Stack manager's point value to the current
 * score.
 */
using DG.Tweening;
using UnityEngine;

public class StackCoinBehaviour : MonoBehaviour
{
    public void PlayAnimation (Transform player)
    {
        Sequence s = DOTween.Sequence ();

        // Goes first to 5 units left of and 5 units above the player, taking 0.15 s, before the 1
        // s flight to the icon.
        s.Append (this.gameObject.transform.DOMove (new Vector3 (player.position.x - 5, player.position.y + 5, player.position.z), 0.15f));
        s.Append (this.gameObject.transform.DOMove (GameObject.Find ("IcoStar").transform.position, 1f));
        s.Append (this.gameObject.GetComponent<SpriteRenderer>().DOFade (0, 0.25f));
        // Join runs the shrink alongside the fade. The score is added in the shrink tween's own
        // completion callback.
        s.Join (this.gameObject.transform.DOScale (Vector3.zero, 0.25f).OnComplete (() => {
            Destroy (this.gameObject);
            var currentStackManager = FindObjectOfType<StackMiniGameManager> ().GetComponent<StackMiniGameManager> ();
            currentStackManager.minigameStatus.AddToCurrentScore (currentStackManager.pointValue);
        }));

        DOTween.Play (s);
    }
}
