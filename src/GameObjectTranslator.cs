using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts by key, read from Resources/strings_en.txt beside the game: one "KEY=text" a line,
/// with {0} where the caller formats a value in.
/// </summary>
public class GameObjectTranslator
{
	static Dictionary<string, string> texts;

	/// <summary>
	/// The text for key, or key itself when the file has no such key.
	/// </summary>
	public static string i18n(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "strings_en.txt")))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
				{
					texts[line.Substring(0, separator)] = line.Substring(separator + 1);
				}
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
