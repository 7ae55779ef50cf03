/// <summary>
/// A fountain of the catalogue, with the likes it requires.
/// </summary>
public class FountainObject : ProductObject
{
	public int likesRequired;
	public bool byDefault;
}
