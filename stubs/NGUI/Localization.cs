// Stands in for NGUI's Localization: Localization.language selects the key table
// src/Resources/Localization/<language>.txt (one "key = value" a line); Get gives the value, or the key
// itself where the table has none.
using System.Collections.Generic;
using UnityEngine;

public static partial class Localization
{
	static string mLanguage = "";
	static Dictionary<string, string> mTable = new Dictionary<string, string>();

	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value ?? "";
			mTable = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Localization/" + mLanguage);
			if (asset == null || string.IsNullOrEmpty(asset.text)) return;
			foreach (string line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				mTable[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	public static bool Exists(string key) { return key != null && mTable.ContainsKey(key); }

	public static string Get(string key)
	{
		string value;
		return key != null && mTable.TryGetValue(key, out value) ? value : key;
	}

	public static string Format(string key, params object[] parameters) { return string.Format(Get(key), parameters); }
}
