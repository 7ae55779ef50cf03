/// <summary>
/// Declares nothing of its own; its GetProductObject is the base one and returns null.
/// </summary>
public class BoughtDiamondsObject : BoughtProductObject
{
}
