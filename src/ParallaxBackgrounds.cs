using UnityEngine;

/// <summary>
/// The Run minigame's backgrounds, laid side by side. When the runner passes the trigger under
/// the second one, the first, already behind it, moves in front of the last, so the landscape
/// never ends.
/// </summary>
public class ParallaxBackgrounds : MonoBehaviour
{
	public Transform[] backgrounds;

	public void ChangeBackgrounds()
	{
		Transform first = backgrounds[0];
		Transform last = backgrounds[backgrounds.Length - 1];
		// The backgrounds are evenly spaced, so the gap between the first two is the step.
		float step = backgrounds[1].position.x - first.position.x;
		first.position = new Vector3(last.position.x + step, first.position.y, first.position.z);

		for (int i = 0; i < backgrounds.Length - 1; i++)
		{
			backgrounds[i] = backgrounds[i + 1];
		}
		backgrounds[backgrounds.Length - 1] = first;
	}
}
