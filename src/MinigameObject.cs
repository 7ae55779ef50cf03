/*
 * Plain data for one minigame: translation keys, icon name, level gate, display flags and coin
 * prize bands keyed by score ranges.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinigameObject 
{
	public class CoinPrize
	{
		public int scoreFrom;
		public int scoreTo;
		public float scoreForCoin;
	}

	public int id;
	public string nameKey;
	public string descriptionKey;
	public string imageName;
	public int levelRequired;
	public int scoreForExp;
	public int order;
	public bool isNew;
	public bool isComingSoon;
	public bool available;

	public List<CoinPrize> coinsPrizes;
}
