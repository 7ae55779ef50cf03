/*
 * Plays the cart-drop sound once, on the first 2D collision of the object it is on.
 */
using EazyTools.SoundManager;
using UnityEngine;

public class PhysicFoodController : MonoBehaviour
{
    /// <summary>
    /// Latches after the first collision; later bounces stay silent.
    /// </summary>
    private bool soundPlayed = false;

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (soundPlayed)
        {
            return;
        }

        soundPlayed = true;
        
        Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIProductDropToCart, 0.6f,
            Random.Range(0.9f, 1.1f));
    }
}
