using UnityEngine;

/// <summary>
/// Base of the scene controllers: the Escape (back) key goes back to the previous scene.
/// </summary>
public class GenericSceneController : MonoBehaviour
{
	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GoBack();
		}
	}

	public virtual void GoBack()
	{
	}
}
