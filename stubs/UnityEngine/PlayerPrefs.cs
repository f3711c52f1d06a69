// Stand-in for the Unity engine: PlayerPrefs, kept in a text file (PLAYERPREFS, else
// playerprefs.txt in the working directory), read at first use and written by Save.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						string[] p = line.Split('\t');
						if (p.Length == 3) values[Unescape(p[1])] = p[0] == "i" ? (object)int.Parse(p[2]) : Unescape(p[2]);
					}
				return values;
			}
		}

		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Values)
				lines.Add((p.Value is int ? "i\t" : "s\t") + Escape(p.Key) + "\t" + Escape(p.Value.ToString()));
			File.WriteAllLines(Path, lines);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			var b = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 'n' ? '\n' : c == 't' ? '\t' : c; }
				b.Append(c);
			}
			return b.ToString();
		}
	}
}
