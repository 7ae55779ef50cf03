using UnityEngine;

public class ResizeSprite : MonoBehaviour
{

    public Camera runCamera;

    /// <summary>
    /// Stretches the sprite to fill the given orthographic camera's view. With orthographicSize 5 on
    /// a 1920x1080 screen, the view is 10 by about 17.78 units.
    /// </summary>
    public void ResizeSpriteToScreen(Camera theCamera, int fitToScreenWidth, int fitToScreenHeight)
    {
        // calculate width
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        // Scale is reset first so each axis is computed from scale 1.
        transform.localScale = new Vector3(1, 1, 1);
        var width = sr.sprite.bounds.size.x;
        var height = sr.sprite.bounds.size.y;

        var worldScreenHeight = theCamera.orthographicSize * 2.0f;
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        Vector3 xWidth = transform.localScale;
        xWidth.x = worldScreenWidth / width;
        transform.localScale = xWidth;

        Vector3 yHeight = transform.localScale;
        yHeight.y = worldScreenHeight / height;
        transform.localScale = yHeight;
    }
}
