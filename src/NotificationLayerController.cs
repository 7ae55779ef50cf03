/*
 * Shows a short toast notification built from a prefab, fades and scales it in, and closes it on a
 * tap or after a delay. CreateI fills the fields before Start runs, and Start schedules Hide.
 * OnClick and the timer both lead to Hide, which fades the canvas group out and then destroys the
 * object through Close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class NotificationLayerController : MonoBehaviour
{
    public Text notificationTitle;
    public Text notificationText;
    public Image notificationIcon;

    private GameObject notificationLayer;

    private UnityAction callbackOnClick;

    /// <summary>
    /// Delay in seconds before Start's Invoke calls Hide; CreateI overwrites it with its own
    /// argument.
    /// </summary>
    private int autoCloseIn = 4;

    /// <summary>
    /// Set on the first Hide, so a tap during the automatic fade-out starts no second fade.
    /// </summary>
    private bool hidding = false;

    /// <summary>
    /// Builds a toast from the NotificationLayer prefab under the ForcedModalCanvas object;
    /// autoCloseIn is in seconds and defaults to 4. OnClick runs callbackOnClick.
    /// </summary>
    public static NotificationLayerController CreateI(string iconName, string title, string text, UnityAction callbackOnClick, int autoCloseIn = 4)
    {
        GameObject newModal = Instantiate(Resources.Load("Prefabs/NotificationLayer")) as GameObject;
        NotificationLayerController accessModal = newModal.GetComponent<NotificationLayerController>();
        // notificationLayer is the prefab root; Start uses it, so it must be set before that
        // frame.
        accessModal.notificationLayer = newModal;
        accessModal.notificationIcon.sprite = Resources.Load<Sprite>("Sprites/" + iconName);
        accessModal.notificationTitle.text = title;
        accessModal.notificationText.text = text;
        accessModal.autoCloseIn = autoCloseIn;
        accessModal.callbackOnClick = callbackOnClick;
        accessModal.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        return accessModal;
    }

    void Start()
    {
        // Moving it to the last sibling draws it above the other children of the canvas. It starts
        // at 85% scale and grows to full size with an overshoot while the canvas group fades in.
        notificationLayer.transform.SetAsLastSibling();
        notificationLayer.GetComponent<RectTransform>().localScale = new Vector3(0.85f, 0.85f, 0.0f);
        notificationLayer.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f).SetEase(Ease.OutSine);
        notificationLayer.GetComponent<RectTransform>().DOScale(1.0f, 0.20f).SetEase(Ease.OutBack);
        // Calls Hide by name after autoCloseIn seconds. If OnClick has already hidden it, the flag
        // makes this call do nothing.
        Invoke("Hide", autoCloseIn);
    }

    public void OnClick()
    {
        if (callbackOnClick != null)
        {
            callbackOnClick();
        }
        Hide();
    }

    public void Hide()
    {
        if (hidding)
            return;
        hidding = true;
        // Close runs only when the 0.6 second fade finishes.
        this.gameObject.GetComponent<CanvasGroup>().DOFade(0.0f, 0.6f).OnComplete(Close);
    }

    private void Close()
    {
        this.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
}
