using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's texts, read from strings.txt beside the game: one "key TAB text" a line. A missing
/// key throws.
/// </summary>
public class TextManager {
	public static Dictionary<string, string> translate = load();

	static Dictionary<string, string> load() {
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "strings.txt"))) {
			int tab = line.IndexOf('\t');
			if (tab > 0) d[line.Substring(0, tab)] = line.Substring(tab + 1);
		}
		return d;
	}
}
