// Stand-in for UnityEngine.Canvas, CanvasGroup and RectTransformUtility: canvas state kept; screen points mapped into rectangles.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }

		// Layout is never computed here, so there is nothing to bring up to date.
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public static class RectTransformUtility
	{
		// The screen point in rect's local space: through cam into the world (or as it is, for an
		// overlay canvas without a camera), then relative to rect's position and scale.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0)) : new Vector3(screenPoint.x, screenPoint.y, 0);
			Vector3 p = rect.position, s = rect.lossyScale;
			localPoint = new Vector2((world.x - p.x) / s.x, (world.y - p.y) / s.y);
			return true;
		}
	}
}
