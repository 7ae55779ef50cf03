using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fill is kept as a fraction from 0 to 1; the input amounts are on a 0..percentageMax scale.
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public float percentage;
	public Image bar;
	public int percentageMax = 100;
	Tween tween;

	public void AnimatedProgressUpdate(float amount)
	{
		// A running update is completed first, so this one adds to its end value.
		tween.Kill(true);
		// With percentageMax 100, adding 30 at 0.8 is capped to 0.2, so the bar stops at 1.
		amount = amount / percentageMax;
		if (amount + percentage > 1)
			amount = 1 - percentage;

		tween = DOTween.To(() => percentage, x => percentage = x, percentage + amount, .8f).SetEase(Ease.OutSine);

	}

	public void InstantProgressUpdate(float amount)
	{
		amount = amount / percentageMax;
		if (amount + percentage > 1)
			amount = 1 - percentage;
		percentage += amount;
	}

	public void InstantProgressSet(float amount)
	{
		amount = amount / percentageMax;
		if (amount > 1)
			amount = 1;
		percentage = amount;
	}

	public void ResetProgressBar()
	{
		percentage = 0;
	}

	/// <summary>
	/// Compared against 1 within float rounding, as partial amounts summed to the maximum can end just below it.
	/// </summary>
	public bool isReady()
	{
		return PlayerCharacterController.ApproximatelyFunction(percentage, 1);
	}

	// Update is called once per frame
	void Update ()
	{
		bar.fillAmount = percentage;
	}
}
