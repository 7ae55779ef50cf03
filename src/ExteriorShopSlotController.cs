/*
 * Shop slot button for one decoration type. On a tap, it hands its type to the selector and resets
 * the other slots. The first tap opens the selector on the equipped decoration, or on the first
 * purchasable one. Later taps advance the selector to the next element.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;

public class ExteriorShopSlotController : MonoBehaviour
{
	private DecorationObject currentDecorationObject;
	public ExteriorShopSelectorController selector;
	/// <summary>
	/// True while this slot has the selector open; the scene controller clears it when another slot
	/// is picked or the shop closes.
	/// </summary>
	public bool lastState;
	public string type;

	public void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		BoughtDecorationObject boughtDecorationObject = Singleton<PlayerController>.I.boughtDecoration.Find(x => x.equipped == true && x.GetProductObject().type == type);

		if (boughtDecorationObject != null)
		{
			currentDecorationObject = boughtDecorationObject.GetProductObject();
		}
		else
		{
			// With nothing of this type equipped, the first non-default decoration of this type by
			// levelRequired is picked.
			currentDecorationObject = Singleton<ProductController>.I.productsDecoration.OrderBy(x => x.levelRequired).Where(x => x.byDefault == false && x.type == type).FirstOrDefault();
		}
	}

	public void SelectForEdit()
	{
		selector.GetComponent<ExteriorShopSelectorController>().currentType = type;

		FindObjectOfType<ExteriorSceneController>().UnselectAllButtonsExceptThis(this);
		Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
		if (lastState == false)
		{
			lastState = true;
			Refresh();
			SelectButton();
			selector.gameObject.SetActive(true);
			selector.GetComponent<ExteriorShopSelectorController>().Load(currentDecorationObject);
		}
		else
		{
			Debug.Log("LASTSTATE = TRUE");
			selector.GetComponent<ExteriorShopSelectorController>().NextElement();
		}
	}

	private void SelectButton()
	{
		// The icon pulses between scale 1 and 1.1 with no end, until UnselectAllButtonsExceptThis
		// kills the tween.
		gameObject.FindObject("Icon").transform.DOScale(new Vector2(1.1f, 1.1f), 0.3f).SetLoops(-1, LoopType.Yoyo);
	}
}
