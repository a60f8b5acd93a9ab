// Stand-in for the game engine's PlayerPrefs (not the real engine): key=value lines in prefs.txt
// under Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "prefs.txt";
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string loadedFrom;

		// The folder in use, with its values loaded if it changed since the last call.
		static string Folder()
		{
			string dir = Application.persistentDataPath;
			if (dir == loadedFrom) return dir;
			loadedFrom = dir;
			values.Clear();
			string file = Path.Combine(dir, FileName);
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
				}
			}
			return dir;
		}

		static void Write()
		{
			string dir = Folder();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
			{
				sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
			}
			File.WriteAllText(Path.Combine(dir, FileName), sb.ToString());
		}

		// Backslashes, line breaks and '=' are escaped so that every entry stays one line.
		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					sb.Append(s[i]);
					continue;
				}
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			Folder();
			return values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			Folder();
			return values.TryGetValue(key, out string s) ? s : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Folder();
			values[key] = value ?? "";
			// Each change rewrites the whole prefs file at once, unlike the engine, which keeps
			// changes in memory until Save is called or the application quits.
			Write();
		}

		public static bool HasKey(string key)
		{
			Folder();
			return values.ContainsKey(key);
		}

		public static void Save()
		{
			Write();
		}

		public static void DeleteAll()
		{
			Folder();
			values.Clear();
			Write();
		}
	}
}
