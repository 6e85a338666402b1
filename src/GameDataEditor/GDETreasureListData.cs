using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// Holds one treasure's fields, each persisted through GDEDataManager under the key
	/// "&lt;_key&gt;_&lt;field name&gt;". ChapterGroup lists the chapters whose stages count for it.
	/// </summary>
	public class GDETreasureListData : IGDEData
	{
		private string _TargetTreasureName;
		private string _TreasureTitle;
		private List<string> _ChapterGroup;

		public GDETreasureListData ()
		{
			_key = string.Empty;
		}

		public GDETreasureListData (string key)
		{
			_key = key;
		}

		public string TargetTreasureName
		{
			get{ return _TargetTreasureName; }
			set
			{
				if( _TargetTreasureName != value )
				{
				    _TargetTreasureName = value;
					GDEDataManager.SetString(_key+"_"+TargetTreasureNameKey, _TargetTreasureName);
				}
			}
		}

		public string TreasureTitle
		{
			get{ return _TreasureTitle; }
			set
			{
				if( _TreasureTitle != value )
				{
				    _TreasureTitle = value;
					GDEDataManager.SetString(_key+"_"+TreasureTitleKey, _TreasureTitle);
				}
			}
		}

		public List<string> ChapterGroup
		{
			get{ return _ChapterGroup; }
			set
			{
				if( _ChapterGroup != value )
				{
				    _ChapterGroup = value;
					GDEDataManager.SetStringList(_key+"_"+ChapterGroupKey, _ChapterGroup);
				}
			}
		}

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			dict.TryGetString(TargetTreasureNameKey, out _TargetTreasureName);
			dict.TryGetString(TreasureTitleKey, out _TreasureTitle);
			dict.TryGetStringList(ChapterGroupKey, out _ChapterGroup);
			
			// Saved values are read after the dictionary values, so anything stored through a
			// setter overrides the default.
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			_TargetTreasureName = GDEDataManager.GetString(_key+"_"+TargetTreasureNameKey, _TargetTreasureName);
			_TreasureTitle = GDEDataManager.GetString(_key+"_"+TreasureTitleKey, _TreasureTitle);
			_ChapterGroup = GDEDataManager.GetStringList(_key+"_"+ChapterGroupKey, _ChapterGroup);
		}

		/// <summary>
		/// Every field's saved override is cleared before the defaults are reloaded.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, TargetTreasureNameKey);
			GDEDataManager.ResetToDefault(_key, TreasureTitleKey);
			GDEDataManager.ResetToDefault(_key, ChapterGroupKey);
			
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		static string TargetTreasureNameKey = "TargetTreasureName";
		static string TreasureTitleKey = "TreasureTitle";
		static string ChapterGroupKey = "ChapterGroup";
	}
}
