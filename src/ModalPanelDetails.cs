using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// What a ModalPanel shows: title, text, an optional icon and input, up to three buttons and the
/// close button. Buttons hide the panel unless hideOnClick is turned off; they click only with autoSFX.
/// </summary>
public class ModalPanelDetails
{
	public string title;
	public string question;
	public Sprite iconImage;
	public bool showInput;
	public bool hideCloseButton;

	public EventButtonDetails button1Details;
	public EventButtonDetails button2Details;
	public EventButtonDetails button3Details;

	public UnityAction closeButtonAction;
	public UnityAction onShowPanelComplete;

	public bool hideOnClick = true;
	public bool autoSFX;
}
