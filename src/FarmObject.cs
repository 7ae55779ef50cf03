/// <summary>
/// A farm of the catalogue, with its spawn time and capacity.
/// </summary>
public class FarmObject : ProductObject
{
	public float timeSpawn;
	public int capacity;
	public bool byDefault;
}
