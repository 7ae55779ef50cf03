// Stand-in for UnityEngine.RemoteSettings: no remote values arrive here, so every getter answers its default.
namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		public static event UpdatedEventHandler Updated;

		public static int GetInt(string key, int defaultValue) { return defaultValue; }
	}
}
