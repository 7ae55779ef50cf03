public class EarnedFountainObject : BoughtProductObject
{
	/// <summary>
	/// One fountain is in use at a time.
	/// </summary>
	public override void Equip()
	{
		foreach (EarnedFountainObject other in Singleton<PlayerController>.I.earnedFountains)
		{
			other.equipped = false;
		}
		base.Equip();
	}
}
