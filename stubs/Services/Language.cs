// Stand-in for the localization plug-in (Language and LanguageCode): reads one key=value table a
// language from AppContext.BaseDirectory + "Languages/<CODE>.txt" (shipped with the game). A
// language without a table falls back to English; a key missing from the table returns the key.
using System;
using System.Collections.Generic;
using System.IO;

public enum LanguageCode { EN, FR, IT, ES, DE, ID, PT_BR, RU, KO, JA, ZH, ZH_TW }

public static class Language
{
	static LanguageCode current = LanguageCode.EN;
	static readonly Dictionary<LanguageCode, Dictionary<string, string>> tables = new Dictionary<LanguageCode, Dictionary<string, string>>();

	/// <summary>The language last switched to (English at start).</summary>
	public static LanguageCode Current => current;

	public static void SwitchLanguage(LanguageCode code)
	{
		current = code;
	}

	public static string Get(string key)
	{
		var table = Table(current) ?? Table(LanguageCode.EN);
		return table != null && table.TryGetValue(key, out var value) ? value : key;
	}

	static Dictionary<string, string> Table(LanguageCode code)
	{
		if (tables.TryGetValue(code, out var table))
			return table;
		string path = Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");
		if (File.Exists(path))
		{
			table = new Dictionary<string, string>();
			foreach (var line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq <= 0 || line.TrimStart().StartsWith("#"))
					continue;
				table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		tables[code] = table;
		return table;
	}

	internal static void ResetStandIn()
	{
		current = LanguageCode.EN;
		tables.Clear();
	}
}
