/*
 * Destroys any stack piece or star coin that enters this trigger and leaves other colliders
 * untouched.
 */
using UnityEngine;

public class StackDestructor : MonoBehaviour
{
    public void OnTriggerEnter2D (Collider2D other) 
    {
        if (other.GetComponent<StackPieceBehaviour> ()) 
            Destroy (other.gameObject);

        if (other.GetComponent<StackCoinBehaviour> ())
            Destroy (other.gameObject);
    }
}
