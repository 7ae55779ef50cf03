/*
 * Holds a pending reward's id and its standard and premium prize amounts.
 */
using UnityEngine;

public class CrossPromotionRewardObject
{
	public int standarPrize;
	public int premiumPrize;
	public int idReward;
}
