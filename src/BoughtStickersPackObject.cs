/// <summary>
/// Adds nothing to BoughtConsumableObject, so GetProductObject still returns the base null.
/// </summary>
public class BoughtStickersPackObject : BoughtConsumableObject
{
}
