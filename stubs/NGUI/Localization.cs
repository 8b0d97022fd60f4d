// Stand-in for the NGUI UI library (not NGUI itself): Localization, reading NGUI's CSV
// (Resources "Localization": a header line `KEY,English,...`, then `key,value,...` rows).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages;
	static bool mWarned;

	/// <summary>
	/// The selected language column. Get falls back to the first column when the file has no
	/// column for it.
	/// </summary>
	public static string language { get; set; } = "English";

	/// <summary>
	/// The value for key in the selected language, or the key itself when it is missing.
	/// Never throws: it is called from static initialisers.
	/// </summary>
	public static string Get(string key)
	{
		try
		{
			string[] values;
			if (key == null || !Load() || !mDictionary.TryGetValue(key, out values))
				return key;

			int index = Array.IndexOf(mLanguages, language);
			if (index < 0 || index >= values.Length || string.IsNullOrEmpty(values[index]))
				index = 0;
			return values.Length > 0 ? values[index] : key;
		}
		catch (Exception)
		{
			return key;
		}
	}

	static bool Load()
	{
		if (mDictionary != null)
			return true;

		TextAsset asset = Resources.Load("Localization") as TextAsset;
		byte[] bytes = asset != null ? asset.bytes : null;
		if (bytes == null)
		{
			if (!mWarned)
			{
				mWarned = true;
				Debug.LogWarning("Localization: Resources/Localization not found; keys are returned as they are.");
			}
			return false;
		}

		string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
		var dictionary = new Dictionary<string, string[]>();
		string[] languages = null;
		foreach (List<string> row in ReadCsv(text))
		{
			if (row.Count == 1 && row[0].Trim().Length == 0)
				continue;

			var values = new string[row.Count - 1];
			for (int i = 1; i < row.Count; i++)
				values[i - 1] = row[i].Replace("\\n", "\n");

			if (languages == null)
				languages = values;
			else
				dictionary[row[0].Trim()] = values;
		}

		mLanguages = languages ?? new string[0];
		mDictionary = dictionary;
		return true;
	}

	/// <summary>
	/// Splits CSV text into rows of fields. A quoted field may hold commas, line breaks and
	/// doubled quotes.
	/// </summary>
	static List<List<string>> ReadCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					field.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n')
			{
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else if (c != '\r')
				field.Append(c);
		}

		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
