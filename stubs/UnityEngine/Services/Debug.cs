// Stand-in for UnityEngine.Debug: every line goes to game.log in the data folder; errors and exceptions also to stderr with their stack.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object fileLock = new object();

		public static void Log(object message) { Write("Log", Text(message)); }
		public static void LogWarning(object message) { Write("Warning", Text(message)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning", string.Format(format, args)); }

		public static void LogError(object message)
		{
			string line = Text(message) + Environment.NewLine + new StackTrace(1, true);
			Write("Error", line);
			Console.Error.WriteLine(line);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception", exception.ToString());
			Console.Error.WriteLine(exception);
		}

		// Draws in the editor's scene view only; there is none here.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		static void Write(string kind, string text)
		{
			lock (fileLock)
				File.AppendAllText(Path.Combine(Application.persistentDataPath, "game.log"), kind + ": " + text + Environment.NewLine);
		}
	}
}
