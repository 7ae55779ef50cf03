/// <summary>
/// A spiderweb spot in a room, saved as int; the code names no value.
/// </summary>
public enum SPIDERWEB_ELEMENT
{
}
