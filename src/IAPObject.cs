/// <summary>
/// A store purchase of the catalogue, known to the store by providerName.
/// </summary>
public class IAPObject : ProductObject
{
	public string providerName;
	public bool isConsumable;
}
