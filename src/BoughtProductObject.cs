using System;

/// <summary>
/// Something the player owns: the id of its catalogue entry, when it was bought, whether the
/// server has it, and (for the kinds that can be worn or placed) whether it is in use.
/// equipped is a public field: the shop reads it by reflection.
/// </summary>
public class BoughtProductObject
{
	public int id;
	public DateTime boughtDate;
	public bool exportedToServer;
	public bool equipped;

	public bool Equipped()
	{
		return equipped;
	}

	/// <summary>
	/// Puts the item in use; the kinds that allow one item in use at a time first take the others
	/// off.
	/// </summary>
	public virtual void Equip()
	{
		equipped = true;
	}

	public void Unequip()
	{
		equipped = false;
	}

	/// <summary>
	/// The catalogue entry of this item; each kind that is looked up overrides it.
	/// </summary>
	public virtual ProductObject GetProductObject()
	{
		return null;
	}
}
