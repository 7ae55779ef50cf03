// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIStyle, GUIStyleState): styles keep their values; nothing is drawn.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		// There is no screen to draw on.
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
