// Stand-in for UnityEngine.UI layout: CanvasScaler and LayoutRebuilder (no layout is computed).
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		// The game's canvases are laid out for a 1080x1920 portrait screen.
		public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
	}

	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}
