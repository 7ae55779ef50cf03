/*
 * Holds one promotion parsed from the cross-ads server reply, plus the banner texture downloaded
 * for it afterwards.
 */
using UnityEngine;

public class CrossPromotionObject
{
	public int idPromotion;
	public int idGameDestination;
	public string googlePlayGameDestinationId;
	public string appStoreGameDestinationId;
	public int standarPrize;
	public int premiumPrize;
	public bool pendingPrize;
	public string bannerImageName;
	public Texture2D bannerTexture;
	public int premiumPrizeChance;
	
}
