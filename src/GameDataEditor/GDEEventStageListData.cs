/*
 * Holds the fourteen values of one event-stage record and keeps them in step with GDEDataManager's
 * store. Each property setter writes to the manager only when the value changes, under a composed
 * key made of the record key, an underscore and the field name. Loading has two layers:
 * LoadFromDict reads the fields from a dictionary, then LoadFromSavedData reads every composed key
 * with the current field as fallback, so saved values override dictionary values. The reset
 * methods call ResetToDefault for one field or all of them, then read the value back from the
 * manager's dictionary for the record. _key must be set, by a constructor or a load, before any
 * setter or reset runs, because every stored key is built from it.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
	/// <summary>
	/// One instance stands for one record, named by _key, and every manager call it makes is scoped
	/// to that key.
	/// </summary>
	public class GDEEventStageListData : IGDEData
	{
		/// <summary>
		/// Loads and resets assign these backing fields directly and never go through the setters,
		/// so those paths never write back to the manager. Quantity, rate and the start and end
		/// date-times are kept as strings, and nothing here parses them.
		/// </summary>
		private bool _isEventActive;
		private int _StageClearExp;
		private int _ActionPointCost;
		private string _DispTitle;
		private string _DispDescription;
		private string _EventStageSceneName;
		private string _EventChapterName;
		private string _StageClearPresentQuantity;
		private string _StageClearPresentRate;
		private string _StageClearPresentName;
		private string _EventType;
		private string _EvenTargetYoubi;
		private string _EventStartDateTime;
		private string _EventEndDateTime;

		/// <summary>
		/// With an empty key, composed keys start with the underscore, for example "_DispTitle",
		/// until a load assigns a real key.
		/// </summary>
		public GDEEventStageListData ()
		{
			_key = string.Empty;
		}

		/// <summary>
		/// The key is overwritten by any later LoadFromDict or LoadFromSavedData call.
		/// </summary>
		public GDEEventStageListData (string key)
		{
			_key = key;
		}

		/// <summary>
		/// Every property below follows this pattern: a plain getter, and a setter that stores and
		/// persists only on a real change.
		/// </summary>
		public bool isEventActive
		{
			get{ return _isEventActive; }
			set
			{
				// For the string properties, != compares contents, so assigning an equal string
				// held in a different object writes nothing.
				if( _isEventActive != value )
				{
				    _isEventActive = value;
					// For record "stage1" this writes "stage1_isEventActive", which is the same
					// key LoadFromSavedData reads, so the new value wins on the next load.
					GDEDataManager.SetBool(_key+"_"+isEventActiveKey, _isEventActive);
				}
			}
		}

		/// <summary>
		/// The int properties use SetInt, matching the GetInt calls in LoadFromSavedData; a Set and
		/// Get of different types for one key would not round-trip.
		/// </summary>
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

		public int ActionPointCost
		{
			get{ return _ActionPointCost; }
			set
			{
				if( _ActionPointCost != value )
				{
				    _ActionPointCost = value;
					GDEDataManager.SetInt(_key+"_"+ActionPointCostKey, _ActionPointCost);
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

		public string EventStageSceneName
		{
			get{ return _EventStageSceneName; }
			set
			{
				if( _EventStageSceneName != value )
				{
				    _EventStageSceneName = value;
					GDEDataManager.SetString(_key+"_"+EventStageSceneNameKey, _EventStageSceneName);
				}
			}
		}

		public string EventChapterName
		{
			get{ return _EventChapterName; }
			set
			{
				if( _EventChapterName != value )
				{
				    _EventChapterName = value;
					GDEDataManager.SetString(_key+"_"+EventChapterNameKey, _EventChapterName);
				}
			}
		}

		public string StageClearPresentQuantity
		{
			get{ return _StageClearPresentQuantity; }
			set
			{
				if( _StageClearPresentQuantity != value )
				{
				    _StageClearPresentQuantity = value;
					GDEDataManager.SetString(_key+"_"+StageClearPresentQuantityKey, _StageClearPresentQuantity);
				}
			}
		}

		public string StageClearPresentRate
		{
			get{ return _StageClearPresentRate; }
			set
			{
				if( _StageClearPresentRate != value )
				{
				    _StageClearPresentRate = value;
					GDEDataManager.SetString(_key+"_"+StageClearPresentRateKey, _StageClearPresentRate);
				}
			}
		}

		public string StageClearPresentName
		{
			get{ return _StageClearPresentName; }
			set
			{
				if( _StageClearPresentName != value )
				{
				    _StageClearPresentName = value;
					GDEDataManager.SetString(_key+"_"+StageClearPresentNameKey, _StageClearPresentName);
				}
			}
		}

		public string EventType
		{
			get{ return _EventType; }
			set
			{
				if( _EventType != value )
				{
				    _EventType = value;
					GDEDataManager.SetString(_key+"_"+EventTypeKey, _EventType);
				}
			}
		}

		public string EvenTargetYoubi
		{
			get{ return _EvenTargetYoubi; }
			set
			{
				if( _EvenTargetYoubi != value )
				{
				    _EvenTargetYoubi = value;
					GDEDataManager.SetString(_key+"_"+EvenTargetYoubiKey, _EvenTargetYoubi);
				}
			}
		}

		public string EventStartDateTime
		{
			get{ return _EventStartDateTime; }
			set
			{
				if( _EventStartDateTime != value )
				{
				    _EventStartDateTime = value;
					GDEDataManager.SetString(_key+"_"+EventStartDateTimeKey, _EventStartDateTime);
				}
			}
		}

		public string EventEndDateTime
		{
			get{ return _EventEndDateTime; }
			set
			{
				if( _EventEndDateTime != value )
				{
				    _EventEndDateTime = value;
					GDEDataManager.SetString(_key+"_"+EventEndDateTimeKey, _EventEndDateTime);
				}
			}
		}

		/// <summary>
		/// Call this to build the object from a record's dictionary; saved per-key values are then
		/// applied on top.
		/// </summary>
		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// A null dictionary gives no source values, so the fields keep whatever they hold and
			// serve only as fallbacks for the saved-data read.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			// Each out argument writes straight into a backing field, bypassing the setter, so
			// reading the dictionary saves nothing.
			dict.TryGetBool(isEventActiveKey, out _isEventActive);
			dict.TryGetInt(StageClearExpKey, out _StageClearExp);
			dict.TryGetInt(ActionPointCostKey, out _ActionPointCost);
			dict.TryGetString(DispTitleKey, out _DispTitle);
			dict.TryGetString(DispDescriptionKey, out _DispDescription);
			dict.TryGetString(EventStageSceneNameKey, out _EventStageSceneName);
			dict.TryGetString(EventChapterNameKey, out _EventChapterName);
			dict.TryGetString(StageClearPresentQuantityKey, out _StageClearPresentQuantity);
			dict.TryGetString(StageClearPresentRateKey, out _StageClearPresentRate);
			dict.TryGetString(StageClearPresentNameKey, out _StageClearPresentName);
			dict.TryGetString(EventTypeKey, out _EventType);
			dict.TryGetString(EvenTargetYoubiKey, out _EvenTargetYoubi);
			dict.TryGetString(EventStartDateTimeKey, out _EventStartDateTime);
			dict.TryGetString(EventEndDateTimeKey, out _EventEndDateTime);
			
			// This runs after the dictionary reads so that saved values take priority. For
			// example, if the dictionary gives StageClearExp 10 and 25 was saved, the field ends
			// at 25; with nothing saved it stays 10.
			LoadFromSavedData(dataKey);
		}

		/// <summary>
		/// When called on its own from a fresh instance, the fallbacks are the C# field defaults:
		/// false, 0 and null.
		/// </summary>
		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// Each line passes the field's current value as the default, so a key with nothing
			// saved leaves the field as it was.
			_isEventActive = GDEDataManager.GetBool(_key+"_"+isEventActiveKey, _isEventActive);
			_StageClearExp = GDEDataManager.GetInt(_key+"_"+StageClearExpKey, _StageClearExp);
			_ActionPointCost = GDEDataManager.GetInt(_key+"_"+ActionPointCostKey, _ActionPointCost);
			_DispTitle = GDEDataManager.GetString(_key+"_"+DispTitleKey, _DispTitle);
			_DispDescription = GDEDataManager.GetString(_key+"_"+DispDescriptionKey, _DispDescription);
			_EventStageSceneName = GDEDataManager.GetString(_key+"_"+EventStageSceneNameKey, _EventStageSceneName);
			_EventChapterName = GDEDataManager.GetString(_key+"_"+EventChapterNameKey, _EventChapterName);
			_StageClearPresentQuantity = GDEDataManager.GetString(_key+"_"+StageClearPresentQuantityKey, _StageClearPresentQuantity);
			_StageClearPresentRate = GDEDataManager.GetString(_key+"_"+StageClearPresentRateKey, _StageClearPresentRate);
			_StageClearPresentName = GDEDataManager.GetString(_key+"_"+StageClearPresentNameKey, _StageClearPresentName);
			_EventType = GDEDataManager.GetString(_key+"_"+EventTypeKey, _EventType);
			_EvenTargetYoubi = GDEDataManager.GetString(_key+"_"+EvenTargetYoubiKey, _EvenTargetYoubi);
			_EventStartDateTime = GDEDataManager.GetString(_key+"_"+EventStartDateTimeKey, _EventStartDateTime);
			_EventEndDateTime = GDEDataManager.GetString(_key+"_"+EventEndDateTimeKey, _EventEndDateTime);
		}

		/// <summary>
		/// Every Reset_ method below works the same way: the manager resets one field of this
		/// record, and the fresh value is read back into the backing field.
		/// </summary>
		public void Reset_isEventActive()
		{
			// Scoped by record key and field name, so other records and other fields of this
			// record are left as they are.
			GDEDataManager.ResetToDefault(_key, isEventActiveKey);
			Dictionary<string, object> dict;
			// The record's dictionary is fetched after the reset so that the read below sees the
			// value ResetToDefault produced.
			GDEDataManager.Get(_key, out dict);
			// This assigns the backing field directly, so no SetBool follows and no further write
			// reaches the manager.
			dict.TryGetBool(isEventActiveKey, out _isEventActive);
			
		}

		public void Reset_StageClearExp()
		{
			GDEDataManager.ResetToDefault(_key, StageClearExpKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(StageClearExpKey, out _StageClearExp);
			
		}

		public void Reset_ActionPointCost()
		{
			GDEDataManager.ResetToDefault(_key, ActionPointCostKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(ActionPointCostKey, out _ActionPointCost);
			
		}

		public void Reset_DispTitle()
		{
			GDEDataManager.ResetToDefault(_key, DispTitleKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(DispTitleKey, out _DispTitle);
			
		}

		public void Reset_DispDescription()
		{
			GDEDataManager.ResetToDefault(_key, DispDescriptionKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(DispDescriptionKey, out _DispDescription);
			
		}

		public void Reset_EventStageSceneName()
		{
			GDEDataManager.ResetToDefault(_key, EventStageSceneNameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(EventStageSceneNameKey, out _EventStageSceneName);
			
		}

		public void Reset_EventChapterName()
		{
			GDEDataManager.ResetToDefault(_key, EventChapterNameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(EventChapterNameKey, out _EventChapterName);
			
		}

		public void Reset_StageClearPresentQuantity()
		{
			GDEDataManager.ResetToDefault(_key, StageClearPresentQuantityKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(StageClearPresentQuantityKey, out _StageClearPresentQuantity);
			
		}

		public void Reset_StageClearPresentRate()
		{
			GDEDataManager.ResetToDefault(_key, StageClearPresentRateKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(StageClearPresentRateKey, out _StageClearPresentRate);
			
		}

		public void Reset_StageClearPresentName()
		{
			GDEDataManager.ResetToDefault(_key, StageClearPresentNameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(StageClearPresentNameKey, out _StageClearPresentName);
			
		}

		public void Reset_EventType()
		{
			GDEDataManager.ResetToDefault(_key, EventTypeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(EventTypeKey, out _EventType);
			
		}

		public void Reset_EvenTargetYoubi()
		{
			GDEDataManager.ResetToDefault(_key, EvenTargetYoubiKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(EvenTargetYoubiKey, out _EvenTargetYoubi);
			
		}

		public void Reset_EventStartDateTime()
		{
			GDEDataManager.ResetToDefault(_key, EventStartDateTimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(EventStartDateTimeKey, out _EventStartDateTime);
			
		}

		public void Reset_EventEndDateTime()
		{
			GDEDataManager.ResetToDefault(_key, EventEndDateTimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(EventEndDateTimeKey, out _EventEndDateTime);
			
		}

		/// <summary>
		/// Resets all fourteen fields and then reloads the whole object, instead of reading each
		/// field back one at a time.
		/// </summary>
		public void ResetAll()
		{
			// These calls touch only the manager's store, so their order does not matter; the
			// in-memory fields are only refreshed by the reload below.
			GDEDataManager.ResetToDefault(_key, DispTitleKey);
			GDEDataManager.ResetToDefault(_key, DispDescriptionKey);
			GDEDataManager.ResetToDefault(_key, EventStageSceneNameKey);
			GDEDataManager.ResetToDefault(_key, EventChapterNameKey);
			GDEDataManager.ResetToDefault(_key, isEventActiveKey);
			GDEDataManager.ResetToDefault(_key, StageClearExpKey);
			GDEDataManager.ResetToDefault(_key, StageClearPresentQuantityKey);
			GDEDataManager.ResetToDefault(_key, StageClearPresentRateKey);
			GDEDataManager.ResetToDefault(_key, StageClearPresentNameKey);
			GDEDataManager.ResetToDefault(_key, ActionPointCostKey);
			GDEDataManager.ResetToDefault(_key, EventTypeKey);
			GDEDataManager.ResetToDefault(_key, EvenTargetYoubiKey);
			GDEDataManager.ResetToDefault(_key, EventStartDateTimeKey);
			GDEDataManager.ResetToDefault(_key, EventEndDateTimeKey);
			
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// The reload runs the dictionary read and then LoadFromSavedData, so any composed key
			// the manager still holds after the resets overrides the dictionary value.
			LoadFromDict(_key, dict);
		}

		/// <summary>
		/// Each name serves both as the dictionary key for the record and as the suffix of the
		/// saved composed key. Renaming one changes both lookups, and values saved under the old
		/// composed key would no longer be read.
		/// </summary>
		static string isEventActiveKey = "isEventActive";
		static string StageClearExpKey = "StageClearExp";
		static string ActionPointCostKey = "ActionPointCost";
		static string DispTitleKey = "DispTitle";
		static string DispDescriptionKey = "DispDescription";
		static string EventStageSceneNameKey = "EventStageSceneName";
		static string EventChapterNameKey = "EventChapterName";
		static string StageClearPresentQuantityKey = "StageClearPresentQuantity";
		static string StageClearPresentRateKey = "StageClearPresentRate";
		static string StageClearPresentNameKey = "StageClearPresentName";
		static string EventTypeKey = "EventType";
		static string EvenTargetYoubiKey = "EvenTargetYoubi";
		static string EventStartDateTimeKey = "EventStartDateTime";
		static string EventEndDateTimeKey = "EventEndDateTime";
	}
}
