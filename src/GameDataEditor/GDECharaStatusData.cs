/*
 * Keeps one character-status record of game data in typed fields and in step with GDEDataManager,
 * keyed by the record's _key. LoadFromDict fills the fields from a record dictionary and then
 * calls LoadFromSavedData, so saved values from GDEDataManager take precedence over the
 * dictionary's. Each property setter writes a changed value back through GDEDataManager under a
 * key built from _key, an underscore and the field's key name. The Reset_ methods and ResetAll
 * call ResetToDefault for one field or for every field, then read the record dictionary again.
 * Because _key prefixes every storage key, a constructor or a load has to set it before setters or
 * resets are used.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    /// <summary>
    /// Overrides LoadFromDict and LoadFromSavedData from IGDEData. Each of the 50 backing fields
    /// below has exactly one static key name, one property, one Reset_ method, one line in each
    /// loader and one line in ResetAll. A new field needs all six, or it will not load, save or
    /// reset with the rest.
    /// </summary>
    public class GDECharaStatusData : IGDEData
    {
        /// <summary>
        /// Cached values that the getters return directly. Before any load they hold their type
        /// defaults (false, 0, 0f or null).
        /// </summary>
        private bool _isSupporter;
        /// <summary>
        /// Integer fields are read with TryGetInt from the dictionary and with GetInt from saved
        /// data, and written with SetInt. The same type is used in all four places, so a value
        /// always goes through the same typed slot.
        /// </summary>
        private int _Rarity;
        private int _HitPoint;
        private int _AttackPoint;
        private int _DefencePoint;
        private int _AttackInterval;
		private int _AttackEventFlame;
		private int _AttackEffectFlame;
		private int _Score;
        private int _ChanegeExp;
        private int _NockBack;
		private int _ExpInitValue;
		private int _ExpIncValue;
		private int _ProductCostInit;
		/// <summary>
		/// Float fields use TryGetFloat, GetFloat and SetFloat. Their setters compare values
		/// exactly with !=.
		/// </summary>
		private float _AttackRange;
        private float _AttackRangeHeight;
        private float _WalkSpeed;
        private float _WalkSpeedMax;
        private float _AbilityProbability;
        private float _AbilityAttackRate;
        private float _AbilityDefenceRate;
        private float _ClimbingPower;
		private float _ProductTime;
		/// <summary>
		/// String fields use TryGetString, GetString and SetString. Their setters compare with C#
		/// string value equality, not reference identity.
		/// </summary>
		private string _key_CharaName;
        private string _CharaType;
        private string _AttackType;
        private string _Ability;
        /// <summary>
        /// Sprite, chara, item, information, property and display-name strings come in parallel
        /// sets numbered 1 to 3. Each number has its own key, so nothing here keeps the three in
        /// step.
        /// </summary>
        private string _SpriteNameClass1;
        private string _SpriteNameClass2;
        private string _SpriteNameClass3;
        private string _CharaNameClass1;
        private string _CharaNameClass2;
        private string _CharaNameClass3;
        private string _ItemNameClass1;
        private string _ItemNameClass2;
        private string _ItemNameClass3;
        private string _CharaInfomation1;
        private string _CharaInfomation2;
        private string _CharaInfomation3;
        private string _CharaProperty1;
        private string _CharaProperty2;
        private string _CharaProperty3;
        private string _DispCharaNameClass1;
        private string _DispCharaNameClass2;
        private string _DispCharaNameClass3;
        private string _LimitGacha;
        /// <summary>
        /// These four floats are declared after the strings. Both loaders read them after
        /// LimitGacha, in this same order.
        /// </summary>
        private float _DispCharaPosX;
        private float _DispCharaPosY;
        private float _DispCharaScale;
        private float _Friction;

        /// <summary>
        /// Leaves every field at its default and _key empty. LoadFromDict or LoadFromSavedData must
        /// run before setters or resets address this record's stored entries.
        /// </summary>
        public GDECharaStatusData() { _key = string.Empty; }
        /// <summary>
        /// Stores the key only and reads no data. The fields stay at their defaults until a loader
        /// runs, but setters already write under this key.
        /// </summary>
        public GDECharaStatusData(string key) { _key = key; }

        /// <summary>
        /// Each key name is used twice: as the lookup key inside the record dictionary, and as the
        /// suffix of the saved key _key + "_" + name. Renaming one string changes both uses at
        /// once, so values saved under the old name would no longer be read.
        /// </summary>
        private static string isSupporterKey = "isSupporter";
        private static string RarityKey = "Rarity";
        private static string HitPointKey = "HitPoint";
        private static string AttackPointKey = "AttackPoint";
        private static string DefencePointKey = "DefencePoint";
        private static string AttackIntervalKey = "AttackInterval";
		private static string AttackEventFlameKey = "AttackEventFlame";
		private static string AttackEffectFlameKey = "AttackEffectFlame";
		private static string ScoreKey = "Score";
        private static string ChanegeExpKey = "ChanegeExp";
        private static string NockBackKey = "NockBack";
		private static string ExpInitValueKey = "ExpInitValue";
		private static string ExpIncValueKey = "ExpIncValue";
		private static string ProductCostInitKey = "ProductCostInit";
		private static string AttackRangeKey = "AttackRange";
        private static string AttackRangeHeightKey = "AttackRangeHeight";
        private static string WalkSpeedKey = "WalkSpeed";
        private static string WalkSpeedMaxKey = "WalkSpeedMax";
        private static string AbilityProbabilityKey = "AbilityProbability";
        private static string AbilityAttackRateKey = "AbilityAttackRate";
        private static string AbilityDefenceRateKey = "AbilityDefenceRate";
        private static string ClimbingPowerKey = "ClimbingPower";
        private static string ProductTimeKey = "ProductTime";
        /// <summary>
        /// This key name begins with "key_" like the field it belongs to. The saved key for record
        /// "Hero" is therefore "Hero_key_CharaName".
        /// </summary>
        private static string key_CharaNameKey = "key_CharaName";
        private static string CharaTypeKey = "CharaType";
        private static string AttackTypeKey = "AttackType";
        private static string AbilityKey = "Ability";
        private static string SpriteNameClass1Key = "SpriteNameClass1";
        private static string SpriteNameClass2Key = "SpriteNameClass2";
        private static string SpriteNameClass3Key = "SpriteNameClass3";
        private static string CharaNameClass1Key = "CharaNameClass1";
        private static string CharaNameClass2Key = "CharaNameClass2";
        private static string CharaNameClass3Key = "CharaNameClass3";
        private static string ItemNameClass1Key = "ItemNameClass1";
        private static string ItemNameClass2Key = "ItemNameClass2";
        private static string ItemNameClass3Key = "ItemNameClass3";
        private static string CharaInfomation1Key = "CharaInfomation1";
        private static string CharaInfomation2Key = "CharaInfomation2";
        private static string CharaInfomation3Key = "CharaInfomation3";
        private static string CharaProperty1Key = "CharaProperty1";
        private static string CharaProperty2Key = "CharaProperty2";
        private static string CharaProperty3Key = "CharaProperty3";
        private static string DispCharaNameClass1Key = "DispCharaNameClass1";
        private static string DispCharaNameClass2Key = "DispCharaNameClass2";
        private static string DispCharaNameClass3Key = "DispCharaNameClass3";
        private static string LimitGachaKey = "LimitGacha";
        private static string DispCharaPosXKey = "DispCharaPosX";
        private static string DispCharaPosYKey = "DispCharaPosY";
        private static string DispCharaScaleKey= "DispCharaScale";
        private static string FrictionKey = "Friction";
        /// <summary>
        /// The setter returns without a call when the value is unchanged. Otherwise it updates the
        /// field first and then calls SetBool. With _key "Chara1", setting true over false stores
        /// "Chara1_isSupporter" = true.
        /// </summary>
        public bool isSupporter
        {
            get { return _isSupporter; }
            set { 
                if(this._isSupporter != value){
                    this._isSupporter = value; 
                    GDEDataManager.SetBool(_key + "_"+isSupporterKey, _isSupporter);
                }
            }
        }
        /// <summary>
        /// Every property below follows the same steps: compare, assign, then Set under the
        /// combined key. With _key "Hero" and Rarity going from 3 to 4, the call is
        /// SetInt("Hero_Rarity", 4). Assigning 4 again makes no call.
        /// </summary>
        public int Rarity
        {
            get { return _Rarity; }
            set { 
                if(this._Rarity != value){
                    this._Rarity = value; 
                    GDEDataManager.SetInt(_key + "_"+RarityKey, _Rarity);
                }
            }
        }
        /// <summary>
        /// Only the setter talks to GDEDataManager. The getter returns the cached field, so a saved
        /// value changed by other code shows up only after LoadFromSavedData runs again.
        /// </summary>
        public int HitPoint
        {
            get { return _HitPoint; }
            set { 
                if(this._HitPoint != value){
                    this._HitPoint = value; 
                    GDEDataManager.SetInt(_key + "_"+HitPointKey, _HitPoint);
                }
            }
        }
        /// <summary>
        /// There is no batching. Setting AttackPoint to ten different values in a row makes ten
        /// SetInt calls, and the last one is what stays saved.
        /// </summary>
        public int AttackPoint
        {
            get { return _AttackPoint; }
            set { 
                if(this._AttackPoint != value){
                    this._AttackPoint = value; 
                    GDEDataManager.SetInt(_key + "_"+AttackPointKey, _AttackPoint);
                }
            }
        }
        /// <summary>
        /// No range check is made. A negative or zero value is cached and saved exactly as given.
        /// </summary>
        public int DefencePoint
        {
            get { return _DefencePoint; }
            set { 
                if(this._DefencePoint != value){
                    this._DefencePoint = value; 
                    GDEDataManager.SetInt(_key + "_"+DefencePointKey, _DefencePoint);
                }
            }
        }
        /// <summary>
        /// The value is stored under "AttackInterval". The same string is the dictionary key
        /// LoadFromDict reads, so record data must use this exact spelling.
        /// </summary>
        public int AttackInterval
        {
            get { return _AttackInterval; }
            set { 
                if(this._AttackInterval != value){
                    this._AttackInterval = value; 
                    GDEDataManager.SetInt(_key + "_"+AttackIntervalKey, _AttackInterval);
                }
            }
        }
		/// <summary>
		/// The key name matches the property name character for character. Record data must use
		/// this spelling for the value to load.
		/// </summary>
		public int AttackEventFlame
		{
			get { return _AttackEventFlame; }
			set { 
				if(this._AttackEventFlame != value){
					this._AttackEventFlame = value; 
					GDEDataManager.SetInt(_key + "_"+AttackEventFlameKey, _AttackEventFlame);
				}
			}
		}
		/// <summary>
		/// Same compare-then-SetInt steps as AttackEventFlame. The two are saved under separate
		/// keys and do not affect each other.
		/// </summary>
		public int AttackEffectFlame
		{
			get { return _AttackEffectFlame; }
			set { 
				if(this._AttackEffectFlame != value){
					this._AttackEffectFlame = value; 
					GDEDataManager.SetInt(_key + "_"+AttackEffectFlameKey, _AttackEffectFlame);
				}
			}
		}
		/// <summary>
		/// An int holds values up to 2147483647, and the setter adds no clamping. Any limit on
		/// Score has to be kept by callers.
		/// </summary>
		public int Score
		{
			get { return _Score; }
			set { 
				if(this._Score != value){
					this._Score = value; 
					GDEDataManager.SetInt(_key + "_"+ScoreKey, _Score);
				}
			}
		}
		/// <summary>
		/// The key name keeps this exact spelling. Stored data is found only under "ChanegeExp".
		/// </summary>
		public int ChanegeExp
		{
			get { return _ChanegeExp; }
			set { 
				if(this._ChanegeExp != value){
					this._ChanegeExp = value; 
					GDEDataManager.SetInt(_key + "_"+ChanegeExpKey, _ChanegeExp);
				}
			}
		}
		/// <summary>
		/// Stored as a plain int. The setter adds no rule linking it to other fields.
		/// </summary>
		public int NockBack
        {
            get { return _NockBack; }
            set { 
                if(this._NockBack != value){
                    this._NockBack = value; 
                    GDEDataManager.SetInt(_key + "_"+NockBackKey, _NockBack);
                }
            }
        }
		/// <summary>
		/// ExpInitValue and ExpIncValue are independent entries. Changing one makes a single SetInt
		/// call for that key only.
		/// </summary>
		public int ExpInitValue
		{
			get { return _ExpInitValue; }
			set { 
				if(this._ExpInitValue != value){
					this._ExpInitValue = value; 
					GDEDataManager.SetInt(_key + "_"+ExpInitValueKey, _ExpInitValue);
				}
			}
		}
		public int ExpIncValue
		{
			get { return _ExpIncValue; }
			set { 
				if(this._ExpIncValue != value){
					this._ExpIncValue = value; 
					GDEDataManager.SetInt(_key + "_"+ExpIncValueKey, _ExpIncValue);
				}
			}
		}
		/// <summary>
		/// A change is saved at once under _key + "_ProductCostInit". An unchanged assignment makes
		/// no call.
		/// </summary>
		public int ProductCostInit
		{
			get { return _ProductCostInit; }
			set { 
				if(this._ProductCostInit != value){
					this._ProductCostInit = value; 
					GDEDataManager.SetInt(_key + "_"+ProductCostInitKey, _ProductCostInit);
				}
			}
		}
		/// <summary>
		/// Float setters compare exactly. Setting 1.5f over 1.5f makes no call, while 1.5000001f
		/// over 1.5f calls SetFloat. NaN never equals itself, so assigning NaN calls SetFloat every
		/// time.
		/// </summary>
		public float AttackRange
        {
            get { return _AttackRange; }
            set { 
                if(this._AttackRange != value){
                    this._AttackRange = value; 
                    GDEDataManager.SetFloat(_key + "_"+AttackRangeKey, _AttackRange);
                }
            }
        }
        /// <summary>
        /// This entry is separate from AttackRange. Changing one saves only that one.
        /// </summary>
        public float AttackRangeHeight
        {
            get { return _AttackRangeHeight; }
            set { 
                if(this._AttackRangeHeight != value){
                    this._AttackRangeHeight = value; 
                    GDEDataManager.SetFloat(_key + "_"+AttackRangeHeightKey, _AttackRangeHeight);
                }
            }
        }
        /// <summary>
        /// Nothing here forces WalkSpeed to stay at or below WalkSpeedMax. Each is cached and saved
        /// as assigned.
        /// </summary>
        public float WalkSpeed
        {
            get { return _WalkSpeed; }
            set { 
                if(this._WalkSpeed != value){
                    this._WalkSpeed = value; 
                    GDEDataManager.SetFloat(_key + "_"+WalkSpeedKey, _WalkSpeed);
                }
            }
        }
        public float WalkSpeedMax
        {
            get { return _WalkSpeedMax; }
            set { 
                if(this._WalkSpeedMax != value){
                    this._WalkSpeedMax = value; 
                    GDEDataManager.SetFloat(_key + "_"+WalkSpeedMaxKey, _WalkSpeedMax);
                }
            }
        }
        /// <summary>
        /// Stored as a raw float. Nothing here limits it to a range such as 0 to 1.
        /// </summary>
        public float AbilityProbability
        {
            get { return _AbilityProbability; }
            set { 
                if(this._AbilityProbability != value){
                    this._AbilityProbability = value; 
                    GDEDataManager.SetFloat(_key + "_"+AbilityProbabilityKey, _AbilityProbability);
                }
            }
        }
        /// <summary>
        /// AbilityAttackRate and AbilityDefenceRate are saved separately. Setting both makes two
        /// SetFloat calls.
        /// </summary>
        public float AbilityAttackRate
        {
            get { return _AbilityAttackRate; }
            set { 
                if(this._AbilityAttackRate != value){
                    this._AbilityAttackRate = value; 
                    GDEDataManager.SetFloat(_key + "_"+AbilityAttackRateKey, _AbilityAttackRate);
                }
            }
        }
        public float AbilityDefenceRate
        {
            get { return _AbilityDefenceRate; }
            set { 
                if(this._AbilityDefenceRate != value){
                    this._AbilityDefenceRate = value; 
                    GDEDataManager.SetFloat(_key + "_"+AbilityDefenceRateKey, _AbilityDefenceRate);
                }
            }
        }
        /// <summary>
        /// Same exact-compare rule as the other floats. Tiny rounding differences count as changes
        /// and are saved.
        /// </summary>
        public float ClimbingPower
        {
            get { return _ClimbingPower; }
            set { 
                if(this._ClimbingPower != value){
                    this._ClimbingPower = value; 
                    GDEDataManager.SetFloat(_key + "_"+ClimbingPowerKey, _ClimbingPower);
                }
            }
        }
		/// <summary>
		/// ProductTime is a float, while ProductCostInit is an int. Each keeps its own typed Get
		/// and Set calls.
		/// </summary>
		public float ProductTime
		{
			get { return _ProductTime; }
			set { 
				if(this._ProductTime != value){
					this._ProductTime = value; 
					GDEDataManager.SetFloat(_key + "_"+ProductTimeKey, _ProductTime);
				}
			}
		}
		/// <summary>
		/// Assigning another string instance with the same characters makes no write. Going from
		/// null to a string, or back, does write, because null != "x" is true.
		/// </summary>
		public string key_CharaName
        {
            get { return _key_CharaName; }
            set { 
                if(this._key_CharaName != value){
                    this._key_CharaName = value; 
                    GDEDataManager.SetString(_key + "_"+key_CharaNameKey, _key_CharaName);
                }
            }
        }
        /// <summary>
        /// The value is compared and saved as free text. Nothing here checks it against a list of
        /// allowed values.
        /// </summary>
        public string CharaType
        {
            get { return _CharaType; }
            set { 
                if(this._CharaType != value){
                    this._CharaType = value; 
                    GDEDataManager.SetString(_key + "_"+CharaTypeKey, _CharaType);
                }
            }
        }
        /// <summary>
        /// Same string steps as CharaType. Each property's saved key is independent.
        /// </summary>
        public string AttackType
        {
            get { return _AttackType; }
            set { 
                if(this._AttackType != value){
                    this._AttackType = value; 
                    GDEDataManager.SetString(_key + "_"+AttackTypeKey, _AttackType);
                }
            }
        }
        /// <summary>
        /// Ability is a string, while AbilityProbability and the two rates are floats. Each has its
        /// own key and typed setter.
        /// </summary>
        public string Ability
        {
            get { return _Ability; }
            set { 
                if(this._Ability != value){
                    this._Ability = value; 
                    GDEDataManager.SetString(_key + "_"+AbilityKey, _Ability);
                }
            }
        }
        /// <summary>
        /// Number 1 of three parallel sprite names. Changing it leaves SpriteNameClass2 and
        /// SpriteNameClass3 and their saved entries unchanged.
        /// </summary>
        public string SpriteNameClass1
        {
            get { return _SpriteNameClass1; }
            set { 
                if(this._SpriteNameClass1 != value){
                    this._SpriteNameClass1 = value; 
                    GDEDataManager.SetString(_key + "_"+SpriteNameClass1Key, _SpriteNameClass1);
                }
            }
        }
        public string SpriteNameClass2
        {
            get { return _SpriteNameClass2; }
            set { 
                if(this._SpriteNameClass2 != value){
                    this._SpriteNameClass2 = value; 
                    GDEDataManager.SetString(_key + "_"+SpriteNameClass2Key, _SpriteNameClass2);
                }
            }
        }
        public string SpriteNameClass3
        {
            get { return _SpriteNameClass3; }
            set { 
                if(this._SpriteNameClass3 != value){
                    this._SpriteNameClass3 = value; 
                    GDEDataManager.SetString(_key + "_"+SpriteNameClass3Key, _SpriteNameClass3);
                }
            }
        }
        /// <summary>
        /// The chara name triple works like the sprite triple. Each number is saved under its own
        /// key name.
        /// </summary>
        public string CharaNameClass1
        {
            get { return _CharaNameClass1; }
            set { 
                if(this._CharaNameClass1 != value){
                    this._CharaNameClass1 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaNameClass1Key, _CharaNameClass1);
                }
            }
        }
        public string CharaNameClass2
        {
            get { return _CharaNameClass2; }
            set { 
                if(this._CharaNameClass2 != value){
                    this._CharaNameClass2 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaNameClass2Key, _CharaNameClass2);
                }
            }
        }
        public string CharaNameClass3
        {
            get { return _CharaNameClass3; }
            set { 
                if(this._CharaNameClass3 != value){
                    this._CharaNameClass3 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaNameClass3Key, _CharaNameClass3);
                }
            }
        }
        /// <summary>
        /// Item names follow the same one-key-per-number layout. For record "Hero", this one is
        /// "Hero_ItemNameClass1".
        /// </summary>
        public string ItemNameClass1
        {
            get { return _ItemNameClass1; }
            set { 
                if(this._ItemNameClass1 != value){
                    this._ItemNameClass1 = value; 
                    GDEDataManager.SetString(_key + "_"+ItemNameClass1Key, _ItemNameClass1);
                }
            }
        }
        public string ItemNameClass2
        {
            get { return _ItemNameClass2; }
            set { 
                if(this._ItemNameClass2 != value){
                    this._ItemNameClass2 = value; 
                    GDEDataManager.SetString(_key + "_"+ItemNameClass2Key, _ItemNameClass2);
                }
            }
        }
        public string ItemNameClass3
        {
            get { return _ItemNameClass3; }
            set { 
                if(this._ItemNameClass3 != value){
                    this._ItemNameClass3 = value; 
                    GDEDataManager.SetString(_key + "_"+ItemNameClass3Key, _ItemNameClass3);
                }
            }
        }
        /// <summary>
        /// The key name keeps this exact spelling. Stored data is found only under
        /// "CharaInfomation1", "2" and "3".
        /// </summary>
        public string CharaInfomation1
        {
            get { return _CharaInfomation1; }
            set { 
                if(this._CharaInfomation1 != value){
                    this._CharaInfomation1 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaInfomation1Key, _CharaInfomation1);
                }
            }
        }
        public string CharaInfomation2
        {
            get { return _CharaInfomation2; }
            set { 
                if(this._CharaInfomation2 != value){
                    this._CharaInfomation2 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaInfomation2Key, _CharaInfomation2);
                }
            }
        }
        public string CharaInfomation3
        {
            get { return _CharaInfomation3; }
            set { 
                if(this._CharaInfomation3 != value){
                    this._CharaInfomation3 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaInfomation3Key, _CharaInfomation3);
                }
            }
        }
        /// <summary>
        /// The CharaProperty triple uses the same compare-then-SetString steps as the other
        /// triples.
        /// </summary>
        public string CharaProperty1
        {
            get { return _CharaProperty1; }
            set { 
                if(this._CharaProperty1 != value){
                    this._CharaProperty1 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaProperty1Key, _CharaProperty1);
                }
            }
        }
        public string CharaProperty2
        {
            get { return _CharaProperty2; }
            set { 
                if(this._CharaProperty2 != value){
                    this._CharaProperty2 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaProperty2Key, _CharaProperty2);
                }
            }
        }
        public string CharaProperty3
        {
            get { return _CharaProperty3; }
            set { 
                if(this._CharaProperty3 != value){
                    this._CharaProperty3 = value; 
                    GDEDataManager.SetString(_key + "_"+CharaProperty3Key, _CharaProperty3);
                }
            }
        }
        /// <summary>
        /// DispCharaNameClass1 has its own key, separate from CharaNameClass1. Setting one never
        /// changes the other.
        /// </summary>
        public string DispCharaNameClass1
        {
            get { return _DispCharaNameClass1; }
            set { 
                if(this._DispCharaNameClass1 != value){
                    this._DispCharaNameClass1 = value; 
                    GDEDataManager.SetString(_key + "_"+DispCharaNameClass1Key, _DispCharaNameClass1);
                }
            }
        }
        public string DispCharaNameClass2
        {
            get { return _DispCharaNameClass2; }
            set { 
                if(this._DispCharaNameClass2 != value){
                    this._DispCharaNameClass2 = value; 
                    GDEDataManager.SetString(_key + "_"+DispCharaNameClass2Key, _DispCharaNameClass2);
                }
            }
        }
        public string DispCharaNameClass3
        {
            get { return _DispCharaNameClass3; }
            set { 
                if(this._DispCharaNameClass3 != value){
                    this._DispCharaNameClass3 = value; 
                    GDEDataManager.SetString(_key + "_"+DispCharaNameClass3Key, _DispCharaNameClass3);
                }
            }
        }
        /// <summary>
        /// Stored as a string like the names above, with no parsing or check here.
        /// </summary>
        public string LimitGacha
        {
            get { return _LimitGacha; }
            set { 
                if(this._LimitGacha != value){
                    this._LimitGacha = value; 
                    GDEDataManager.SetString(_key + "_"+LimitGachaKey, _LimitGacha);
                }
            }
        }
        /// <summary>
        /// X and Y are separate saved floats. Setting both makes two SetFloat calls, and changing
        /// only one leaves the other's saved entry as it was.
        /// </summary>
        public float DispCharaPosX
        {
            get { return _DispCharaPosX; }
            set { 
                if(this._DispCharaPosX != value){
                    this._DispCharaPosX = value; 
                    GDEDataManager.SetFloat(_key + "_"+DispCharaPosXKey, _DispCharaPosX);
                }
            }
        }
        public float DispCharaPosY
        {
            get { return _DispCharaPosY; }
            set { 
                if(this._DispCharaPosY != value){
                    this._DispCharaPosY = value; 
                    GDEDataManager.SetFloat(_key + "_"+DispCharaPosYKey, _DispCharaPosY);
                }
            }
        }
        /// <summary>
        /// Saved as a raw float. A scale of 0 or a negative value is stored as given.
        /// </summary>
        public float DispCharaScale
        {
            get { return _DispCharaScale; }
            set { 
                if(this._DispCharaScale != value){
                    this._DispCharaScale = value; 
                    GDEDataManager.SetFloat(_key + "_"+DispCharaScaleKey, _DispCharaScale);
                }
            }
        }
        /// <summary>
        /// This is the last of the 50 properties. It uses the same exact float comparison before
        /// calling SetFloat.
        /// </summary>
        public float Friction
        {
            get { return _Friction; }
            set { 
                if(this._Friction != value){
                    this._Friction = value; 
                    GDEDataManager.SetFloat(_key + "_"+FrictionKey, _Friction);
                }
            }
        }

        /// <summary>
        /// _key is set first because every saved key built later depends on it. A null dict skips
        /// the dictionary pass and loads saved data only. Otherwise each field is filled from dict,
        /// then LoadFromSavedData runs, so saved values win over dictionary values.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            // With no dictionary, fields that have no saved entry keep the values they held before
            // this call.
            if(dict == null){
                LoadFromSavedData(dataKey);
                return;
            }
            // Each TryGet writes straight into a backing field through out and bypasses the
            // setters. Loading therefore never makes a Set call back into GDEDataManager.
            dict.TryGetBool(isSupporterKey, out _isSupporter);
            dict.TryGetInt(RarityKey, out _Rarity);
            dict.TryGetInt(HitPointKey, out _HitPoint);
            dict.TryGetInt(AttackPointKey, out _AttackPoint);
            dict.TryGetInt(DefencePointKey, out _DefencePoint);
            dict.TryGetInt(AttackIntervalKey, out _AttackInterval);
			dict.TryGetInt(AttackEventFlameKey, out _AttackEventFlame);
			dict.TryGetInt(AttackEffectFlameKey, out _AttackEffectFlame);
			dict.TryGetInt(ScoreKey, out _Score);
            dict.TryGetInt(ChanegeExpKey, out _ChanegeExp);
			dict.TryGetInt(NockBackKey, out _NockBack);
			dict.TryGetInt(ExpInitValueKey, out _ExpInitValue);
			dict.TryGetInt(ExpIncValueKey, out _ExpIncValue);
			dict.TryGetInt(ProductCostInitKey, out _ProductCostInit);
			// Float fields are read with TryGetFloat. The key name and type must match those the
			// property setter and the Reset_ method use.
			dict.TryGetFloat(AttackRangeKey, out _AttackRange);
            dict.TryGetFloat(AttackRangeHeightKey, out _AttackRangeHeight);
            dict.TryGetFloat(WalkSpeedKey, out _WalkSpeed);
            dict.TryGetFloat(WalkSpeedMaxKey, out _WalkSpeedMax);
            dict.TryGetFloat(AbilityProbabilityKey, out _AbilityProbability);
            dict.TryGetFloat(AbilityAttackRateKey, out _AbilityAttackRate);
            dict.TryGetFloat(AbilityDefenceRateKey, out _AbilityDefenceRate);
            dict.TryGetFloat(ClimbingPowerKey, out _ClimbingPower);
            dict.TryGetFloat(ProductTimeKey, out _ProductTime);
            // The strings are read in field order, and the four trailing floats come after
            // LimitGacha.
            dict.TryGetString(key_CharaNameKey, out _key_CharaName);
            dict.TryGetString(CharaTypeKey, out _CharaType);
            dict.TryGetString(AttackTypeKey, out _AttackType);
            dict.TryGetString(AbilityKey, out _Ability);
            dict.TryGetString(SpriteNameClass1Key, out _SpriteNameClass1);
            dict.TryGetString(SpriteNameClass2Key, out _SpriteNameClass2);
            dict.TryGetString(SpriteNameClass3Key, out _SpriteNameClass3);
            dict.TryGetString(CharaNameClass1Key, out _CharaNameClass1);
            dict.TryGetString(CharaNameClass2Key, out _CharaNameClass2);
            dict.TryGetString(CharaNameClass3Key, out _CharaNameClass3);
            dict.TryGetString(ItemNameClass1Key, out _ItemNameClass1);
            dict.TryGetString(ItemNameClass2Key, out _ItemNameClass2);
            dict.TryGetString(ItemNameClass3Key, out _ItemNameClass3);
            dict.TryGetString(CharaInfomation1Key, out _CharaInfomation1);
            dict.TryGetString(CharaInfomation2Key, out _CharaInfomation2);
            dict.TryGetString(CharaInfomation3Key, out _CharaInfomation3);
            dict.TryGetString(CharaProperty1Key, out _CharaProperty1);
            dict.TryGetString(CharaProperty2Key, out _CharaProperty2);
            dict.TryGetString(CharaProperty3Key, out _CharaProperty3);
            dict.TryGetString(DispCharaNameClass1Key, out _DispCharaNameClass1);
            dict.TryGetString(DispCharaNameClass2Key, out _DispCharaNameClass2);
            dict.TryGetString(DispCharaNameClass3Key, out _DispCharaNameClass3);
            dict.TryGetString(LimitGachaKey, out _LimitGacha);
            dict.TryGetFloat(DispCharaPosXKey, out _DispCharaPosX);
            dict.TryGetFloat(DispCharaPosYKey, out _DispCharaPosY);
            dict.TryGetFloat(DispCharaScaleKey, out _DispCharaScale);
            dict.TryGetFloat(FrictionKey, out _Friction);
            // This runs after the dictionary pass, so the fields now hold the dictionary values
            // that LoadFromSavedData passes as fallbacks. Example: dict Rarity 3 and saved
            // "Hero_Rarity" 5 gives 5. With no saved entry, the field keeps 3.
            LoadFromSavedData(dataKey);
        }

        /// <summary>
        /// Sets _key again so the method can be called on its own. Each Get receives the current
        /// field value as its fallback argument. On a fresh object, fields with nothing saved
        /// therefore end up false, 0, 0f or null.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
           _key = dataKey;
            // Results are assigned to fields, not properties, so reading saved data never triggers
            // a write back.
            _isSupporter = GDEDataManager.GetBool(_key + "_" +isSupporterKey, _isSupporter);
            _Rarity = GDEDataManager.GetInt(_key + "_" +RarityKey, _Rarity);
            _HitPoint = GDEDataManager.GetInt(_key + "_" +HitPointKey, _HitPoint);
            _AttackPoint = GDEDataManager.GetInt(_key + "_" +AttackPointKey, _AttackPoint);
            _DefencePoint = GDEDataManager.GetInt(_key + "_" +DefencePointKey, _DefencePoint);
            _AttackInterval = GDEDataManager.GetInt(_key + "_" +AttackIntervalKey, _AttackInterval);
			_AttackEventFlame = GDEDataManager.GetInt(_key + "_" +AttackEventFlameKey, _AttackEventFlame);
			_AttackEffectFlame = GDEDataManager.GetInt(_key + "_" +AttackEffectFlameKey, _AttackEffectFlame);
			_Score = GDEDataManager.GetInt(_key + "_" +ScoreKey, _Score);
            _ChanegeExp = GDEDataManager.GetInt(_key + "_" +ChanegeExpKey, _ChanegeExp);
            _NockBack = GDEDataManager.GetInt(_key + "_" +NockBackKey, _NockBack);
			_ExpInitValue = GDEDataManager.GetInt(_key + "_" +ExpInitValueKey, _ExpInitValue);
			_ExpIncValue = GDEDataManager.GetInt(_key + "_" +ExpIncValueKey, _ExpIncValue);
			_ProductCostInit = GDEDataManager.GetInt(_key + "_" +ProductCostInitKey, _ProductCostInit);
			// Float fields use GetFloat with the field's current value as fallback, the same
			// pattern as the integers above.
			_AttackRange = GDEDataManager.GetFloat(_key + "_" +AttackRangeKey, _AttackRange);
            _AttackRangeHeight = GDEDataManager.GetFloat(_key + "_" +AttackRangeHeightKey, _AttackRangeHeight);
            _WalkSpeed = GDEDataManager.GetFloat(_key + "_" +WalkSpeedKey, _WalkSpeed);
            _WalkSpeedMax = GDEDataManager.GetFloat(_key + "_" +WalkSpeedMaxKey, _WalkSpeedMax);
            _AbilityProbability = GDEDataManager.GetFloat(_key + "_" +AbilityProbabilityKey, _AbilityProbability);
            _AbilityAttackRate = GDEDataManager.GetFloat(_key + "_" +AbilityAttackRateKey, _AbilityAttackRate);
            _AbilityDefenceRate = GDEDataManager.GetFloat(_key + "_" +AbilityDefenceRateKey, _AbilityDefenceRate);
            _ClimbingPower = GDEDataManager.GetFloat(_key + "_" +ClimbingPowerKey, _ClimbingPower);
            _ProductTime = GDEDataManager.GetFloat(_key + "_" +ProductTimeKey, _ProductTime);
            // Strings are handled in the same way. A string field that was null stays null when
            // nothing is saved for it.
            _key_CharaName = GDEDataManager.GetString(_key + "_" +key_CharaNameKey, _key_CharaName);
            _CharaType = GDEDataManager.GetString(_key + "_" +CharaTypeKey, _CharaType);
            _AttackType = GDEDataManager.GetString(_key + "_" +AttackTypeKey, _AttackType);
            _Ability = GDEDataManager.GetString(_key + "_" +AbilityKey, _Ability);
            _SpriteNameClass1 = GDEDataManager.GetString(_key + "_" +SpriteNameClass1Key, _SpriteNameClass1);
            _SpriteNameClass2 = GDEDataManager.GetString(_key + "_" +SpriteNameClass2Key, _SpriteNameClass2);
            _SpriteNameClass3 = GDEDataManager.GetString(_key + "_" +SpriteNameClass3Key, _SpriteNameClass3);
            _CharaNameClass1 = GDEDataManager.GetString(_key + "_" +CharaNameClass1Key, _CharaNameClass1);
            _CharaNameClass2 = GDEDataManager.GetString(_key + "_" +CharaNameClass2Key, _CharaNameClass2);
            _CharaNameClass3 = GDEDataManager.GetString(_key + "_" +CharaNameClass3Key, _CharaNameClass3);
            _ItemNameClass1 = GDEDataManager.GetString(_key + "_" +ItemNameClass1Key, _ItemNameClass1);
            _ItemNameClass2 = GDEDataManager.GetString(_key + "_" +ItemNameClass2Key, _ItemNameClass2);
            _ItemNameClass3 = GDEDataManager.GetString(_key + "_" +ItemNameClass3Key, _ItemNameClass3);
            _CharaInfomation1 = GDEDataManager.GetString(_key + "_" +CharaInfomation1Key, _CharaInfomation1);
            _CharaInfomation2 = GDEDataManager.GetString(_key + "_" +CharaInfomation2Key, _CharaInfomation2);
            _CharaInfomation3 = GDEDataManager.GetString(_key + "_" +CharaInfomation3Key, _CharaInfomation3);
            _CharaProperty1 = GDEDataManager.GetString(_key + "_" +CharaProperty1Key, _CharaProperty1);
            _CharaProperty2 = GDEDataManager.GetString(_key + "_" +CharaProperty2Key, _CharaProperty2);
            _CharaProperty3 = GDEDataManager.GetString(_key + "_" +CharaProperty3Key, _CharaProperty3);
            _DispCharaNameClass1 = GDEDataManager.GetString(_key + "_" +DispCharaNameClass1Key, _DispCharaNameClass1);
            _DispCharaNameClass2 = GDEDataManager.GetString(_key + "_" +DispCharaNameClass2Key, _DispCharaNameClass2);
            _DispCharaNameClass3 = GDEDataManager.GetString(_key + "_" +DispCharaNameClass3Key, _DispCharaNameClass3);
            _LimitGacha = GDEDataManager.GetString(_key + "_" +LimitGachaKey, _LimitGacha);
            _DispCharaPosX = GDEDataManager.GetFloat(_key + "_" +DispCharaPosXKey, _DispCharaPosX);
            _DispCharaPosY = GDEDataManager.GetFloat(_key + "_" +DispCharaPosYKey, _DispCharaPosY);
            _DispCharaScale = GDEDataManager.GetFloat(_key + "_" +DispCharaScaleKey, _DispCharaScale);
            // Friction is read last, matching its position in LoadFromDict. Loading has no step
            // after this one.
            _Friction = GDEDataManager.GetFloat(_key + "_" +FrictionKey, _Friction);
        }

        /// <summary>
        /// Order matters: ResetToDefault runs before Get, so the record is fetched after the reset.
        /// The value is then copied into the field directly, so no SetBool call saves it again.
        /// </summary>
        public void Reset_isSupporter()
        {
            GDEDataManager.ResetToDefault(_key, isSupporterKey);
            // Get fills this local through out. The field is refreshed from the record dictionary,
            // not from saved data.
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(isSupporterKey, out _isSupporter);
        }

        /// <summary>
        /// Uses the same three steps with TryGetInt. The field takes the dictionary's Rarity, say
        /// 3, even if 5 had been set through the property.
        /// </summary>
        public void Reset_Rarity()
        {
            GDEDataManager.ResetToDefault(_key, RarityKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(RarityKey, out _Rarity);
        }

        /// <summary>
        /// Only this one entry is reset. The other 49 fields, cached or saved, are left as they
        /// were.
        /// </summary>
        public void Reset_HitPoint()
        {
            GDEDataManager.ResetToDefault(_key, HitPointKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(HitPointKey, out _HitPoint);
        }

        /// <summary>
        /// The record key and the field key name are passed separately. Only this record's
        /// AttackPoint entry is named, not other records using the same name.
        /// </summary>
        public void Reset_AttackPoint()
        {
            GDEDataManager.ResetToDefault(_key, AttackPointKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(AttackPointKey, out _AttackPoint);
        }

        /// <summary>
        /// Same reset-then-reread steps. The field is not saved again afterwards.
        /// </summary>
        public void Reset_DefencePoint()
        {
            GDEDataManager.ResetToDefault(_key, DefencePointKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(DefencePointKey, out _DefencePoint);
        }

        /// <summary>
        /// Like every Reset_ method, this depends on _key being set by a constructor or a load.
        /// Otherwise it addresses a different record.
        /// </summary>
        public void Reset_AttackInterval()
        {
            GDEDataManager.ResetToDefault(_key, AttackIntervalKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(AttackIntervalKey, out _AttackInterval);
        }

		/// <summary>
		/// Re-reads the int under "AttackEventFlame", the same key name the setter and the loaders
		/// use.
		/// </summary>
		public void Reset_AttackEventFlame()
		{
			GDEDataManager.ResetToDefault(_key, AttackEventFlameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(AttackEventFlameKey, out _AttackEventFlame);
		}

		public void Reset_AttackEffectFlame()
		{
			GDEDataManager.ResetToDefault(_key, AttackEffectFlameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(AttackEffectFlameKey, out _AttackEffectFlame);
		}

		/// <summary>
		/// Score returns to the record dictionary's value. Nothing else is recalculated here.
		/// </summary>
		public void Reset_Score()
		{
			GDEDataManager.ResetToDefault(_key, ScoreKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(ScoreKey, out _Score);
		}

		public void Reset_ChanegeExp()
        {
            GDEDataManager.ResetToDefault(_key, ChanegeExpKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(ChanegeExpKey, out _ChanegeExp);
        }

        /// <summary>
        /// The property setter is bypassed, so even a value that differs from the cached one causes
        /// no SetInt call.
        /// </summary>
        public void Reset_NockBack()
        {
            GDEDataManager.ResetToDefault(_key, NockBackKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(NockBackKey, out _NockBack);
        }

		public void Reset_ExpInitValue()
		{
			GDEDataManager.ResetToDefault(_key, ExpInitValueKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(ExpInitValueKey, out _ExpInitValue);
		}

		public void Reset_ExpIncValue()
		{
			GDEDataManager.ResetToDefault(_key, ExpIncValueKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(ExpIncValueKey, out _ExpIncValue);
		}

		/// <summary>
		/// Same steps as the other int resets, applied to the ProductCostInit key only.
		/// </summary>
		public void Reset_ProductCostInit()
		{
			GDEDataManager.ResetToDefault(_key, ProductCostInitKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetInt(ProductCostInitKey, out _ProductCostInit);
		}

		/// <summary>
		/// Float resets use TryGetFloat. The setter is bypassed, so the new cached value is not
		/// passed to SetFloat.
		/// </summary>
		public void Reset_AttackRange()
		{
			GDEDataManager.ResetToDefault(_key, AttackRangeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(AttackRangeKey, out _AttackRange);
		}

		public void Reset_AttackRangeHeight()
        {
            GDEDataManager.ResetToDefault(_key, AttackRangeHeightKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(AttackRangeHeightKey, out _AttackRangeHeight);
        }

        public void Reset_WalkSpeed()
        {
            GDEDataManager.ResetToDefault(_key, WalkSpeedKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(WalkSpeedKey, out _WalkSpeed);
        }

        public void Reset_WalkSpeedMax()
        {
            GDEDataManager.ResetToDefault(_key, WalkSpeedMaxKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(WalkSpeedMaxKey, out _WalkSpeedMax);
        }

        /// <summary>
        /// Resets only the probability. AbilityAttackRate and AbilityDefenceRate keep their current
        /// values until their own resets or ResetAll run.
        /// </summary>
        public void Reset_AbilityProbability()
        {
            GDEDataManager.ResetToDefault(_key, AbilityProbabilityKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(AbilityProbabilityKey, out _AbilityProbability);
        }

        public void Reset_AbilityAttackRate()
        {
            GDEDataManager.ResetToDefault(_key, AbilityAttackRateKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(AbilityAttackRateKey, out _AbilityAttackRate);
        }

        public void Reset_AbilityDefenceRate()
        {
            GDEDataManager.ResetToDefault(_key, AbilityDefenceRateKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(AbilityDefenceRateKey, out _AbilityDefenceRate);
        }

        public void Reset_ClimbingPower()
        {
            GDEDataManager.ResetToDefault(_key, ClimbingPowerKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(ClimbingPowerKey, out _ClimbingPower);
        }

		/// <summary>
		/// Same float steps, for the ProductTime key only.
		/// </summary>
		public void Reset_ProductTime()
		{
			GDEDataManager.ResetToDefault(_key, ProductTimeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetFloat(ProductTimeKey, out _ProductTime);
		}

		/// <summary>
		/// String resets use TryGetString, with key_CharaNameKey naming both the reset entry and
		/// the dictionary value read back.
		/// </summary>
		public void Reset_key_CharaName()
		{
			GDEDataManager.ResetToDefault(_key, key_CharaNameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(key_CharaNameKey, out _key_CharaName);
		}

		public void Reset_CharaType()
        {
            GDEDataManager.ResetToDefault(_key, CharaTypeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaTypeKey, out _CharaType);
        }

        public void Reset_AttackType()
        {
            GDEDataManager.ResetToDefault(_key, AttackTypeKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(AttackTypeKey, out _AttackType);
        }

        public void Reset_Ability()
        {
            GDEDataManager.ResetToDefault(_key, AbilityKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(AbilityKey, out _Ability);
        }

        /// <summary>
        /// Resets number 1 only. SpriteNameClass2 and SpriteNameClass3 need their own calls or
        /// ResetAll.
        /// </summary>
        public void Reset_SpriteNameClass1()
        {
            GDEDataManager.ResetToDefault(_key, SpriteNameClass1Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(SpriteNameClass1Key, out _SpriteNameClass1);
        }

        public void Reset_SpriteNameClass2()
        {
            GDEDataManager.ResetToDefault(_key, SpriteNameClass2Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(SpriteNameClass2Key, out _SpriteNameClass2);
        }

        public void Reset_SpriteNameClass3()
        {
            GDEDataManager.ResetToDefault(_key, SpriteNameClass3Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(SpriteNameClass3Key, out _SpriteNameClass3);
        }

        public void Reset_CharaNameClass1()
        {
            GDEDataManager.ResetToDefault(_key, CharaNameClass1Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaNameClass1Key, out _CharaNameClass1);
        }

        public void Reset_CharaNameClass2()
        {
            GDEDataManager.ResetToDefault(_key, CharaNameClass2Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaNameClass2Key, out _CharaNameClass2);
        }

        public void Reset_CharaNameClass3()
        {
            GDEDataManager.ResetToDefault(_key, CharaNameClass3Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaNameClass3Key, out _CharaNameClass3);
        }

        public void Reset_ItemNameClass1()
        {
            GDEDataManager.ResetToDefault(_key, ItemNameClass1Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(ItemNameClass1Key, out _ItemNameClass1);
        }

        public void Reset_ItemNameClass2()
        {
            GDEDataManager.ResetToDefault(_key, ItemNameClass2Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(ItemNameClass2Key, out _ItemNameClass2);
        }

        public void Reset_ItemNameClass3()
        {
            GDEDataManager.ResetToDefault(_key, ItemNameClass3Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(ItemNameClass3Key, out _ItemNameClass3);
        }

        /// <summary>
        /// Uses the exact key spelling "CharaInfomation1", matching its setter and the loaders.
        /// </summary>
        public void Reset_CharaInfomation1()
        {
            GDEDataManager.ResetToDefault(_key, CharaInfomation1Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaInfomation1Key, out _CharaInfomation1);
        }

        public void Reset_CharaInfomation2()
        {
            GDEDataManager.ResetToDefault(_key, CharaInfomation2Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaInfomation2Key, out _CharaInfomation2);
        }

        public void Reset_CharaInfomation3()
        {
            GDEDataManager.ResetToDefault(_key, CharaInfomation3Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaInfomation3Key, out _CharaInfomation3);
        }

        public void Reset_CharaProperty1()
        {
            GDEDataManager.ResetToDefault(_key, CharaProperty1Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaProperty1Key, out _CharaProperty1);
        }

        public void Reset_CharaProperty2()
        {
            GDEDataManager.ResetToDefault(_key, CharaProperty2Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaProperty2Key, out _CharaProperty2);
        }

        public void Reset_CharaProperty3()
        {
            GDEDataManager.ResetToDefault(_key, CharaProperty3Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(CharaProperty3Key, out _CharaProperty3);
        }

        /// <summary>
        /// Affects only the display-name entry. CharaNameClass1 keeps its value.
        /// </summary>
        public void Reset_DispCharaNameClass1()
        {
            GDEDataManager.ResetToDefault(_key, DispCharaNameClass1Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(DispCharaNameClass1Key, out _DispCharaNameClass1);
        }

        public void Reset_DispCharaNameClass2()
        {
            GDEDataManager.ResetToDefault(_key, DispCharaNameClass2Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(DispCharaNameClass2Key, out _DispCharaNameClass2);
        }

        public void Reset_DispCharaNameClass3()
        {
            GDEDataManager.ResetToDefault(_key, DispCharaNameClass3Key);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(DispCharaNameClass3Key, out _DispCharaNameClass3);
        }

        /// <summary>
        /// Same string steps as the other string resets, for LimitGacha.
        /// </summary>
        public void Reset_LimitGacha()
        {
            GDEDataManager.ResetToDefault(_key, LimitGachaKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(LimitGachaKey, out _LimitGacha);
        }

        /// <summary>
        /// Resets X only. DispCharaPosY keeps its current value.
        /// </summary>
        public void Reset_DispCharaPosX()
        {
            GDEDataManager.ResetToDefault(_key, DispCharaPosXKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(DispCharaPosXKey, out _DispCharaPosX);
        }

        public void Reset_DispCharaPosY()
        {
            GDEDataManager.ResetToDefault(_key, DispCharaPosYKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(DispCharaPosYKey, out _DispCharaPosY);
        }

        public void Reset_DispCharaScale()
        {
            GDEDataManager.ResetToDefault(_key, DispCharaScaleKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(DispCharaScaleKey, out _DispCharaScale);
        }

        /// <summary>
        /// This is the last single-field reset and matches the shape of the others.
        /// </summary>
        public void Reset_Friction()
        {
            GDEDataManager.ResetToDefault(_key, FrictionKey);
            Dictionary<string, object> dict;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(FrictionKey, out _Friction);
        }


        /// <summary>
        /// Resets all 50 key names against _key, one call each. The order differs from the field
        /// order but covers every field once. It then fetches the record and reloads through
        /// LoadFromDict instead of copying each value in by hand. A field added to the class needs
        /// a line here too.
        /// </summary>
        public void ResetAll(){
            GDEDataManager.ResetToDefault(_key, key_CharaNameKey);
            GDEDataManager.ResetToDefault(_key, CharaTypeKey);
            GDEDataManager.ResetToDefault(_key, RarityKey);
            GDEDataManager.ResetToDefault(_key, isSupporterKey);
            GDEDataManager.ResetToDefault(_key, HitPointKey);
            GDEDataManager.ResetToDefault(_key, AttackPointKey);
            GDEDataManager.ResetToDefault(_key, DefencePointKey);
            GDEDataManager.ResetToDefault(_key, AttackIntervalKey);
            GDEDataManager.ResetToDefault(_key, AttackTypeKey);
            GDEDataManager.ResetToDefault(_key, AttackRangeKey);
            GDEDataManager.ResetToDefault(_key, AttackRangeHeightKey);
			GDEDataManager.ResetToDefault(_key, AttackEventFlameKey);
			GDEDataManager.ResetToDefault(_key, AttackEffectFlameKey);
            GDEDataManager.ResetToDefault(_key, WalkSpeedKey);
            GDEDataManager.ResetToDefault(_key, WalkSpeedMaxKey);
			GDEDataManager.ResetToDefault(_key, ScoreKey);
			GDEDataManager.ResetToDefault(_key, ChanegeExpKey);
            GDEDataManager.ResetToDefault(_key, NockBackKey);
            GDEDataManager.ResetToDefault(_key, AbilityKey);
            GDEDataManager.ResetToDefault(_key, AbilityProbabilityKey);
            GDEDataManager.ResetToDefault(_key, AbilityAttackRateKey);
            GDEDataManager.ResetToDefault(_key, AbilityDefenceRateKey);
            GDEDataManager.ResetToDefault(_key, ClimbingPowerKey);
			GDEDataManager.ResetToDefault(_key, ExpInitValueKey);
			GDEDataManager.ResetToDefault(_key, ExpIncValueKey);
			GDEDataManager.ResetToDefault(_key, ProductTimeKey);
			GDEDataManager.ResetToDefault(_key, ProductCostInitKey);
			GDEDataManager.ResetToDefault(_key, SpriteNameClass1Key);
            GDEDataManager.ResetToDefault(_key, SpriteNameClass2Key);
            GDEDataManager.ResetToDefault(_key, SpriteNameClass3Key);
            GDEDataManager.ResetToDefault(_key, CharaNameClass1Key);
            GDEDataManager.ResetToDefault(_key, CharaNameClass2Key);
            GDEDataManager.ResetToDefault(_key, CharaNameClass3Key);
            GDEDataManager.ResetToDefault(_key, ItemNameClass1Key);
            GDEDataManager.ResetToDefault(_key, ItemNameClass2Key);
            GDEDataManager.ResetToDefault(_key, ItemNameClass3Key);
            GDEDataManager.ResetToDefault(_key, CharaInfomation1Key);
            GDEDataManager.ResetToDefault(_key, CharaInfomation2Key);
            GDEDataManager.ResetToDefault(_key, CharaInfomation3Key);
            GDEDataManager.ResetToDefault(_key, CharaProperty1Key);
            GDEDataManager.ResetToDefault(_key, CharaProperty2Key);
            GDEDataManager.ResetToDefault(_key, CharaProperty3Key);
            GDEDataManager.ResetToDefault(_key, DispCharaNameClass1Key);
            GDEDataManager.ResetToDefault(_key, DispCharaNameClass2Key);
            GDEDataManager.ResetToDefault(_key, DispCharaNameClass3Key);
            GDEDataManager.ResetToDefault(_key, DispCharaPosXKey);
            GDEDataManager.ResetToDefault(_key, DispCharaPosYKey);
            GDEDataManager.ResetToDefault(_key, DispCharaScaleKey);
            GDEDataManager.ResetToDefault(_key, LimitGachaKey);
            GDEDataManager.ResetToDefault(_key, FrictionKey);
            // If dic comes back null, LoadFromDict takes its null branch and reads only saved
            // data, using the fields' current values as fallbacks.
            Dictionary<string, object> dic;
            GDEDataManager.Get(_key, out dic);
            // Passes _key back in, so the record key stays the same. The reload writes fields
            // directly and makes no Set calls.
            LoadFromDict(_key,dic);
        }
    }
}
