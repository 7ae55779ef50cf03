/// <summary>
/// A slot of the prize roulette; chance is its weight among all slots.
/// </summary>
public class RoulettePrize
{
	public int id;
	public Price prize;
	public int chance;
}
