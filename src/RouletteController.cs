using System.Collections.Generic;

/// <summary>
/// The prize roulette's slots, from the catalogue.
/// </summary>
public class RouletteController : Singleton<RouletteController>
{
	public List<RoulettePrize> roulettePrizes = new List<RoulettePrize>();

	public override void ResetSingleton()
	{
		roulettePrizes = new List<RoulettePrize>();
	}
}
