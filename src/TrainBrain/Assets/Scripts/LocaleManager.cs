using System;
using System.Collections.Generic;
using UnityEngine;

// The game's texts: one key=value file in Resources (Locale/zh.txt, Chinese). A value may hold {name}
// placeholders, filled from getLiteral's arguments, and \n for a line break. An unknown key comes back as it is.
public static class LocaleManager
{
	public static string LocalePath = "Locale/zh";

	private static Dictionary<string, string> literals;

	// Loads the texts once (later calls keep what was loaded).
	public static void loadCurrentLocale ()
	{
		if (literals != null)
			return;
		literals = new Dictionary<string, string> ();
		TextAsset asset = (TextAsset)Resources.Load (LocalePath, typeof(TextAsset));
		if (asset == null) {
			Debug.Log ("LocaleManager: no " + LocalePath + " in Resources");
			return;
		}
		foreach (string raw in asset.text.Split ('\n')) {
			string line = raw.TrimEnd ('\r');
			int eq = line.IndexOf ('=');
			if (eq <= 0)
				continue;
			literals [line.Substring (0, eq).Trim ()] = line.Substring (eq + 1).Replace ("\\n", "\n");
		}
	}

	public static string getLiteral (string key)
	{
		if (key == null)
			return null;
		loadCurrentLocale ();
		string value;
		if (literals.TryGetValue (key, out value))
			return value;
		return key;
	}

	public static string getLiteral (string key, string name, string value)
	{
		return fill (getLiteral (key), name, value);
	}

	public static string getLiteral (string key, string name1, string value1, string name2, string value2)
	{
		return fill (fill (getLiteral (key), name1, value1), name2, value2);
	}

	private static string fill (string text, string name, string value)
	{
		if (text == null || name == null)
			return text;
		return text.Replace ("{" + name + "}", value ?? string.Empty);
	}
}
