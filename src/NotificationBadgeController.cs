using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A badge with the number of new products not seen yet: of one room's decoration, or of all the
/// new products (ALL_NEWS); or of the blog entries newer than the last one read (BLOG). It hides
/// its badge while there are none.
/// </summary>
public class NotificationBadgeController : MonoBehaviour
{
	public enum VALUE_TYPE
	{
		ALL_NEWS = 0,
		NEWS_FOR_DINNINGROOM,
		NEWS_FOR_BATHROOM,
		NEWS_FOR_KITCHEN,
		NEWS_FOR_BEDROOM,
		BLOG
	}

	public VALUE_TYPE valueType;
	public GameObject badgeObject;
	public Text valueText;

	// The room may change while the badge is shown, so it is counted again each frame.
	void Update()
	{
		UpdateBadge();
	}

	public void UpdateBadge()
	{
		int count;
		switch (valueType)
		{
			case VALUE_TYPE.NEWS_FOR_DINNINGROOM:
				count = CountNewDecoration(ROOM.DINNINGROOM);
				break;
			case VALUE_TYPE.NEWS_FOR_BATHROOM:
				count = CountNewDecoration(ROOM.BATHROOM);
				break;
			case VALUE_TYPE.NEWS_FOR_KITCHEN:
				count = CountNewDecoration(ROOM.KITCHEN);
				break;
			case VALUE_TYPE.NEWS_FOR_BEDROOM:
				count = CountNewDecoration(ROOM.BEDROOM);
				break;
			case VALUE_TYPE.BLOG:
				count = Singleton<BlogController>.I.entries == null ? 0 : Singleton<BlogController>.I.entries.FindAll(x => x.id > GC.I().lastReadedBlogEntryId).Count;
				break;
			default:
				count = GC.I().newDecorations.Count + GC.I().newClothes.Count + GC.I().newFood.Count;
				break;
		}
		badgeObject.SetActive(count > 0);
		valueText.text = count.ToString();
	}

	int CountNewDecoration(ROOM room)
	{
		return Singleton<ProductController>.I.productsDecoration.FindAll(x => x.locationRoom == room.ToString() && GC.I().newDecorations.Contains(x.id)).Count;
	}
}
