using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The album's pages: each sticker sheet of the catalogue with the stickers the player holds on
/// it, how many of them, and how many times the sheet was completed.
/// </summary>
public class StickersSheetSelectorController : MonoBehaviour
{
	public GameObject sheetElement;
	public GameObject sheetsContainer;

	public void Show()
	{
		sheetElement.SetActive(false);
		foreach (Transform sheet in sheetsContainer.transform)
		{
			if (sheet.gameObject != sheetElement)
			{
				Destroy(sheet.gameObject);
			}
		}
		PlayerController player = Singleton<PlayerController>.I;
		foreach (StickersSheet sheet in Singleton<AlbumController>.I.stickersSheets)
		{
			GameObject element = Instantiate(sheetElement, sheetsContainer.transform, false);
			element.name = "StickersSheet" + sheet.id;
			element.SetActive(true);
			element.transform.Find("SheetImage").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Album/" + sheet.imageName);

			// A sticker not held leaves its place on the sheet empty.
			int held = 0;
			foreach (Sticker sticker in sheet.stickers)
			{
				PlayerController.StickerStatus stickerStatus = player.stickersStatus.Find(x => x.idSticker == sticker.id);
				bool isHeld = stickerStatus != null && stickerStatus.quantity > 0;
				GameObject place = element.transform.Find("Sticker" + sticker.id).gameObject;
				place.SetActive(isHeld);
				if (isHeld)
				{
					held++;
					place.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Album/Stickers/" + sticker.imageName);
				}
			}
			element.transform.Find("LabelStickers").GetComponent<Text>().text = held + "/" + sheet.stickers.Count;

			PlayerController.AlbumSheetStatus sheetStatus = player.albumSheetsStatus.Find(x => x.idAlbumSheet == sheet.id);
			element.transform.Find("LabelTimesCompleted").GetComponent<Text>().text = (sheetStatus != null ? sheetStatus.timesBurned : 0).ToString();
		}
	}
}
