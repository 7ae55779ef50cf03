/*
 * Loads a room's decorations. LoadRoomWithDecoration has the subclass clean the room first. Then
 * each decoration whose locationRoom matches this room's enum name, and that the player owns and
 * has equipped, is found among the children by its type, loaded and added to decorationObjects.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class RoomController : MonoBehaviour
{
    public ROOM locationRoom;

    public List<GameObject> decorationObjects;

    public abstract void CleanRoom();

    public virtual void LoadRoomWithDecoration()
    {
        CleanRoom();
        foreach (DecorationObject item in Singleton<ProductController>.I.productsDecoration.FindAll(x => x.locationRoom == locationRoom.ToString()))
        {
            if (Singleton<PlayerController>.I.boughtDecoration.Find(x => x.id == item.id && x.Equipped() == true) != null)
            {
                GameObject decorationObject = gameObject.FindObject(item.type);
                decorationObject.GetComponent<DecorationObjectController>().Load(item);
                decorationObjects.Add(decorationObject);
            }
        }
    }
}
