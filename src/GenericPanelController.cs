using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the popups: a panel with a CanvasGroup that fades in when it is shown and fades out and
/// is destroyed when it is hidden, as ModalPanel does for dialogs.
/// </summary>
public class GenericPanelController : MonoBehaviour
{
	// The panel shown on top, null once it hides.
	public static GenericPanelController currentLayer;

	/// <summary>
	/// A popup shows itself when it is enabled, so a prefab that no caller opens still fades in.
	/// </summary>
	public virtual void OnEnable()
	{
		gameObject.transform.SetAsLastSibling();
		gameObject.GetComponent<CanvasGroup>().alpha = 0;
		gameObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f).SetEase(Ease.OutSine);
		currentLayer = this;
	}

	public void OpenPanel()
	{
		gameObject.SetActive(true);
		gameObject.transform.SetAsLastSibling();
		currentLayer = this;
	}

	public virtual void HidePanel()
	{
		gameObject.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(ClosePanel);
		currentLayer = null;
	}

	public virtual void ClosePanel()
	{
		if (currentLayer == this)
		{
			currentLayer = null;
		}
		Destroy(gameObject);
	}
}
