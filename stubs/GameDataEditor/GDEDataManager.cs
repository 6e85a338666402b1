// Stand-in for the Game Data Editor runtime: reads the JSON table file, serves entries, keeps changed values in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	public static class GDEDataManager
	{
		/// <summary>Every entry of the table file by key; an entry is a Dictionary&lt;string, object&gt; whose "_gdeSchema" names its schema.</summary>
		public static Dictionary<string, object> DataDictionary { get; private set; } = new Dictionary<string, object>();

		/// <summary>Reads the table file through Resources (a TextAsset holding one JSON object).</summary>
		public static bool Init(string dataFilePath, bool encrypted = false)
		{
			var asset = Resources.Load(dataFilePath, typeof(TextAsset)) as TextAsset;
			if (asset == null) {
				Debug.LogError("GDEDataManager: no data file " + dataFilePath);
				return false;
			}
			using (var doc = JsonDocument.Parse(asset.text))
				DataDictionary = (Dictionary<string, object>)FromJson(doc.RootElement);
			return true;
		}

		static object FromJson(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object>();
				foreach (var p in e.EnumerateObject()) dict[p.Name] = FromJson(p.Value);
				return dict;
			case JsonValueKind.Array:
				var list = new List<object>();
				foreach (var item in e.EnumerateArray()) list.Add(FromJson(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		public static bool Get(string key, out Dictionary<string, object> data)
		{
			object value;
			DataDictionary.TryGetValue(key, out value);
			data = value as Dictionary<string, object>;
			return data != null;
		}

		public static bool GetAllDataKeysBySchema(string schema, out List<string> dataKeys)
		{
			dataKeys = new List<string>();
			foreach (var pair in DataDictionary) {
				var entry = pair.Value as Dictionary<string, object>;
				object entrySchema;
				if (entry != null && entry.TryGetValue("_gdeSchema", out entrySchema) && schema.Equals(entrySchema))
					dataKeys.Add(pair.Key);
			}
			return dataKeys.Count > 0;
		}

		// Changed values live in PlayerPrefs under "<data key>_<field key>"; the getters fall back to the given default.
		public static bool GetBool(string key, bool defaultVal) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : defaultVal; }
		public static int GetInt(string key, int defaultVal) { return PlayerPrefs.GetInt(key, defaultVal); }
		public static float GetFloat(string key, float defaultVal) { return PlayerPrefs.GetFloat(key, defaultVal); }
		public static string GetString(string key, string defaultVal) { return PlayerPrefs.GetString(key, defaultVal); }
		public static List<string> GetStringList(string key, List<string> defaultVal)
		{
			return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<List<string>>(PlayerPrefs.GetString(key)) : defaultVal;
		}

		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static void SetStringList(string key, List<string> value) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(value)); }

		/// <summary>Drops the changed value of one field, so the table's value counts again.</summary>
		public static void ResetToDefault(string itemName, string fieldName)
		{
			PlayerPrefs.DeleteKey(itemName + "_" + fieldName);
		}
	}
}
