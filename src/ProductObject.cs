/// <summary>
/// A catalogue entry. Its data are public fields: Util.ToDerived copies them into the product
/// kind (FoodObject, DecorationObject, ...).
/// </summary>
public class ProductObject
{
	public int id;
	public Price price;
	public string imageName;
	public string nameKey;
	public bool available;
	public bool isNew;
	public bool isOffer;
}
