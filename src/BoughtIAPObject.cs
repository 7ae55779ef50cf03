/// <summary>
/// Has no members of its own, so GetProductObject returns the base null.
/// </summary>
public class BoughtIAPObject : BoughtProductObject
{
}
