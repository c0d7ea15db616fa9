// Replaces NGUI's localisation: the texts of Resources/Localization.txt, a column a language.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization {
	static string[] languages;
	static Dictionary<string, string[]> texts;

	public static string language { get; set; }

	// The text of key in the current language, or the key itself where there is none.
	public static string Get(string key) {
		if (texts == null) Load();
		int column = Array.IndexOf(languages, language);
		string[] row;
		if (column > 0 && texts.TryGetValue(key, out row) && column < row.Length && row[column].Length > 0) return row[column];
		return key;
	}

	static void Load() {
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt"));
		languages = lines[0].Split(',');
		texts = new Dictionary<string, string[]>();
		for (int i = 1; i < lines.Length; i++) {
			string[] row = lines[i].Split(',');
			if (row[0].Length > 0) texts[row[0]] = row;
		}
	}
}
