// Stand-in for UnityEngine.Screen: a 1080x1920 phone screen (the cameras' size) whose orientation the game sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}
}
