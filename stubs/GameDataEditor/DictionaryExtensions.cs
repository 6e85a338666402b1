// Stand-in for the Game Data Editor runtime: typed reads from table entries.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameDataEditor
{
	public static class DictionaryExtensions
	{
		/// <summary>Builds a generated data object from the entry under key; null when there is no such entry.</summary>
		public static bool TryGetCustom<TKey, TValue, TCustom>(this Dictionary<TKey, TValue> dict, TKey key, out TCustom value) where TCustom : IGDEData, new()
		{
			value = null;
			TValue entry;
			if (!dict.TryGetValue(key, out entry) || !(entry is Dictionary<string, object>))
				return false;
			value = new TCustom();
			value.LoadFromDict(key.ToString(), entry as Dictionary<string, object>);
			return true;
		}

		// On a missing field each of these gives the type's default.
		public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
		{
			object v;
			value = dict.TryGetValue(key, out v) && v is bool && (bool)v;
			return v is bool;
		}

		public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
		{
			object v;
			bool found = dict.TryGetValue(key, out v) && v != null;
			value = found ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : 0;
			return found;
		}

		public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
		{
			object v;
			bool found = dict.TryGetValue(key, out v) && v != null;
			value = found ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : 0f;
			return found;
		}

		public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
		{
			object v;
			dict.TryGetValue(key, out v);
			value = v as string;
			return value != null;
		}

		public static bool TryGetStringList(this Dictionary<string, object> dict, string key, out List<string> value)
		{
			object v;
			dict.TryGetValue(key, out v);
			var list = v as List<object>;
			value = list == null ? null : list.ConvertAll(item => item as string);
			return value != null;
		}
	}
}
