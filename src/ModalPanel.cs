/*
 * Builds two kinds of short-lived popup from prefabs loaded through Resources: a modal dialog with
 * up to three buttons, an optional icon and an optional text input, and a speech-bubble tooltip
 * placed next to a target object with up to two buttons. Each type has a static CreateI factory
 * that instantiates a prefab, stores the new root GameObject on its component and parents it under
 * a canvas found by name. The caller then fills it through NewChoice with a details object, and
 * for the tooltip places it with Show. Start fades the CanvasGroup in from zero, and hiding fades
 * it out before the object is deactivated and destroyed. DOTween drives every fade, scale, move
 * and timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class ModalPanel : MonoBehaviour
{
	public Text title;
	public Text question;				//Reference to our "question" object that we can adjust the size of
	public Image iconImage;

	public Button button1;				//Reference to our yesButton
	public Button button2;				//Reference to our noButton
	public Button button3;

	public Text button1Text;
	public Text button2Text;
	public Text button3Text;

	public Image button1Icon;
	public Image button2Icon;
	public Image button3Icon;

	public Button closeButton;

	public InputField inputField;
	public Text placeholderText;



	/// <summary>
	/// Bits are tested one at a time in CreateI, WithScroll before TallSize, so WithScroll |
	/// TallSize loads the scroll prefab and Default alone falls through to the plain prefab.
	/// </summary>
	[System.Flags]
	public enum ModalPanelCreateOptions
	{
		Default = 1,
		WithScroll = 2,
		TallSize = 4,
	}
	
	/// <summary>
	/// Assigned only by CreateI, and every lifecycle method dereferences it, so a panel must come
	/// from CreateI rather than being placed in a scene directly.
	/// </summary>
	GameObject modalPanelObject;    //A reference to our actual PopupPanel object
	ModalPanel modalPanel;
	/// <summary>
	/// Holds the last details passed to NewChoice.
	/// </summary>
	ModalPanelDetails panelDetails;       //The details of our popup - includes info about button1Details and button2Details

	public GameObject modalPanelBg;
	
	private bool onShowPanelCompleteCallback = false;
	/// <summary>
	/// Set by NewChoice and read once in Start, so the callback is attached only if NewChoice runs
	/// before the panel's first frame, for example in the same frame as CreateI.
	/// </summary>
	private UnityAction onShowPanelCompleteCallbackAction = null;

	public static ModalPanel CreateWithScroll(){
		return CreateI(ModalPanelCreateOptions.WithScroll);
	}

	//Creates a new instance of the ModalPanel prefab and parents it to the modal canvas.
	public static ModalPanel CreateI(ModalPanelCreateOptions options = ModalPanelCreateOptions.Default){
		GameObject panel;

		if((options & ModalPanelCreateOptions.WithScroll) == ModalPanelCreateOptions.WithScroll){
			panel = Instantiate(Resources.Load("Prefabs/ModalPanelScroll")) as GameObject;
		}else if((options & ModalPanelCreateOptions.TallSize) == ModalPanelCreateOptions.TallSize){
			panel = Instantiate(Resources.Load("Prefabs/ModalPanelTall")) as GameObject;
		}else{
			panel = Instantiate(Resources.Load("Prefabs/ModalPanel")) as GameObject;
		}

		
    	// Setting name on the component renames the whole GameObject, replacing the "(Clone)" name
    	// Instantiate gives it.
    	ModalPanel modalPanel = panel.GetComponent<ModalPanel>();
		modalPanel.modalPanelObject = panel;
		modalPanel.name = "ModalPanel";
    	// GameObject.Find only returns active objects, so an active object named "ModalCanvas"
    	// must exist. Passing false keeps the prefab's local layout instead of its world position.
    	panel.transform.SetParent(GameObject.Find("ModalCanvas").GetComponent<Transform>(), false);

		return modalPanel;
	}

	/// <summary>
	/// Start runs before the panel's first Update, after any same-frame NewChoice call, so the fade
	/// below can see the callback NewChoice stored.
	/// </summary>
	void Start(){
		// Moving to the last sibling makes the panel draw above the canvas's other children.
		modalPanelObject.transform.SetAsLastSibling();
		modalPanelObject.GetComponent<CanvasGroup>().alpha = 0;
		if(onShowPanelCompleteCallbackAction != null){
			modalPanelObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f).SetEase(Ease.OutSine).OnComplete(onShowPanelComplete);
		}else{
			modalPanelObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f).SetEase(Ease.OutSine);
		}
	}

	/// <summary>
	/// Resets every optional element to hidden, then enables only what the details ask for. The
	/// panel can therefore be refilled, although button icons are only ever switched on here, never
	/// off.
	/// </summary>
	public void NewChoice(ModalPanelDetails details){

        modalPanelObject.SetActive(true);

        iconImage.gameObject.SetActive(false);

        panelDetails = details;

        button1.gameObject.SetActive(false);
        button2.gameObject.SetActive(false);
        button3.gameObject.SetActive(false);

        if(inputField){
			inputField.gameObject.SetActive(false);
		}

		closeButton.gameObject.SetActive(true);

		question.supportRichText = true;
        question.text = details.question;

        title.text = details.title;


		// A non-null closeButtonAction further down turns the close button back on, even when this
		// flag hid it.
		if(details.hideCloseButton){
			closeButton.gameObject.SetActive(false);
		}

        if (details.iconImage)
        {
            iconImage.sprite = details.iconImage;
            iconImage.gameObject.SetActive(true);
        }

        if (details.showInput)
        {
            inputField.gameObject.SetActive(true);
            inputField.placeholder = placeholderText;
            inputField.Select();
            inputField.ActivateInputField();
            // Slides the background up 100 local units over 0.2 seconds whenever the input field
            // is shown. Nothing in this class moves it back.
            modalPanelBg.transform.DOLocalMoveY(100, 0.2f);
        }

        if (details.button1Details != null)
        {
			// Clears listeners left by an earlier NewChoice so clicks don't stack. Only listeners
			// added from script are removed; any set in the Inspector stay.
			button1.onClick.RemoveAllListeners();

        	//If the button1Details isn't null then we must have set up some options - so set our yesButton accordingly.
            if (details.button1Details.action != null)
            {
                // Listeners fire in the order they are added: the caller's action, the input
                // callback, HidePanel, then the click sound.
                button1.onClick.AddListener(details.button1Details.action);
            }

            if (details.button1Details.actionWithInputValue != null)
            {
                // The input text is read and trimmed when the button is clicked, not when the
                // panel is built. For example, "  abc " reaches the callback as "abc".
                button1.onClick.AddListener(() => {
                    details.button1Details.actionWithInputValue(inputField.text.Trim());
                });
            }

            if (details.hideOnClick)
            {
                button1.onClick.AddListener(HidePanel);
            }
            
            if (details.autoSFX)
            {
				button1.onClick.AddListener(()=>{
					Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
				});
            }

            button1Text.text = details.button1Details.buttonTitle;
            
            if (details.button1Details.buttonLeftIcon != null)
            {
				button1Icon.sprite = details.button1Details.buttonLeftIcon;
				button1Icon.gameObject.SetActive(true);
            }
			// Runs after the text and icon are set and before the button is shown, so the new
			// sprites are in place on the first visible frame.
			ConfigureButton(details.button1Details, button1);

			button1.gameObject.SetActive(true);
		}

		// Buttons 2 and 3 follow the same steps as button 1 but have no input-value callback.
		if(details.button2Details != null)
		{
			button2.onClick.RemoveAllListeners();

            // If the button2Details isn't null then we must have set up some options - so set button2 accordingly.
            if (details.button2Details.action != null)
            {
                button2.onClick.AddListener(details.button2Details.action);
            }

            if (details.hideOnClick)
            {
                button2.onClick.AddListener(HidePanel);
            }

            if (details.autoSFX)
            {
				button2.onClick.AddListener(()=>{
					Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
				});
            }

            button2Text.text = details.button2Details.buttonTitle;

            if (details.button2Details.buttonLeftIcon != null)
            {
				button2Icon.sprite = details.button2Details.buttonLeftIcon;
				button2Icon.gameObject.SetActive(true);
            }

			ConfigureButton(details.button2Details, button2);

			button2.gameObject.SetActive(true);
		}
		
		if(details.button3Details != null)
		{
			button3.onClick.RemoveAllListeners();

            // If the button3Details isn't null then we must have set up some options - so set button3 accordingly.
            if (details.button3Details.action != null)
            {
                button3.onClick.AddListener(details.button3Details.action);
            }

            if (details.hideOnClick)
            {
                button3.onClick.AddListener(HidePanel);
            }

            if (details.autoSFX)
            {
				button3.onClick.AddListener(()=>{
					Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
				});
            }

			button3Text.text = details.button3Details.buttonTitle;

            if (details.button3Details.buttonLeftIcon != null)
            {
				button3Icon.sprite = details.button3Details.buttonLeftIcon;
				button3Icon.gameObject.SetActive(true);
            }

			ConfigureButton(details.button3Details, button3);

			button3.gameObject.SetActive(true);
		}
		
		// Only when an action is given are the close button's old listeners cleared before the new
		// one is added.
		if(details.closeButtonAction != null){
			closeButton.onClick.RemoveAllListeners();
			closeButton.onClick.AddListener(details.closeButtonAction);
			closeButton.gameObject.SetActive(true);
			if (details.autoSFX)
			{
				closeButton.onClick.AddListener(()=>{
				});
			}
		}
		
		if(details.onShowPanelComplete != null){
			this.onShowPanelCompleteCallbackAction = details.onShowPanelComplete;
		}

		// Added after any RemoveAllListeners above, so pressing the close button always ends in
		// HidePanel, after the caller's close action.
		closeButton.onClick.AddListener(HidePanel);
	}

	/// <summary>
	/// SpriteState is a struct, so the copy is edited and written back. A colour without a case
	/// leaves both the normal and pressed sprites unchanged.
	/// </summary>
	private void ConfigureButton(EventButtonDetails buttonDetails, Button button){
		SpriteState spriteState = new SpriteState();
		spriteState = button.spriteState;
		switch(buttonDetails.buttonColor){
			case BUTTON_COLOR.BLUE:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonBlueWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonBlueWidthPressed");
				break;
			case BUTTON_COLOR.GOLD:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGoldWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGoldWidthPressed");
				break;
			case BUTTON_COLOR.RED:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonRedWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonRedWidthPressed");
				break;
			case BUTTON_COLOR.GREEN:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGreenWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGreenWidthPressed");
				break;
		}
		button.spriteState = spriteState;
	}

	void OnEnable()
    {

    }

    public void HidePanel()
    {
        // Disabling the buttons for the 0.3 second fade keeps a second click from running actions
        // or HidePanel again.
        button1.interactable = false;
        button2.interactable = false;
        button3.interactable = false;

		modalPanelObject.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f).OnComplete(ClosePanel);
    }

    /// <summary>
    /// Deactivates first so the panel disappears at once, because Destroy only takes effect at the
    /// end of the frame.
    /// </summary>
    void ClosePanel()
    {
        modalPanelObject.SetActive(false);
        Destroy(this.gameObject);
    }

	/// <summary>
	/// Skips the fade and plays the back-click sound rather than the normal click.
	/// </summary>
	public void ClosePanelFromButton(){
		Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonBackClick);
		ClosePanel();
	}

	/// <summary>
	/// Hooked up only from Start when a callback was stored, so the field is non-null whenever this
	/// runs.
	/// </summary>
	private void onShowPanelComplete(){
		this.onShowPanelCompleteCallbackAction();
	}

}

/// <summary>
/// Both flags default to true, so buttons hide the tooltip and play the click sound unless turned
/// off.
/// </summary>
public class ModalTooltipDetails{


	public EventButtonDetails button1Details;              //The details of our yesButton - describes what to do if the yesButton is selected.
    public EventButtonDetails button2Details;              //The details of our noButton - describes what to do if the noButton is selected.

    public bool hideOnClick = true;
    public bool autoSFX = true;

}
 
 
public class ModalTooltip : MonoBehaviour
{
 
    public Button button1;				
    public Button button2;

    public Text button1Text;                    
    public Text button2Text;

    public Image button1Icon;                    
    public Image button2Icon;
 
    /// <summary>
    /// Set by CreateI to the same root object that carries this component.
    /// </summary>
    GameObject modalTooltipObject;    //A reference to our actual PopupPanel object
    ModalTooltip modalTooltip;
    ModalTooltipDetails panelDetails;       //The details of our popup - includes info about button1Details and button2Details
	
	public GameObject modalTooltipBg;      	//Reference to the speech bubble image
	public GameObject modalTooltipTail;		//Reference to the speech bubble tail

	/// <summary>
	/// Placement flags computed once in CreateI and read by Show. isLeft and isRight can both be
	/// true, and Show checks isLeft first.
	/// </summary>
	bool isTop;
	bool isLeft;
	bool isCenter;
	bool isRight;

	bool onHidding = false;

	public GameObject targetGameObject = null;
	public bool hideOnTouch = true;

	private bool onShowTooltipCompleteCallback = false;
	private UnityAction onShowTooltipCompleteCallbackAction = null;
	/// <summary>
	/// Kept so OnDestroy can kill the auto-hide timer that Show starts.
	/// </summary>
	private Tween showTimer;

	
    /// <summary>
    /// Classifies the target's position against the reference resolution of "ForcedModalCanvas".
    /// With a 1080 x 1920 reference: y &gt;= 960 (or forceTop) gives top; x &lt; -270 sets isLeft;
    /// |x| &lt;= 270 gives isCenter; any other x sets isRight. So x = -400 sets both isLeft and
    /// isRight.
    /// </summary>
    public static ModalTooltip CreateI(GameObject targetGameObject, bool forceTop = false){

		//Determine canvas size
		float canvasHeight = GameObject.Find("ForcedModalCanvas").GetComponent<CanvasScaler>().referenceResolution.y;
		float canvasWidth= GameObject.Find("ForcedModalCanvas").GetComponent<CanvasScaler>().referenceResolution.x;
		
		//Determine placement of tooltip
		bool isTop = false;
		bool isLeft = false;
		bool isCenter = false;
		bool isRight = false;

		// Takes the target's world position, from its RectTransform if it has one and otherwise
		// from its Transform, and compares it directly with the canvas reference sizes.
		float touchHeight = (targetGameObject.GetComponent<RectTransform>() != null) ? targetGameObject.GetComponent<RectTransform>().position.y : targetGameObject.GetComponent<Transform>().position.y; //touch point y
		float touchWidth = (targetGameObject.GetComponent<RectTransform>() != null) ? targetGameObject.GetComponent<RectTransform>().position.x : targetGameObject.GetComponent<Transform>().position.x; //touch point x

		if(touchHeight >= canvasHeight/2 || forceTop){ //top half of screen
			isTop = true;
		}

		if(touchWidth < -(canvasWidth/4)){ //left corner of screen
			isLeft = true;
		}
		
		if(Mathf.Abs(touchWidth) <= canvasWidth/4){
			isCenter = true;
		}else{ //right corner of screen
			isRight = true;
		}

        GameObject panel;

        // A target in the top half loads the "ModalTooltipBottom" prefab; otherwise
        // "ModalTooltipTop" is used.
        if(isTop){
			panel = Instantiate(Resources.Load("Prefabs/ModalTooltipBottom")) as GameObject;
		}else{
			panel = Instantiate(Resources.Load("Prefabs/ModalTooltipTop")) as GameObject;
		}
 
        //Get the ModalTooltip Object
        ModalTooltip modalTooltip = panel.GetComponent<ModalTooltip>();
        modalTooltip.modalTooltipObject = panel;
        // Unlike ModalPanel, the tooltip goes under "ForcedModalCanvas", which must also be an
        // active object with a CanvasScaler.
        panel.transform.SetParent(GameObject.Find("ForcedModalCanvas").GetComponent<Transform>(), false);

		modalTooltip.targetGameObject = targetGameObject;
        modalTooltip.isTop = isTop;
        modalTooltip.isLeft = isLeft;
        modalTooltip.isCenter = isCenter;
        modalTooltip.isRight = isRight;
 
        return modalTooltip;
    }
 
    
    /// <summary>
    /// Call after NewChoice, so the layout rebuild measures the real button content. The root Image
    /// becomes a black tint whose alpha is tintPercentage / 100, so the default 20 gives 0.2.
    /// </summary>
    public void Show(float tintPercentage = 20.0f, bool blockRaycast = true, float autoHideIn = 999.0f, bool hideOnTouch = true){

		this.hideOnTouch = hideOnTouch;

		//Set Tint
		this.GetComponent<CanvasGroup>().blocksRaycasts = blockRaycast;
		this.GetComponent<Image>().color = new Color(0f, 0f, 0f, tintPercentage/100);
	
		//Calc size of tooltip
		LayoutRebuilder.ForceRebuildLayoutImmediate(modalTooltipBg.GetComponent<RectTransform>());
		LayoutRebuilder.ForceRebuildLayoutImmediate(this.GetComponent<RectTransform>());

		// Both axes are scaled by lossyScale.x, which turns the local rect into world units on the
		// assumption that scaling is uniform.
		Vector2 tooltipSize = modalTooltipBg.GetComponent<RectTransform>().rect.size*modalTooltipBg.GetComponent<RectTransform>().lossyScale.x;

		//Calc size of targetGameObject
		float targetScale = 0.0f;
		if (targetGameObject.GetComponent<RectTransform>() != null){
			targetScale = targetGameObject.GetComponent<RectTransform>().lossyScale.x;
		}else if(targetGameObject.GetComponent<Transform>()){
			targetScale = targetGameObject.GetComponent<Transform>().lossyScale.x;
		}
		// Reads sizeDelta from a RectTransform, so the target needs one here even though the scale
		// lookup above can fall back to Transform.
		var targetSize = targetGameObject.GetComponent<RectTransform>().sizeDelta*targetScale;

		//Move tooltip
		Vector3 vec = new Vector3();

	
				// Starts the bubble at 70% scale and springs it to full size over 0.3 seconds with
				// an overshoot ease.
				modalTooltipBg.GetComponent<RectTransform>().localScale = new Vector3(0.7f, 0.7f, 0.7f);
				modalTooltipBg.GetComponent<RectTransform>().DOScale(new Vector3(1.0f,1.0f,1.0f), 0.3f).SetEase(Ease.OutBack);

		// The bubble is pushed 5% of its width away from the screen edge. For a 400-wide bubble, a
		// left target gives +20 on x and a right target gives -20.
		if(isLeft){
			vec = new Vector3(tooltipSize.x*0.05f, 0);
		}else if(isRight){
			vec = new Vector3(-tooltipSize.x*0.05f, 0);
		}else if(isCenter){
			vec = new Vector3(0, 0);
		}
		// Moves the bubble one target height below a top target, or above any other target.
		vec += new Vector3(0,(isTop)?-targetSize.y:targetSize.y);
		modalTooltipBg.GetComponent<RectTransform>().position = targetGameObject.GetComponent<RectTransform>().position + vec;
		
		//Move tooltip tail thing
		if(isLeft){
			// The tail moves 10% of the bubble width the other way (-40 for a 400-wide bubble) and
			// is mirrored on x so it points toward a left target.
			vec = new Vector3(-tooltipSize.x*0.1f, 0);
			modalTooltipTail.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
		}else if(isRight){
			vec = new Vector3((tooltipSize.x*0.1f), 0);
		}else if(isCenter){
			vec = new Vector3(0, 0);
		}
		// Nudges the tail 4 units up for a top tooltip or 4 down otherwise, relative to the
		// bubble's new position.
		vec += new Vector3(0,(isTop)?4:-4);
		modalTooltipTail.GetComponent<RectTransform>().position = modalTooltipBg.GetComponent<RectTransform>().position + vec;

		// Passing true makes the delay ignore Time.timeScale. The default of 999 seconds keeps the
		// tooltip up until it is touched or a button hides it.
		showTimer = DOVirtual.DelayedCall(autoHideIn, () => {
			Hide();
		}, true);

	}

	void Update()
    {
         // onHidding makes this start Hide only once, although the auto-hide timer can still call
         // Hide as well.
         if (!onHidding && hideOnTouch)
        {
            // Any active touch, or the left mouse button held down, counts as a touch anywhere on
            // screen.
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                Hide();
            }
        }
    }

	/// <summary>
	/// Fades the root out, then destroys it after a real-time 0.3 second delay, independent of the
	/// fade's own completion.
	/// </summary>
	public void Hide(){
		onHidding = true;
		gameObject.GetComponent<CanvasGroup>().DOFade(0.0f, 0.3f);
        var hideTimer = DOVirtual.DelayedCall(0.3f, () => {
            CloseTooltip();
        }, true);
	}

	/// <summary>
	/// Runs after OnEnable, so this 0-to-1 fade starts on the same CanvasGroup as the 0.1-to-1 fade
	/// begun there.
	/// </summary>
	void Start(){
		modalTooltipObject.transform.SetAsLastSibling();
		modalTooltipObject.GetComponent<CanvasGroup>().alpha = 0;
		if(onShowTooltipCompleteCallbackAction != null){
			modalTooltipObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f).SetEase(Ease.OutSine).OnComplete(onShowTooltipComplete);
		}else{
			modalTooltipObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.2f).SetEase(Ease.OutSine);
		}
	}
 
    /// <summary>
    /// Same button wiring as ModalPanel.NewChoice, limited to two buttons and using HideTooltip
    /// instead of HidePanel.
    /// </summary>
    public void NewChoice(ModalTooltipDetails details){

        modalTooltipObject.SetActive(true);

        panelDetails = details;

        button1.gameObject.SetActive(false);
        button2.gameObject.SetActive(false);

        if (details.button1Details != null)
        {
			button1.onClick.RemoveAllListeners();

    		//If the button1Details isn't null then we must have set up some options - so set our yesButton accordingly.
            if (details.button1Details.action != null)
            {
                button1.onClick.AddListener(details.button1Details.action);
            }

            if (details.hideOnClick)
            {
                button1.onClick.AddListener(HideTooltip);
            }
            
            if (details.autoSFX)
            {
				button1.onClick.AddListener(()=>{
					Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
				});
            }

            button1Text.text = details.button1Details.buttonTitle;

            if (details.button1Details.buttonLeftIcon != null)
            {
				button1Icon.sprite = details.button1Details.buttonLeftIcon;
				button1Icon.gameObject.SetActive(true);
            }

			ConfigureButton(details.button1Details, button1);

			button1.gameObject.SetActive(true);
		}

		if(details.button2Details != null)
		{
			button2.onClick.RemoveAllListeners();

            // If the button2Details isn't null then we must have set up some options - so set button2 accordingly.
            if (details.button2Details.action != null)
            {
                button2.onClick.AddListener(details.button2Details.action);
            }

            if (details.hideOnClick)
            {
                button2.onClick.AddListener(HideTooltip);
            }

            if (details.autoSFX)
            {
				button2.onClick.AddListener(()=>{
					Singleton<EazyTools.SoundManager.SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIButtonClick);
				});
            }

            button2Text.text = details.button2Details.buttonTitle;

            if (details.button2Details.buttonLeftIcon != null)
            {
				button2Icon.sprite = details.button2Details.buttonLeftIcon;
				button2Icon.gameObject.SetActive(true);
            }

			ConfigureButton(details.button2Details, button2);

			button2.gameObject.SetActive(true);
		}
	}

	private void ConfigureButton(EventButtonDetails buttonDetails, Button button){
		SpriteState spriteState = new SpriteState();
		spriteState = button.spriteState;
		switch(buttonDetails.buttonColor){
			case BUTTON_COLOR.BLUE:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonBlueWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonBlueWidthPressed");
				break;
			case BUTTON_COLOR.GOLD:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGoldWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGoldWidthPressed");
				break;
			case BUTTON_COLOR.RED:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonRedWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonRedWidthPressed");
				break;
			case BUTTON_COLOR.GREEN:
				button.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGreenWidth");
				spriteState.pressedSprite = Resources.Load<Sprite>("Sprites/Buttons/buttonGreenWidthPressed");
				break;
		}
		button.spriteState = spriteState;
	}
 
    /// <summary>
    /// Runs during Instantiate, before CreateI assigns modalTooltipObject, which is why it uses
    /// gameObject directly.
    /// </summary>
    void OnEnable()
    {
    	//Set as last sibling
		gameObject.transform.SetAsLastSibling();
		gameObject.GetComponent<CanvasGroup>().alpha = 0.1f;
		gameObject.GetComponent<CanvasGroup>().DOFade(1.0f, 0.3f);
    }
 
    /// <summary>
    /// Disables both buttons for the 0.3 second fade, then closes when the fade completes.
    /// </summary>
    public void HideTooltip(){
        button1.interactable = false;
        button2.interactable = false;
		
		modalTooltipObject.GetComponent<CanvasGroup>().DOFade(0.0f,0.3f).OnComplete(CloseTooltip);
    }

    void CloseTooltip()
    {
        modalTooltipObject.SetActive(false);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Stops the auto-hide timer so it cannot call Hide on a tooltip that was already destroyed by
    /// a button or touch.
    /// </summary>
    void OnDestroy()
    {
        showTimer.Kill();
    }

	/// <summary>
	/// Invoked only from Start when a show callback was stored.
	/// </summary>
	private void onShowTooltipComplete(){
		this.onShowTooltipCompleteCallbackAction();
	}

}
