using UnityEngine;

/// <summary>
/// One slot of the prize roulette: the prize it holds and the wheel angle, in degrees, where it
/// sits.
/// </summary>
public class RoulettePrizeObject : MonoBehaviour
{
	public int id;
	public Price prize;
	public float angle;
}
