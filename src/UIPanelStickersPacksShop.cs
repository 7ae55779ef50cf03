using EazyTools.SoundManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The album's sticker-pack shop: one row for each pack of the catalogue with its price; a row's
/// button buys one pack. The panel lives in the album scene, so closing only hides it, to be
/// opened again.
/// </summary>
public class UIPanelStickersPacksShop : GenericPanelController
{
	public GameObject packElement;
	public GameObject packsContainer;

	UnityAction onClose;

	/// <summary>
	/// onClose runs each time the shop closes.
	/// </summary>
	public void OpenPanel(UnityAction onClose)
	{
		this.onClose = onClose;
		LoadPacks();
		OpenPanel();
	}

	void LoadPacks()
	{
		packElement.SetActive(false);
		foreach (Transform row in packsContainer.transform)
		{
			if (row.gameObject != packElement)
			{
				Destroy(row.gameObject);
			}
		}

		foreach (StickersPackObject pack in Singleton<ProductController>.I.productsStickersPacks)
		{
			StickersPackObject packToBuy = pack;
			GameObject row = Instantiate(packElement, packsContainer.transform, false);
			row.name = "StickersPack" + pack.id;
			row.SetActive(true);
			row.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Album/" + pack.imageName);
			row.transform.Find("LabelName").GetComponent<Text>().text = GameObjectTranslator.i18n(pack.nameKey);
			row.transform.Find("LabelPrice").GetComponent<Text>().text = pack.price.GetValue().ToString();
			row.transform.Find("PriceIcon").GetComponent<Image>().sprite = pack.price.GetSpriteIcon();
			row.GetComponent<Button>().onClick.AddListener(() => BuyPack(packToBuy));
		}
	}

	/// <summary>
	/// Coins or diamonds, as the pack's price says; when they are short, the purchase's own popup
	/// tells the player.
	/// </summary>
	public void BuyPack(StickersPackObject pack)
	{
		if (Singleton<CashTransactionsController>.I.BuyStickersPack(pack) == PURCHASE_RESULT.YES)
		{
			Singleton<SoundManager>.I.PlaySound(Singleton<AudioController>.I.sfxUIBuyItem);
		}
	}

	public override void ClosePanel()
	{
		if (currentLayer == this)
		{
			currentLayer = null;
		}
		gameObject.SetActive(false);
		if (onClose != null)
		{
			onClose();
		}
	}
}
