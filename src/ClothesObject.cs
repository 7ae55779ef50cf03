/// <summary>
/// Catalogue clothes: the shop lists them by levelRequired; worn ones add expMultiplier.
/// </summary>
public class ClothesObject : ProductObject
{
	public string type;
	public string slotName;
	public string attachmentName;
	public int levelRequired;
	public double expMultiplier;
	public bool byDefault;
}
