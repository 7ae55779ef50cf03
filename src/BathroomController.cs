/*
 * Clears the bathroom on leaving: it empties the room's decoration list and the shower's foam
 * list, then destroys every child of the BubblesCanvas and FoamCanvas objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class BathroomController : RoomController
{
    public ShowerController showerController;

    public void RemoveShowerElements()
    {
        showerController.foams.Clear();
        foreach (Transform bub in GameObject.Find("BubblesCanvas").transform)
        {
            Destroy(bub.gameObject);
        }
        foreach (Transform foam in GameObject.Find("FoamCanvas").transform)
        {
            Destroy(foam.gameObject);
        }
    }

    public override void CleanRoom()
    {
        this.decorationObjects.Clear();
        this.RemoveShowerElements();
    }
}
