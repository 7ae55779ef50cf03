/// <summary>
/// Kind of a dirt stain in a room, saved as int; the code names no value.
/// </summary>
public enum DIRT_ELEMENT
{
}
