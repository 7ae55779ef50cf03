// Stand-in for the layout group on the Traffic board's lane holder (an Inspector component the code never names): each lane one step above the one before.
using UnityEngine;

public class LaneLayout : MonoBehaviour
{
	public float step = 100f;

	void LateUpdate()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).localPosition = new Vector3(0, i * step, 0);
		}
	}
}
