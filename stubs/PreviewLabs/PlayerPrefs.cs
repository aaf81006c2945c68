// Working replacement of the PreviewLabs PlayerPrefs plug-in: typed values by key, kept in a text file
// (PlayerPrefs.txt in the working directory, or the file RALVELIA_PREFS names) and written by Flush.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		// Reads the prefs from a file (the host and the tests choose it; otherwise the first access does).
		public static void Open(string path)
		{
			file = path;
			values = new Dictionary<string, string>();
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0)
					values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}

		static Dictionary<string, string> Values()
		{
			if (values == null)
				Open(Environment.GetEnvironmentVariable("RALVELIA_PREFS") ?? "PlayerPrefs.txt");
			return values;
		}

		public static void Flush()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values())
				sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(file, sb.ToString());
		}

		public static string GetString(string key, string default_value)
		{
			string v;
			return Values().TryGetValue(key, out v) ? v : default_value;
		}
		public static int GetInt(string key, int default_value)
		{
			int i;
			return int.TryParse(GetString(key, null), out i) ? i : default_value;
		}
		public static long GetLong(string key, long default_value)
		{
			long l;
			return long.TryParse(GetString(key, null), out l) ? l : default_value;
		}
		public static bool GetBool(string key, bool default_value)
		{
			bool b;
			return bool.TryParse(GetString(key, null), out b) ? b : default_value;
		}

		public static void SetString(string key, string value) { Values()[key] = value ?? string.Empty; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void SetLong(string key, long value) { SetString(key, value.ToString()); }
		public static void SetBool(string key, bool value) { SetString(key, value.ToString()); }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : (s[i] == 'n' ? '\n' : s[i]));
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}
}
