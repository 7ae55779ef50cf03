using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the dirt of the room on show from its DirtRoomData: the stains where they lie, the
/// spiderwebs it has and how grimy its background is.
/// </summary>
public class DirtController : MonoBehaviour
{
	public Image backgroundDirt;

	public Transform stainsContainer;

	// Holds one spiderweb spot for each SPIDERWEB_ELEMENT value, in the enum's order.
	public Transform spiderwebsContainer;

	public void Load()
	{
		DirtRoomData dirtRoomData = Singleton<PlayerController>.I.roomsDirtData.Find(x => x.room == Singleton<PlayerController>.I.status.currentRoom);

		foreach (Transform stain in stainsContainer)
		{
			Destroy(stain.gameObject);
		}
		foreach (DirtElement dirtElement in dirtRoomData.dirtElements)
		{
			GameObject stain = Instantiate(Resources.Load("Prefabs/Dirt/Dirt" + (int)dirtElement.dirtElement)) as GameObject;
			stain.transform.SetParent(stainsContainer, false);
			stain.transform.localPosition = dirtElement.position;
		}

		for (int i = 0; i < spiderwebsContainer.childCount; i++)
		{
			spiderwebsContainer.GetChild(i).gameObject.SetActive(dirtRoomData.spiderwebElements.Contains((SPIDERWEB_ELEMENT)i));
		}

		backgroundDirt.color = new Color(1, 1, 1, dirtRoomData.percentageOfBgDirt / 100f);
	}
}
