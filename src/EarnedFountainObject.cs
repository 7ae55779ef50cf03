public class EarnedFountainObject : BoughtProductObject
{
	/// <summary>
	/// One fountain is in use at a time.
	/// </summary>
	public override void Equip()
	{
		Singleton<PlayerController>.I.earnedFountains.ForEach(x => x.equipped = false);
		base.Equip();
	}
}
