/*
 * Drives one falling block in the Stack mini-game. MoveToPosition records the block's grid cell
 * and tweens it down to that cell. On landing, the block may kill the player, raises its column's
 * height, removes a shown star from the piece at row i-1 and shakes the camera. After a squash and
 * bounce, it checks row 1 and can ask the board for the next piece. Meanwhile, Update marks the
 * target cell Full as soon as the block comes within the board's landing distance.
 */
using DG.Tweening;
using UnityEngine;

public class StackPieceBehaviour : MonoBehaviour
{

    private StackBoardGameController _stackBoardGameController;
    private PlayerStackMiniGameController _playerStackMiniGameController;
    private Vector3 onGoingPosition;

    /// <summary>
    /// Row and column of the target cell, set by MoveToPosition. SumOneHeight uses the column to
    /// find the board column to grow.
    /// </summary>
    public int i;
    public int j;
    public bool landed = false;
    /// <summary>
    /// When true, both tween callbacks return at once and Update stops marking the cell Full.
    /// </summary>
    public bool thisKillPlayer = false;
    public Sequence s;

    private void Awake ()
    {
        _stackBoardGameController = FindObjectOfType<StackBoardGameController> ().GetComponent<StackBoardGameController> ();
        _playerStackMiniGameController = FindObjectOfType<PlayerStackMiniGameController> ().GetComponent<PlayerStackMiniGameController> ();
    }

    public void MoveToPosition (int i, int j, float timeToGo, bool spawnBack)
    {
        this.i = i;
        this.j = j;
        // The landing height comes from the grid data. onGoingPosition is read from scene child
        // (i, j) and is used only by Update's distance check.
        Vector3 finalPositionL = _stackBoardGameController.stackPositions[i, j].position;
        onGoingPosition = _stackBoardGameController.stackPositionsObject.transform.GetChild (i).GetChild (j).gameObject.transform.position;
        Debug.Log (this.gameObject.name + " going to " + onGoingPosition + " from " + transform.position);
        float finalY = finalPositionL.y;

        s = DOTween.Sequence ();
        // The drop is offset by half the sprite height and lasts 0.3 s less than timeToGo, because
        // the two squash tweens that follow take 0.1 s + 0.2 s. So with timeToGo 1.0, the sequence
        // is a 0.7 s linear fall and 0.3 s of bounce.
        s.Append (transform.DOMoveY (finalY - GetComponent<SpriteRenderer> ().size.y / 2, timeToGo - 0.3f).SetEase (Ease.Linear)); //el landing en realidad.. cuando el espacio del enemido llega hasta el final
        s.AppendCallback (() =>
        {
            if (thisKillPlayer) return;

            if (this.gameObject.GetComponentInChildren<StackCoinBehaviour> ())
            {
                this.GetComponentInChildren<StackCoinBehaviour> ().GetComponent<SpriteRenderer> ().sortingOrder = 1000;
            }

            // Kills the player only if it is still alive and standing in the cell this piece lands
            // on. The column and this piece are passed to the player controller.
            if (_stackBoardGameController.stackPositions[i, j].playerIn && _playerStackMiniGameController.playerAlive)
            {
                //aca matamos al player
                _playerStackMiniGameController.PlayerDead (j, this.gameObject);
            }

            landed = true;
            SumOneHeight ();
            // Row 0 has no row i-1 to inspect, so the star check is skipped there.
            if (i > 0) DisableBelowStar (i, j);

            // shake!
            Camera.main.DOShakePosition (0.2f, 4f, 10, 90, true);
        });
        s.Append (transform.DOScaleY (0.65f, 0.1f));
        s.Append (transform.DOScaleY (0.8f, 0.2f).SetEase (Ease.OutBounce));
        s.OnComplete (() =>
        {
            if (thisKillPlayer) return;
            // Only a landing in row 1 triggers a row check.
            if (i == 1)
            {
                _stackBoardGameController.CheckRow (i);
            }
            // spawnBack lets this landing start the next spawn. Nothing spawns once the player has
            // died.
            if (spawnBack && _playerStackMiniGameController.playerAlive)
            {
                _stackBoardGameController.SpawnStackPiece ();
            }
        });
    }

    private void SumOneHeight ()
    {
        StackBoardGameController.Column myColumn = _stackBoardGameController.columns.Find (x => x.col == this.j);
        myColumn.AddOneToHeight ();
    }

    private void DisableBelowStar (int i, int j)
    {
        // Returns early when cell (i, j) holds no piece. Otherwise it looks for a piece in cell
        // (i-1, j) that carries a star, and destroys that star only if its sprite still exists and
        // is enabled.
        if (_stackBoardGameController.stackPositionsObject.transform.GetChild (i).GetChild (j).GetComponentInChildren<StackPieceBehaviour> () == null) return;

        if (_stackBoardGameController.stackPositionsObject.transform.GetChild (i - 1).GetChild (j).GetComponentInChildren<StackPieceBehaviour> () != null)
        {
            GameObject gUp = _stackBoardGameController.stackPositionsObject.transform.GetChild (i - 1).GetChild (j).GetComponentInChildren<StackPieceBehaviour> ().gameObject;

            if (gUp.GetComponentInChildren<StackCoinBehaviour> () != null)
            {
                Debug.Log ("hay un star debajo");
                GameObject g = gUp.GetComponentInChildren<StackCoinBehaviour> ().gameObject;

                if (g.GetComponent<SpriteRenderer> () != null && g.GetComponent<SpriteRenderer> ().enabled)
                {
                    Destroy (g);
                }
            }
        }
    }

    private void Update ()
    {
        // Runs every frame until the piece has landed, so the cell can be reported Full before the
        // landing callback sets landed.
        if (!landed && !thisKillPlayer && Vector3.Distance (onGoingPosition, transform.position) <= _stackBoardGameController.minDistanceToLandPiece)
        {
            _stackBoardGameController.stackPositions[i, j].stackState = StackBoardGameController.STACK_POSITION_STATE.Full;
        }
    }
}
