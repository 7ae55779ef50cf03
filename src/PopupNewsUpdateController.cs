/*
 * Shows a news banner whose image is downloaded from a language-specific URL, and keeps the popup
 * hidden and non-interactive until the download ends. Closing records when the banner was closed,
 * refreshes the new-products list and its badge, and saves the game state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PopupNewsUpdateController : GenericPanelController
{
    public GameObject globalBadge;
    public Image imageNewProducts;

	public override void OnEnable()
	{
		gameObject.GetComponent<CanvasGroup>().alpha = 0;
		gameObject.GetComponent<CanvasGroup>().interactable = false;
		currentLayer = this;
		StartCoroutine(LoadPopup());
	}

	public IEnumerator LoadPopup()
	{
		// Spanish gets its own banner; every other language uses the English one.
		if (Singleton<LocalizationController>.I.GetCurrentLang() == LocalizationController.LANGUAGE.ES)
		{
			yield return StartCoroutine(LoadImageAsync(GC.I().imageBannerNewsURLes));
		}else{
			yield return StartCoroutine(LoadImageAsync(GC.I().imageBannerNewsURLen));
		}

		// This is reached even when the download fails, so the popup still appears with its
		// existing image.
		gameObject.GetComponent<CanvasGroup> ().alpha = 0;
		gameObject.transform.SetAsLastSibling ();				
		gameObject.GetComponent<CanvasGroup> ().DOFade (1, 0.2f).SetEase(Ease.OutSine);
		gameObject.GetComponent<CanvasGroup>().interactable = true;

	}

    public override void ClosePanel()
    {
        // The time is stored as text in invariant MM/dd/yyyy HH:mm:ss form, so the text does not
        // depend on the device culture.
        GC.I().dateTimeBannerAdvertised = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		Debug.Log("Banner closed the day: " + GC.I().dateTimeBannerAdvertised);
        Singleton<ProductController>.I.FillNewProducts();

        globalBadge.GetComponent<NotificationBadgeController>().UpdateBadge();

		base.ClosePanel();
		GC.I().Save();
    }

	private IEnumerator LoadImageAsync(string URL)
    {
        WWW www = new WWW(URL);

        yield return www;

        // A failed download keeps the popup's own image instead of Unity's error texture.
        if (!string.IsNullOrEmpty(www.error))
            yield break;

        Texture2D downloaded = www.texture;
        // The downloaded image is loaded into a mipmapped DXT1 texture with trilinear filtering.
        // The first decoded texture is then destroyed to free its memory.
        Texture2D tex = new Texture2D(downloaded.width, downloaded.height, TextureFormat.DXT1, true);
        www.LoadImageIntoTexture(tex);
        tex.filterMode = FilterMode.Trilinear;
        tex.anisoLevel = 8;
        Destroy(downloaded);
        www.Dispose();

        // A pivot of (0,0) puts the sprite's origin at its bottom-left corner.
        imageNewProducts.sprite = Sprite.Create(tex,
        new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));

    }


    
    


}
