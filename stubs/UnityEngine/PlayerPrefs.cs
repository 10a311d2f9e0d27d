// Stand-in for UnityEngine.PlayerPrefs: kept in a file under Application.DataRoot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_LoadedFrom;

		static string FilePath { get { return Application.DataRoot + "/PlayerPrefs.txt"; } }

		// One entry a line: type letter, tab, key, tab, value; keys and values escaped.
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values != null && s_LoadedFrom == FilePath) return s_Values;
				s_LoadedFrom = FilePath;
				s_Values = new Dictionary<string, string>();
				if (File.Exists(s_LoadedFrom))
					foreach (string line in File.ReadAllLines(s_LoadedFrom, Encoding.UTF8))
					{
						int tab = line.IndexOf('\t');
						if (tab < 0) continue;
						s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return s_Values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 >= s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			Directory.CreateDirectory(Application.DataRoot);
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}

		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) { Set(key, "s" + (value ?? "")); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key);
			int r;
			return v != null && v[0] == 'i' && int.TryParse(v.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v = Get(key);
			return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
