/// <summary>
/// A piece of furniture or of the exterior: type is the slot (a child object of the room),
/// locationRoom a ROOM name or "EXTERIOR".
/// </summary>
public class DecorationObject : ProductObject
{
	public string type;
	public string locationRoom;
	public int levelRequired;
	public double expMultiplier;
	public bool byDefault;
}
