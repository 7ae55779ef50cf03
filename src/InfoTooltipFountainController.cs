using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen tooltip that fades in, shows its text at RefPosition, and on the first touch or
/// click runs its callback and destroys itself after 0.3 s.
/// </summary>
public class InfoTooltipFountainController : MonoBehaviour
{

    public bool hideOnTouch = true;

    public GameObject tooltipObject;
    public Text text;
    public GameObject markerObject;

    bool onHidding = false;
    protected bool isTop;
    protected bool isLeft;
    protected bool isCenter;
    protected bool isRight;

    public UnityEngine.Events.UnityAction callback;
    public GameObject targetGameObject;
    Tween showTimer;

    public static InfoTooltipFountainController Show(string text, UnityEngine.Events.UnityAction callbackOnClose = null)
    {
        // Both Show overloads need a "ForcedModalCanvas" object and a "RefPosition" object in the
        // scene; if either is missing, Find returns null and this throws.
        Vector2 screenRef = GameObject.Find("ForcedModalCanvas").GetComponent<CanvasScaler>().referenceResolution;

        //Instance and get reference from GameObject
        GameObject container = Instantiate(Resources.Load("Prefabs/InfoTooltipFountain")) as GameObject;
        container.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);
        container.SetActive(true);

        InfoTooltipFountainController _tooltip = container.GetComponent<InfoTooltipFountainController>();
        _tooltip.text.text = text;
        _tooltip.callback = callbackOnClose;

        //Set position Center
        _tooltip.transform.localPosition = GameObject.Find("RefPosition").transform.localPosition;

        return _tooltip;
    }

    void Update()
    {
        // onHidding makes sure Hide runs only once, even though the touch stays held across many
        // frames.
        if (!onHidding && hideOnTouch)
        {
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                Hide();
            }
        }
    }

    void Start()
    {
        gameObject.transform.SetAsLastSibling();
    }


    public void Hide()
    {
        onHidding = true;

        gameObject.GetComponent<CanvasGroup>().DOFade(0, 0.3f);

        // The callback runs as the fade starts, not after the object is destroyed.
        if (callback != null)
            callback.Invoke();

        DOVirtual.DelayedCall(0.3f, Close);

    }

    void Close()
    {
        // Clearing the callback keeps a later Hide from invoking it a second time.
        callback = null;
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    void OnEnable()
    {
        gameObject.transform.SetAsLastSibling();
        gameObject.GetComponent<CanvasGroup>().alpha = 0.1f;
        gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
    }

    /// <summary>
    /// Lays out the tooltip next to targetGameObject; targetGameObject must be set first. The tint
    /// is a percentage, so 20 gives an alpha of 0.2.
    /// </summary>
    public void Show(float tintPercentage = 20, bool blockRaycast = true, float autoHideIn = 999, bool hideOnTouch = true)
    {
        this.hideOnTouch = hideOnTouch;

        //Setting raycast and tint
        GetComponent<CanvasGroup>().blocksRaycasts = blockRaycast;
        GetComponent<Image>().color = new Color(0, 0, 0, tintPercentage / 100);

        //Rebuild layout to stablish the min dimensions of Tooltip
        LayoutRebuilder.ForceRebuildLayoutImmediate(tooltipObject.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());

        //Get the dimensions of tooltip and attachTo object
        Vector2 tooltipD = tooltipObject.GetComponent<RectTransform>().rect.size * tooltipObject.GetComponent<RectTransform>().lossyScale.x;

        float scale = 0;
        //Check whenever is a UIelement or some Gameplay element
        if (targetGameObject.GetComponent<RectTransform>() == null && targetGameObject.GetComponent<Transform>())
            scale = targetGameObject.GetComponent<Transform>().lossyScale.x;
        else if (targetGameObject.GetComponent<RectTransform>())
            scale = targetGameObject.GetComponent<RectTransform>().lossyScale.x;

        // A plain Transform target has no sizeDelta, so its size counts as zero.
        Vector2 parentD = (targetGameObject.GetComponent<RectTransform>() != null) ? targetGameObject.GetComponent<RectTransform>().sizeDelta * scale : Vector2.zero;


        Vector3 offset = new Vector3();

        //Set the position depending the ref object
        tooltipObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        tooltipObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack);
        

        if (isLeft)
        {
            offset = new Vector3(-tooltipD.x * 0.3f, 0);
            markerObject.transform.localScale = new Vector3(-1, 1, 1);
        }
        else if (isRight)
        {
            offset = new Vector3(tooltipD.x * 0.3f, 0);
        }
        else if (isCenter)
        {
            offset = new Vector3(0, 0);
        }

        //Set position deppending if tooltip is top or not
        offset += new Vector3(0, isTop ? -4 : 4);
        tooltipObject.transform.position = targetGameObject.transform.position + offset;

        markerObject.transform.position = tooltipObject.transform.position;

        // The default delay of 999 s effectively disables auto-hide. The call is killed when the
        // tooltip is destroyed earlier.
        showTimer = DOVirtual.DelayedCall(autoHideIn, () => { Hide(); });
    }

    void OnDestroy()
    {
        showTimer.Kill();
    }
}
