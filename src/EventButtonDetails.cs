using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One button of a ModalPanel or ModalTooltip: its title, colour, optional left icon, and what a click
/// does (actionWithInputValue gets the panel's input text).
/// </summary>
public class EventButtonDetails
{
	public string buttonTitle;
	public BUTTON_COLOR buttonColor;
	public Sprite buttonLeftIcon;
	public UnityAction action;
	public UnityAction<string> actionWithInputValue;
}
