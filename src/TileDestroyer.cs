/*
 * Removes scrolling objects once they pass below the scene object named TileDestroyer. Traffic
 * tiles stay in the scene but lose their collider and image and request a new tile from the board.
 * Anything else is destroyed outright.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileDestroyer : MonoBehaviour {

    TrafficBoardGameController trafficBoardGameController;
    Transform limitTransformY;

    private void Start() 
    {
        trafficBoardGameController = FindObjectOfType<TrafficBoardGameController>();

        limitTransformY = GameObject.Find("TileDestroyer").transform;
    }

    private void Update() 
    {
        if(this.transform.position.y < limitTransformY.position.y)
        {
            if (this.gameObject.CompareTag("minigame.traffic.tile"))
            {
                GetComponent<Collider2D>().enabled = false;
                GetComponent<Image>().enabled = false;
                trafficBoardGameController.CreateNewTile();
                // Removing only this component stops the check from firing again for the same
                // tile.
                Destroy(this);
            }
            else
            {
                Destroy(this.gameObject);
            }
            
        }
    }
}
