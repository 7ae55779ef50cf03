using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar of the pet's needs: each bar is filled as far as its need is, and the light and energy
/// buttons that the bedroom shows sit on it.
/// </summary>
public class StatusBarsController : MonoBehaviour
{
	public Button buttonLight;
	public Button buttonEnergy;

	public Image hungerBar;
	public Image happinessBar;
	public Image energyBar;
	public Image hygieneBar;

	// The light and energy buttons show only while the bedroom is loaded; BedroomController shows them.
	void Awake()
	{
		buttonLight.gameObject.SetActive(false);
		buttonEnergy.gameObject.SetActive(false);
	}

	void Update()
	{
		PlayerController.Status status = Singleton<PlayerController>.I.status;
		hungerBar.fillAmount = (float)status.Hunger / PlayerController.Status.MAX_VALUE;
		happinessBar.fillAmount = (float)status.Happiness / PlayerController.Status.MAX_VALUE;
		energyBar.fillAmount = (float)status.Energy / PlayerController.Status.MAX_VALUE;
		hygieneBar.fillAmount = (float)status.Hygiene / PlayerController.Status.MAX_VALUE;
	}
}
