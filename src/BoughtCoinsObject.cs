/// <summary>
/// Adds no members, and GetProductObject stays the base one, returning null.
/// </summary>
public class BoughtCoinsObject : BoughtProductObject
{
}
