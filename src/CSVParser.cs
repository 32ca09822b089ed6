using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads the languages table: a header row "key,English,Russian,..." and one row per phrase.
/// Fields in double quotes may hold commas, line breaks and doubled quotes ("").
/// </summary>
public class CSVParser
{
	/// <summary>
	/// Calls back before returning with one dictionary per language column (named by its header)
	/// of key to phrase. Rows with an empty key are skipped; missing cells read as empty.
	/// </summary>
	public void Parse(string text, Action<Dictionary<string, Dictionary<string, string>>> callback)
	{
		List<List<string>> rows = ReadRows(text);
		var result = new Dictionary<string, Dictionary<string, string>>();
		if (rows.Count > 0)
		{
			List<string> header = rows[0];
			for (int c = 1; c < header.Count; c++)
			{
				result[header[c]] = new Dictionary<string, string>();
			}
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (string.IsNullOrEmpty(row[0]))
				{
					continue;
				}
				for (int c = 1; c < header.Count; c++)
				{
					result[header[c]][row[0]] = c < row.Count ? row[c] : string.Empty;
				}
			}
		}
		if (callback != null)
		{
			callback(result);
		}
	}

	private static List<List<string>> ReadRows(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch != '"')
				{
					field.Append(ch);
				}
				else if (i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append(ch);
					i++;
				}
				else
				{
					quoted = false;
				}
			}
			else if (ch == '"')
			{
				quoted = true;
			}
			else if (ch == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (ch == '\n')
			{
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else if (ch != '\r')
			{
				field.Append(ch);
			}
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
