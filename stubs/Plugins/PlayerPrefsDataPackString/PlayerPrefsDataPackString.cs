// Stand-in for PlayerPrefsDataPackString: key/value pairs packed in one PlayerPrefs string, one readable line each ("key<TAB>i|s<TAB>value").
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsDataPackString
{
	readonly Dictionary<string, object> m_Data = new Dictionary<string, object>();

	public object GetData(string key) { return m_Data.TryGetValue(key, out var v) ? v : null; }
	public void SetData(string key, object value) { m_Data[key] = value; }
	public void Add(string key, object value) { m_Data[key] = value; }

	public string EncodeDataPackString()
	{
		var lines = new List<string>();
		foreach (var pair in m_Data) lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : "s") + "\t" + pair.Value);
		return string.Join("\n", lines);
	}

	/// <summary>Reads a packed string back; false when it is empty or not a pack.</summary>
	public bool DecodeDataPackString(string packed)
	{
		if (string.IsNullOrEmpty(packed)) return false;
		foreach (var line in packed.Split('\n'))
		{
			var parts = line.Split(new[] { '\t' }, 3);
			if (parts.Length < 3) return false;
			if (parts[1] == "i" && int.TryParse(parts[2], out int i)) m_Data[parts[0]] = i;
			else m_Data[parts[0]] = parts[2];
		}
		return true;
	}

	public void PlayerPrefsSetStringUTF8(string key, string value) { PlayerPrefs.SetString(key, value); }
	public string PlayerPrefsGetStringUTF8(string key) { return PlayerPrefs.GetString(key, ""); }
}
