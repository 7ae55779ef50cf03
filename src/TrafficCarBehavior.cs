/*
 * Makes a car honk once when the player is in its path. Each physics step casts a 200-unit ray
 * along the car's heading. On the first hit tagged Player, it plays one of two horn sounds and
 * then never honks again.
 */
using EazyTools.SoundManager;
using UnityEngine;

public class TrafficCarBehavior : MonoBehaviour {

    Vector2 dir;
    float distance = 200f;    
    
    bool canSound = true;

    private void Start() 
    {
        // Any non-zero quaternion y component, such as a 180-degree turn about Y, makes the car
        // head left; otherwise it heads right.
        if(this.transform.rotation.y != 0)
        {
            dir = Vector2.left;
        }
        else
        {
            dir = Vector2.right;
        }
    }

    private void FixedUpdate() {
        RaycastHit2D[] hits;
        hits = Physics2D.RaycastAll(this.transform.position, dir, distance);

        for (int x = 0; x < hits.Length ; x++)
        {
            if(hits[x].collider != null)
            {
                if(hits[x].collider.tag == "Player")
                { 
                    if(canSound)
                    {
                        // Range(0, 101) yields 0 to 100, so 50 of the 101 values pick the first
                        // horn.
                        if(Random.Range(0,101) < 50)
                        {
                            Singleton<SoundManager>.I.PlaySound (Singleton<AudioController>.I.sfxMinigameTrafficCarHorn1, .8f, 1f, false, 0d);
                        }
                        else
                        {
                            Singleton<SoundManager>.I.PlaySound (Singleton<AudioController>.I.sfxMinigameTrafficCarHorn2, .8f, 1f, false, 0d);
                        }

                        canSound = false;
                    }
                }
            }
        }

        Debug.DrawRay(transform.position, dir * distance, Color.yellow, 0.05f);
    }



}
