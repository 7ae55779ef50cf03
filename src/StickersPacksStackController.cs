using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stack of sticker packs the player owns in the album: one for each kind, with how many; a tap
/// on one opens a pack of that kind.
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
			element.GetComponent<Button>().onClick.AddListener(() => OpenPack(boughtPack, pack));
		}
	}

	/// <summary>
	/// Takes one pack of that kind: its amount of stickers of each quality, drawn at random from the
	/// album's, go to the player as new stickers, and coins between its minimum and maximum are
	/// credited (the transaction saves the game); the stack and the sheets show the change.
	/// </summary>
	void OpenPack(BoughtStickersPackObject boughtPack, StickersPackObject pack)
	{
		boughtPack.currentQuantity--;
		DrawStickers(STICKER_QUALITY.COMMON, pack.commonAmount);
		DrawStickers(STICKER_QUALITY.SPECIAL, pack.specialAmount);
		DrawStickers(STICKER_QUALITY.UNIQUE, pack.uniqueAmount);
		Singleton<CashTransactionsController>.I.MakePossitiveTransaction(TRANSACTION_TYPE.GENERIC_REWARD, new Price(Random.Range(pack.coinsMin, pack.coinsMax + 1)));
		Load();
		FindObjectOfType<StickersSheetSelectorController>().Show();
	}

	void DrawStickers(STICKER_QUALITY quality, int amount)
	{
		List<PlayerController.StickerStatus> stickersStatus = Singleton<PlayerController>.I.stickersStatus;
		List<Sticker> stickers = Singleton<AlbumController>.I.stickersSheets.SelectMany(x => x.stickers).Where(x => x.quality == quality).ToList();
		for (int i = 0; i < amount && stickers.Count > 0; i++)
		{
			Sticker sticker = stickers[Random.Range(0, stickers.Count)];
			if (stickersStatus.Find(x => x.idSticker == sticker.id) == null)
				GamePersistController.LoadPlayerStickerStatus(sticker.id, 0);
			stickersStatus.Find(x => x.idSticker == sticker.id).quantity++;
			GC.I().newStickers.Add(sticker.id);
		}
	}
}
