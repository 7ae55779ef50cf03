using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar with the player's coins and diamonds. Its texts follow PlayerController, except while
/// disableUpdate is set (a reward animation counts them up itself).
/// </summary>
public class CashBarController : MonoBehaviour
{
	public Text coinsText;
	public Text diamodsText;
	public Image coinIco;
	public Image diamondIco;
	public bool disableUpdate = false;

	void Update()
	{
		if (!disableUpdate)
		{
			coinsText.text = Singleton<PlayerController>.I.Coins.ToString();
			diamodsText.text = Singleton<PlayerController>.I.Diamonds.ToString();
		}
	}
}
