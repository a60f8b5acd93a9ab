// Stand-in for the UI kit's Localization (not the real kit): one column of Resources/Localization.csv at a time.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string mLanguage;
	static string[] mLanguages = new string[0];
	static Dictionary<string, string> mDict;

	/// <summary>The current language ("English" until set). Setting loads its column and sends OnLocalize to every active object.</summary>
	public static string language
	{
		get { return mLanguage ?? "English"; }
		set
		{
			Load(value);
			List<GameObject> objects = new List<GameObject>(Engine.Objects);
			foreach (GameObject go in objects)
				if (go != null && go.activeInHierarchy) go.SendMessage("OnLocalize");
		}
	}

	/// <summary>The languages of the CSV header, after KEY.</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (mDict == null) Load(language);
			return mLanguages;
		}
	}

	/// <summary>The key's text in the current language; the key itself when it has none.</summary>
	public static string Get(string key)
	{
		if (key == null) return null;
		if (mDict == null) Load(language);
		string val;
		return mDict.TryGetValue(key, out val) && !string.IsNullOrEmpty(val) ? val : key;
	}

	static void Load(string lang)
	{
		mLanguage = lang;
		mDict = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null || asset.text == null) return;
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		List<string> header = rows[0];
		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		int col = header.IndexOf(lang);
		if (col < 1) return;
		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];
			if (row.Count == 0 || row[0].Length == 0) continue;
			mDict[row[0]] = col < row.Count ? row[col] : "";
		}
	}

	/// <summary>Rows of fields; a quoted field may hold commas, line breaks and doubled quotes.</summary>
	static List<List<string>> ParseCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
			else if (c == '\r' || c == '\n')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
				row = new List<string>();
				field.Clear();
				any = false;
			}
			else field.Append(c);
		}
		if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}
}
