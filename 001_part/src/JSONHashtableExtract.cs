using UnityEngine;
using System.Collections;
using System;
using System.Text;

/// <summary>
/// Reads the server's reply, a JSON array of objects keyed by column name, into one "|"-joined row per
/// object in the order of fields. A reply that is not an array (such as "Error") gives no rows.
/// </summary>
[System.Serializable]
public class JSONHashtableExtract : MonoBehaviour
{
	public string[] fields;
	public string[] recordStrings = new string[0];
	private string json;
	private int pos;
	
	public virtual void SetFields(string[] newFields)
	{
		fields = (string[])newFields.Clone();
	}
	
	public virtual void ExtractJSONHash(string jsonData)
	{
		json = jsonData;
		pos = 0;
		ArrayList records = ReadValue() as ArrayList ?? new ArrayList();
		recordStrings = new string[records.Count];
		for (int i = 0; i < records.Count; i++)
		{
			Hashtable record = (Hashtable)records[i];
			string[] values = new string[fields.Length];
			for (int j = 0; j < fields.Length; j++)
				values[j] = "" + record[fields[j]];
			recordStrings[i] = string.Join("|", values);
		}
	}
	
	// Returns a Hashtable, an ArrayList, a string, or null for JSON null; numbers keep their text, and
	// true/false become "1"/"0".
	private object ReadValue()
	{
		char c = Next();
		if (c == '\0') return null;
		if (c == '{')
		{
			Hashtable table = new Hashtable();
			pos++;
			while (Next() != '}' && pos < json.Length)
			{
				string key = (string)ReadValue();
				Next();
				pos++;
				table[key] = ReadValue();
				if (Next() == ',') pos++;
			}
			pos++;
			return table;
		}
		if (c == '[')
		{
			ArrayList list = new ArrayList();
			pos++;
			while (Next() != ']' && pos < json.Length)
			{
				list.Add(ReadValue());
				if (Next() == ',') pos++;
			}
			pos++;
			return list;
		}
		if (c == '"') return ReadString();
		int start = pos;
		while (pos < json.Length && ",:]} \t\r\n".IndexOf(json[pos]) < 0) pos++;
		string word = json.Substring(start, pos - start);
		if (word == "null") return null;
		if (word == "true") return "1";
		if (word == "false") return "0";
		return word;
	}
	
	private string ReadString()
	{
		StringBuilder s = new StringBuilder();
		for (pos++; json[pos] != '"'; pos++)
		{
			if (json[pos] != '\\') { s.Append(json[pos]); continue; }
			char e = json[++pos];
			if (e == 'u') { s.Append((char)Convert.ToInt32(json.Substring(pos + 1, 4), 16)); pos += 4; }
			else s.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
		}
		pos++;
		return s.ToString();
	}
	
	// Skips white space and returns the next character, or '\0' at the end.
	private char Next()
	{
		while (pos < json.Length && char.IsWhiteSpace(json[pos])) pos++;
		return pos < json.Length ? json[pos] : '\0';
	}
}
