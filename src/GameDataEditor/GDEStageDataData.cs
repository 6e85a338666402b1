/*
 * Caches one stage record and writes every change back through GDEDataManager under the record
 * key, an underscore and the field name. LoadFromDict fills the fields from a definition
 * dictionary and then lets saved values replace them. LoadFromSavedData reads only saved values
 * and falls back to what each field already holds. ResetAll clears the saved values and reloads
 * from the definition. Setters store a value only when it differs from the cached one.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// Holds one stage's fields, each persisted through GDEDataManager under the key
	/// "&lt;_key&gt;_&lt;field name&gt;". NextStageName lists the stages opened by clearing this one.
	/// </summary>
	public class GDEStageDataData : IGDEData
	{
		private bool _isChaperLastStage;
		private bool _ChapterAddFlg;
		private int _ActionPointCost;
		private int _StageClearExp;
		private int _Events;
		private string _SceneName;
		private string _ChapterName;
		private string _DispTitle;
		private string _DispDescription;
		private string _DispChapterName;
		private string _NextOpenChapterName;
		private string _JoinMonsterName;
		private List<string> _NextStageName;

		/// <summary>
		/// With the empty key, stored names begin with "_" until LoadFromDict or LoadFromSavedData
		/// sets _key.
		/// </summary>
		public GDEStageDataData ()
		{
			_key = string.Empty;
		}

		public GDEStageDataData (string key)
		{
			_key = key;
		}

		public bool isChaperLastStage
		{
			get{ return _isChaperLastStage; }
			set
			{
				// For a record key "Stage1" this stores under "Stage1_isChaperLastStage";
				// assigning the value already held stores nothing.
				if( _isChaperLastStage != value )
				{
				    _isChaperLastStage = value;
					GDEDataManager.SetBool(_key+"_"+isChaperLastStageKey, _isChaperLastStage);
				}
			}
		}

		public bool ChapterAddFlg
		{
			get{ return _ChapterAddFlg; }
			set
			{
				if( _ChapterAddFlg != value )
				{
				    _ChapterAddFlg = value;
					GDEDataManager.SetBool(_key+"_"+ChapterAddFlgKey, _ChapterAddFlg);
				}
			}
		}

		public int ActionPointCost
		{
			get{ return _ActionPointCost; }
			set
			{
				if( _ActionPointCost != value )
				{
				    _ActionPointCost = value;
					// An ActionPointCost of 5 on record "Stage1" is stored as an int under
					// "Stage1_ActionPointCost".
					GDEDataManager.SetInt(_key+"_"+ActionPointCostKey, _ActionPointCost);
				}
			}
		}

		public int StageClearExp
		{
			get{ return _StageClearExp; }
			set
			{
				if( _StageClearExp != value )
				{
				    _StageClearExp = value;
					GDEDataManager.SetInt(_key+"_"+StageClearExpKey, _StageClearExp);
				}
			}
		}

		public int Events
		{
			get{ return _Events; }
			set
			{
				if( _Events != value )
				{
				    _Events = value;
					GDEDataManager.SetInt(_key+"_"+EventsKey, _Events);
				}
			}
		}

		public string SceneName
		{
			get{ return _SceneName; }
			set
			{
				// Strings compare by value here, so assigning equal text in a new string object
				// stores nothing.
				if( _SceneName != value )
				{
				    _SceneName = value;
					GDEDataManager.SetString(_key+"_"+SceneNameKey, _SceneName);
				}
			}
		}

		public string ChapterName
		{
			get{ return _ChapterName; }
			set
			{
				if( _ChapterName != value )
				{
				    _ChapterName = value;
					GDEDataManager.SetString(_key+"_"+ChapterNameKey, _ChapterName);
				}
			}
		}

		public string DispTitle
		{
			get{ return _DispTitle; }
			set
			{
				if( _DispTitle != value )
				{
				    _DispTitle = value;
					GDEDataManager.SetString(_key+"_"+DispTitleKey, _DispTitle);
				}
			}
		}

		public string DispDescription
		{
			get{ return _DispDescription; }
			set
			{
				if( _DispDescription != value )
				{
				    _DispDescription = value;
					GDEDataManager.SetString(_key+"_"+DispDescriptionKey, _DispDescription);
				}
			}
		}

		public string DispChapterName
		{
			get{ return _DispChapterName; }
			set
			{
				if( _DispChapterName != value )
				{
				    _DispChapterName = value;
					GDEDataManager.SetString(_key+"_"+DispChapterNameKey, _DispChapterName);
				}
			}
		}

		public string NextOpenChapterName
		{
			get{ return _NextOpenChapterName; }
			set
			{
				if( _NextOpenChapterName != value )
				{
				    _NextOpenChapterName = value;
					GDEDataManager.SetString(_key+"_"+NextOpenChapterNameKey, _NextOpenChapterName);
				}
			}
		}

		public string JoinMonsterName
		{
			get{ return _JoinMonsterName; }
			set
			{
				if( _JoinMonsterName != value )
				{
				    _JoinMonsterName = value;
					GDEDataManager.SetString(_key+"_"+JoinMonsterNameKey, _JoinMonsterName);
				}
			}
		}

		public List<string> NextStageName
		{
			get{ return _NextStageName; }
			set
			{
				// Lists compare by reference. Assigning the same list instance after changing its
				// items stores nothing, so a different list has to be assigned for the change to
				// be saved.
				if( _NextStageName != value )
				{
				    _NextStageName = value;
					GDEDataManager.SetStringList(_key+"_"+NextStageNameKey, _NextStageName);
				}
			}
		}

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// Without a definition dictionary only saved values are read. Fields with no saved
			// value keep their current contents, which on a new object are false, 0 or null.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			// Each TryGet writes its field through out, so every field is replaced by what the
			// dictionary lookup gives before the saved values are applied.
			dict.TryGetBool(isChaperLastStageKey, out _isChaperLastStage);
			dict.TryGetBool(ChapterAddFlgKey, out _ChapterAddFlg);
			dict.TryGetInt(ActionPointCostKey, out _ActionPointCost);
			dict.TryGetInt(StageClearExpKey, out _StageClearExp);
			dict.TryGetInt(EventsKey, out _Events);
			dict.TryGetString(SceneNameKey, out _SceneName);
			dict.TryGetString(ChapterNameKey, out _ChapterName);
			dict.TryGetString(DispTitleKey, out _DispTitle);
			dict.TryGetString(DispDescriptionKey, out _DispDescription);
			dict.TryGetString(DispChapterNameKey, out _DispChapterName);
			dict.TryGetString(NextOpenChapterNameKey, out _NextOpenChapterName);
			dict.TryGetString(JoinMonsterNameKey, out _JoinMonsterName);
			dict.TryGetStringList(NextStageNameKey, out _NextStageName);
			
			// Saved values are read after the dictionary values, so anything stored through a
			// setter overrides the default.
			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData (string dataKey)
		{
			// _key is set here as well because this method is also called directly, not only from
			// LoadFromDict.
			_key = dataKey;
			// Each read passes the current field as the default, so a field with nothing saved
			// keeps the dictionary value or its earlier value.
			_isChaperLastStage = GDEDataManager.GetBool(_key+"_"+isChaperLastStageKey, _isChaperLastStage);
			_ChapterAddFlg = GDEDataManager.GetBool(_key+"_"+ChapterAddFlgKey, _ChapterAddFlg);
			_ActionPointCost = GDEDataManager.GetInt(_key+"_"+ActionPointCostKey, _ActionPointCost);
			_StageClearExp = GDEDataManager.GetInt(_key+"_"+StageClearExpKey, _StageClearExp);
			_Events = GDEDataManager.GetInt(_key+"_"+EventsKey, _Events);
			_SceneName = GDEDataManager.GetString(_key+"_"+SceneNameKey, _SceneName);
			_ChapterName = GDEDataManager.GetString(_key+"_"+ChapterNameKey, _ChapterName);
			_DispTitle = GDEDataManager.GetString(_key+"_"+DispTitleKey, _DispTitle);
			_DispDescription = GDEDataManager.GetString(_key+"_"+DispDescriptionKey, _DispDescription);
			_DispChapterName = GDEDataManager.GetString(_key+"_"+DispChapterNameKey, _DispChapterName);
			_NextOpenChapterName = GDEDataManager.GetString(_key+"_"+NextOpenChapterNameKey, _NextOpenChapterName);
			_JoinMonsterName = GDEDataManager.GetString(_key+"_"+JoinMonsterNameKey, _JoinMonsterName);
			_NextStageName = GDEDataManager.GetStringList(_key+"_"+NextStageNameKey, _NextStageName);
		}

		/// <summary>
		/// Every field's saved override is cleared before the defaults are reloaded.
		/// </summary>
		public void ResetAll()
		{
			// Each reset takes the record key and the field name as separate arguments, one call
			// per field.
			GDEDataManager.ResetToDefault(_key, isChaperLastStageKey);
			GDEDataManager.ResetToDefault(_key, ChapterAddFlgKey);
			GDEDataManager.ResetToDefault(_key, ActionPointCostKey);
			GDEDataManager.ResetToDefault(_key, StageClearExpKey);
			GDEDataManager.ResetToDefault(_key, EventsKey);
			GDEDataManager.ResetToDefault(_key, SceneNameKey);
			GDEDataManager.ResetToDefault(_key, ChapterNameKey);
			GDEDataManager.ResetToDefault(_key, DispTitleKey);
			GDEDataManager.ResetToDefault(_key, DispDescriptionKey);
			GDEDataManager.ResetToDefault(_key, DispChapterNameKey);
			GDEDataManager.ResetToDefault(_key, NextOpenChapterNameKey);
			GDEDataManager.ResetToDefault(_key, JoinMonsterNameKey);
			GDEDataManager.ResetToDefault(_key, NextStageNameKey);
			
			Dictionary<string, object> dict;
			// Once the saved values are cleared, the definition is fetched again and LoadFromDict
			// refills every field. If Get gives null, LoadFromDict falls back to the saved data
			// alone.
			GDEDataManager.Get(_key, out dict);
			LoadFromDict(_key, dict);
		}

		/// <summary>
		/// These suffixes serve both for the dictionary lookups and for the saved keys. Changing a
		/// string, including the spelling isChaperLastStage, changes which definition entries and
		/// saved values are found.
		/// </summary>
		static string isChaperLastStageKey = "isChaperLastStage";
		static string ChapterAddFlgKey = "ChapterAddFlg";
		static string ActionPointCostKey = "ActionPointCost";
		static string StageClearExpKey = "StageClearExp";
		static string EventsKey = "Events";
		static string SceneNameKey = "SceneName";
		static string ChapterNameKey = "ChapterName";
		static string DispTitleKey = "DispTitle";
		static string DispDescriptionKey = "DispDescription";
		static string DispChapterNameKey = "DispChapterName";
		static string NextOpenChapterNameKey = "NextOpenChapterName";
		static string JoinMonsterNameKey = "JoinMonsterName";
		static string NextStageNameKey = "NextStageName";
	}
}
