/// <summary>
/// Colour of a dialog button (ModalPanel picks the button sprite by it).
/// </summary>
public enum BUTTON_COLOR
{
	BLUE = 0,
	GOLD,
	RED,
	GREEN
}
