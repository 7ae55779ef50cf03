using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A tooltip with a text, placed next to a target object on a tinted layer over "ForcedModalCanvas".
/// It is hidden by a touch or after autoHideIn seconds, and then runs its callback.
/// </summary>
public class InfoTooltipLayerController : MonoBehaviour
{
	public bool hideOnTouch = true;

	public GameObject tooltipObject;
	public Text text;
	public GameObject markerObject;

	bool onHidding = false;
	bool isTop;
	bool isLeft;
	bool isRight;

	public UnityAction callback;
	public GameObject targetGameObject;

	/// <summary>
	/// The side is picked as ModalTooltip.CreateI does: top when the target is in the upper half of
	/// the reference resolution or forceTop is set; left, center or right by its x.
	/// </summary>
	public static InfoTooltipLayerController CreateI(GameObject targetGameObject, string text, UnityAction callback = null, bool forceTop = false)
	{
		Vector2 screenRef = GameObject.Find("ForcedModalCanvas").GetComponent<CanvasScaler>().referenceResolution;

		GameObject container = Instantiate(Resources.Load("Prefabs/InfoTooltipLayer")) as GameObject;
		container.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);

		InfoTooltipLayerController tooltip = container.GetComponent<InfoTooltipLayerController>();
		tooltip.text.text = text;
		tooltip.callback = callback;
		tooltip.targetGameObject = targetGameObject;

		Vector3 targetPosition = targetGameObject.transform.position;
		tooltip.isTop = targetPosition.y >= screenRef.y / 2 || forceTop;
		tooltip.isLeft = targetPosition.x < -(screenRef.x / 4);
		tooltip.isRight = targetPosition.x > screenRef.x / 4;

		return tooltip;
	}

	void OnEnable()
	{
		gameObject.transform.SetAsLastSibling();
		gameObject.GetComponent<CanvasGroup>().alpha = 0.1f;
		gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
	}

	void Update()
	{
		if (!onHidding && hideOnTouch)
		{
			if (Input.touchCount > 0 || Input.GetMouseButton(0))
			{
				Hide();
			}
		}
	}

	/// <summary>
	/// The tint is a percentage, so 20 gives an alpha of 0.2.
	/// </summary>
	public void Show(float tintPercentage = 20, bool blockRaycast = true, float autoHideIn = 999, bool hideOnTouch = true)
	{
		this.hideOnTouch = hideOnTouch;

		GetComponent<CanvasGroup>().blocksRaycasts = blockRaycast;
		GetComponent<Image>().color = new Color(0, 0, 0, tintPercentage / 100);

		LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipObject.GetComponent<RectTransform>());
		Vector2 tooltipSize = tooltipObject.GetComponent<RectTransform>().rect.size * tooltipObject.GetComponent<RectTransform>().lossyScale.x;
		Vector2 targetSize = targetGameObject.GetComponent<RectTransform>().sizeDelta * targetGameObject.transform.lossyScale.x;

		tooltipObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		tooltipObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack);

		// The bubble goes beside the target, towards the screen's middle, and below it when the
		// target is at the top.
		Vector3 offset = new Vector3();
		if (isLeft)
		{
			offset = new Vector3(tooltipSize.x * 0.3f, 0);
			markerObject.transform.localScale = new Vector3(-1, 1, 1);
		}
		else if (isRight)
		{
			offset = new Vector3(-tooltipSize.x * 0.3f, 0);
		}
		offset += new Vector3(0, isTop ? -targetSize.y : targetSize.y);

		tooltipObject.transform.position = targetGameObject.transform.position + offset;
		markerObject.transform.position = targetGameObject.transform.position + new Vector3(0, isTop ? -targetSize.y / 2 : targetSize.y / 2);

		DOVirtual.DelayedCall(autoHideIn, () =>
		{
			if (!onHidding)
			{
				Hide();
			}
		});
	}

	public void Hide()
	{
		onHidding = true;
		gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.3f);

		if (callback != null)
		{
			callback.Invoke();
		}
		callback = null;

		DOVirtual.DelayedCall(0.3f, () =>
		{
			Destroy(gameObject);
		});
	}
}
