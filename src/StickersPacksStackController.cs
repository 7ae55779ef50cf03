using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stack of sticker packs the player owns in the album: one for each kind, with how many.
/// </summary>
public class StickersPacksStackController : MonoBehaviour
{
	public GameObject packElement;
	public GameObject packsContainer;

	void Start()
	{
		Load();
	}

	public void Load()
	{
		packElement.SetActive(false);
		foreach (Transform pack in packsContainer.transform)
		{
			if (pack.gameObject != packElement)
			{
				Destroy(pack.gameObject);
			}
		}

		foreach (BoughtStickersPackObject boughtPack in Singleton<PlayerController>.I.boughtStickersPacks.FindAll(x => x.currentQuantity > 0))
		{
			StickersPackObject pack = Singleton<ProductController>.I.productsStickersPacks.Find(x => x.id == boughtPack.id);
			GameObject element = Instantiate(packElement, packsContainer.transform, false);
			element.name = "StickersPack" + boughtPack.id;
			element.SetActive(true);
			element.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Album/" + pack.imageName);
			element.transform.Find("LabelAmount").GetComponent<Text>().text = "x" + boughtPack.currentQuantity;
		}
	}
}
