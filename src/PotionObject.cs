/// <summary>
/// A potion entry of the catalogue, adding a description key to the product fields.
/// </summary>
public class PotionObject : ProductObject
{
	public string descriptionKey;
}
