/*
 * Keeps game-wide state: the character master loaded at start, the player's save data, the team
 * lineup, and the temporary values of a battle and of the screens. OnInitialize loads the master
 * through a CharaStatusInitLoad component, then either builds a new game or restores everything
 * from one JSON string in PlayerPrefs. AllDataSave writes the same set back and marks the save as
 * complete. Save-game values and the master are static, while battle, screen and most save
 * collections belong to the instance reached through MonoSingleton. Team slots live in two maps
 * keyed by slot number text: one holds character names, the other ItemBase object names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;
using GameDataEditor;

/// <summary>
/// ゲーム全体のデータ管理クラス
/// キャラマスタ、セーブデータ、戦闘中の一時データを持つ。
/// シーンのデータオブジェクトには派生クラスのCharaStatusInitLoadが付いていて、起動時にマスタを読み込む。
/// </summary>
public class GlobalDataManager : MonoSingleton<GlobalDataManager> {

	// 画面サイズ
	public const int SCREEN_WIDTH = 1280;
	public const int SCREEN_HIGHT = 720;

	// キャラタイプ（GDEのCharaTypeと同じ文字列）
	public const string CHARATYPE_FLOATING = "Floating";
	public const string CHARATYPE_FLOATINGBASTER = "FloatingBaster";
	public const string CHARATYPE_IKKAKU = "Ikkaku";
	public const string CHARATYPE_IKKAKUBASTER = "IkkakuBaster";
	public const string CHARATYPE_DRAGON = "Dragon";
	public const string CHARATYPE_DRAGONBASTER = "DragonBaster";
	public const string CHARATYPE_UNDEAD = "unDead";
	public const string CHARATYPE_UNDEADBASTER = "unDeadBaster";
	public const string CHARATYPE_FOREST = "Forest";
	public const string CHARATYPE_FORESTBASTER = "ForestBaster";
	public const string CHARATYPE_OCEAN = "Ocean";
	public const string CHARATYPE_OCEANBASTER = "OceanBaster";
	public const string CHARATYPE_GIMMICK = "Gimmick";

	// 最初のステージ（チュートリアル）
	private const string FIRST_STAGE_NAME = "BattleGrassland001_01_01";
	// チーム編成の枠数（戦闘のキャラボタン数）
	private const int CHARALINE_MAX = 6;

	// PlayerPrefsのキー
	private const string SAVEKEY_COMPLATED = "SaveGameDataComplated";
	/// <summary>
	/// SaveGameData holds the whole SaveAll object as JSON. CloudData holds login values on their
	/// own and is not touched by NewGameData or AllDataSave.
	/// </summary>
	private const string SAVEKEY_DATA = "SaveGameData";
	private const string SAVEKEY_CLOUD = "CloudData";

	public enum BGMLIST {
		BattleMainRockBGM,
	}

	public enum MenuMode {
		option,
	}

	public enum WebviewMode {
		info,
		howtoplay,
		Lisence,
		MAP_MODE,
		STAGE_MODE,
	}

	public enum enRarity {
		/// <summary>
		/// Rarity starts at 1 and is compared with CharaStatus.Rarity as an int, for example N
		/// against 1 in NewGameData.
		/// </summary>
		N = 1,
		R = 2,
		SR = 3,
		SSR = 4,
		UR = 5,
	}

	public enum enGachaType {
		NomalGacha,
		RarityGacha,
	}

	public enum enClass {
		/// <summary>
		/// Class values run from 1 to 3; selectClass maps 2 and 3 and treats any other value as the
		/// first class.
		/// </summary>
		First = 1,
		Second = 2,
		Third = 3,
	}

	/// <summary>
	/// セーブデータ本体
	/// </summary>
	public class SaveGameData {
		/// <summary>
		/// String fields start empty, so a new game serializes them as "" and not null.
		/// </summary>
		public string PlayerName = string.Empty;
		public string ServerUser_ID = string.Empty;
		public string DisplayUserID = string.Empty;
		public string CurrentChapterName = string.Empty;
		public string CurrentStageName = string.Empty;

		/// <summary>
		/// Counters start at 0; NewGameData sets the non-zero starting values.
		/// </summary>
		public int ActionPointNow;
		public int ActionPointMax;
		public int JewelyNow;
		public int JewelyPresent;
		public int JewelyPurchase;
		public int Now_GachaTicketNomal;
		public int Now_GachaTicketPlatinum;
		public int Total_GachaTicketNomal;
		public int Total_GachaTicketPlatinum;
		public int TotalExpNow;
		public int AllUserNotificationNewInfoCount;
		public int UnacquiredGiftsCount;

		// マナ
		public int ManaMaxInit;
		public float ManaChargeSpeedLvAmount;
		public int ManaChargeLevelupPoint;

		// 強化レベル
		public int pwLevelMax;
		public int pwActionPointLv;
		public int pwBombAttackLv;
		public int pwBombLengthLv;
		/// <summary>
		/// Enhancement levels start at 1 in a new game. CannonController multiplies
		/// pwCanonChargeSpeedLv by its per-level pitch.
		/// </summary>
		public int pwCanonChargeSpeedLv;
		public int pwCastleHPLv;
		public int pwCharaProductSpeedLv;
		public int pwEnemyManaCostLv;
		public int pwManaChargeSpeedLv;
		public int pwManaMaxLv;
		public int pwStageClearExpLv;
		public int pwTonBombAttackLv;

		// お宝による強化
		public int treManaChargeSpeed;
		public int treManaMax;
		public int treCharaProductSpeed;
		public int treStageClearExp;
		public int treCastleHP;
		public int treEnemyManaCost;
		public int treCharaHP;
		public int treCharaAttack;
		public int treCannonAttack;
		public int treTonBombAttack;
		public int treCannonLength;
		public int treTonBombLength;
		/// <summary>
		/// CannonController reads treCanonChargeSpeed as a percent: each point adds 0.01 to the
		/// charge rate.
		/// </summary>
		public int treCanonChargeSpeed;
		public int treActionPointMax;

		// 戦闘アイテムの所持数
		public int BattleItemMaxHolding;
		public int useItemSpeedUpStock;
		public int useItemTreasureHunterStock;
		public int useItemManaMaxStock;
		public int useItemBombStock;
		public int useItemExpStock;
		public int useItemTonBombStock;
		public int useItemAutoBattleStock;
	}

	/// <summary>
	/// キャラマスタ（GDEのCharaStatusと同じ項目）
	/// </summary>
	public class CharaStatus {
		public string key_CharaName;
		public string CharaType;
		public int Rarity;
		public bool isSupporter;
		public int HitPoint;
		public int AttackPoint;
		public int DefencePoint;
		public int AttackInterval;
		public string AttackType;
		public float AttackRange;
		public float AttackRangeHeight;
		public int AttackEventFlame;
		public int AttackEffectFlame;
		public float WalkSpeed;
		public float WalkSpeedMax;
		public int Score;
		public int ChanegeExp;
		public int NockBack;
		public string Ability;
		public float AbilityAttackRate;
		public float AbilityDefenceRate;
		public float AbilityProbability;
		public float ClimbingPower;
		public int ExpInitValue;
		public int ExpIncValue;
		public float ProductTime;
		public int ProductCostInit;
		public string SpriteNameClass1;
		public string SpriteNameClass2;
		public string SpriteNameClass3;
		public string CharaNameClass1;
		public string CharaNameClass2;
		public string CharaNameClass3;
		public string ItemNameClass1;
		public string ItemNameClass2;
		public string ItemNameClass3;
		public float Friction;
		public string CharaInfomation1;
		public string CharaInfomation2;
		public string CharaInfomation3;
		public string CharaProperty1;
		public string CharaProperty2;
		public string CharaProperty3;
		public string DispCharaNameClass1;
		public string DispCharaNameClass2;
		public string DispCharaNameClass3;
		public float DispCharaPosX;
		public float DispCharaPosY;
		public float DispCharaScale;
		public string LimitGacha;
	}

	/// <summary>
	/// 所持キャラのセーブデータ
	/// </summary>
	public class saveCharaStatus {
		public string key_CharaName;
		public bool isGetFlg;
		public bool isTeamJoin;
		public bool NewDispFlg;
		/// <summary>
		/// Level starts at 1, so calcSupporterLevelup returns the plain master value for a newly
		/// added character.
		/// </summary>
		public int Level = 1;
		public int Class = (int)enClass.First;
		public int nowHP;
		public int nowAttackPoint;
		public int nowProductCost;
	}

	/// <summary>
	/// 攻撃時に相手へ渡すパラメータ
	/// </summary>
	public class AttackParam {
		public float AttackPoint;
		public string CharaAbility;
		public float AbilityAttackRate;
		public float AbilityDefenceRate;
		public float AbilityProbability;
		public string CharaType;
	}

	/// <summary>
	/// 開放済みステージのセーブデータ
	/// </summary>
	public class MapStageData {
		public string StageName;
		public int StageNo;
		public int StageType;
		public int StageClearExp;
		public int CurrentStageClearTimes;
		public int CurrentStageFaildTimes;
		public int getTreasureType;
		public bool isNextStageOpenedFlg;
		public bool isFirstTouchFlg;
		public bool isTutorialPlay;
		public bool isTutorialComplate;
		public string Conditions = string.Empty;
		/// <summary>
		/// A new MapStageData always has a list here, empty and not null.
		/// </summary>
		public List<string> PlacementItemUID = new List<string>();
	}

	/// <summary>
	/// 開放済みチャプターのセーブデータ（開放直後は新規表示）
	/// </summary>
	public class ChapterOpendList {
		public string ChapterName;
		public int ChapterOpenOrder;
		/// <summary>
		/// A newly opened chapter starts marked as new.
		/// </summary>
		public bool isChapterNewFlg = true;
		public bool isChapterClearFlg;
	}

	/// <summary>
	/// 所持アイテム
	/// </summary>
	public class OwnedItems {
		public string Name;
		public int GetOder;
		public int RetentionNumber;
	}

	/// <summary>
	/// 戦闘のキャラボタン1つ分の情報
	/// </summary>
	public class SupporterCharInfo {
		public bool isCharaBtnEnabled;
		public int nowProductCost;
		public float CharaProductTime;
		public string ItemSpriteName;
		public string AnimeSpriteName;
	}

	/// <summary>
	/// 戦闘に持ち込むアイテムの選択数
	/// </summary>
	public class BattleUseItemSelectedList {
		public int SpeedUp;
		public int TreasureHunter;
		public int ManaMax;
		public int AutoBattle;
		public int Bomb;
		public int Exp;
		public int TonBomb;
	}

	/// <summary>
	/// 戦闘中の一時データ
	/// </summary>
	public class BattleData {
		public float BattleTime;
		public bool isBattleComplateFlg;
		/// <summary>
		/// CannonController sets isBattleWindowLockFlg while the cannon is being pulled.
		/// </summary>
		public bool isBattleWindowLockFlg;
		public bool isBattleWinFlg;
		public int TargetStageActionPoint;
		/// <summary>
		/// BattleDataRest replaces the whole BattleData, so these lists start empty for each
		/// battle.
		/// </summary>
		public List<string> getItems = new List<string>();
		public List<string> getItemsUid = new List<string>();
	}

	/// <summary>
	/// PlayerPrefsに保存する内容をまとめたもの
	/// </summary>
	private class SaveAll {
		/// <summary>
		/// With no naming policy set, the field names become the JSON property names. Renaming one
		/// changes what AllDataLoad can read from saves that already exist.
		/// </summary>
		public SaveGameData SaveGameData;
		public Dictionary<string, saveCharaStatus> SaveCharaStatus;
		public Dictionary<string, MapStageData> StageData;
		public Dictionary<string, ChapterOpendList> ChapterList;
		public Dictionary<string, OwnedItems> Items;
		public Dictionary<string, string> CharaLine;
		public Dictionary<string, string> CharaLineRetObj;
	}

	/// <summary>
	/// IncludeFields is needed because every saved class uses public fields. Without it,
	/// System.Text.Json writes only properties, which would leave the objects empty.
	/// </summary>
	private static readonly JsonSerializerOptions m_JsonOptions = new JsonSerializerOptions { IncludeFields = true };

	// static
	public static SaveGameData gSaveGameData = new SaveGameData();
	/// <summary>
	/// The master and the owned-character map are static, so every instance sees the same
	/// dictionaries; OnInitialize replaces the master each time it runs.
	/// </summary>
	public static Dictionary<string, CharaStatus> dictCharaStatus = new Dictionary<string, CharaStatus>();
	public static Dictionary<string, saveCharaStatus> dictSaveCharaStatus = new Dictionary<string, saveCharaStatus>();
	public static Dictionary<BGMLIST, string> BGM_GlobalName = new Dictionary<BGMLIST, string> {
		{ BGMLIST.BattleMainRockBGM, "BattleMainRockBGM" },
	};

	// 戦闘
	public BattleData g_BattleData = new BattleData();
	public BattleUseItemSelectedList g_UseItemList = new BattleUseItemSelectedList();
	public int g_CharaApperCountSupporter;
	public int g_CharaApperCountEnemy;
	public int g_CharaApperCountMax = 20;
	public float g_ScoreEndless;
	public Dictionary<string, int> dictEnemyAppearCount = new Dictionary<string, int>();

	// 画面の状態
	public bool g_DebugFlg;
	public bool g_isPauseFlg;
	public bool g_isLocalDialogDispFlg;
	public bool g_isScenAddDialogDispFlg;
	public float g_ApplicationPauseTime;
	public string g_ChapterSelectNow = string.Empty;
	public string g_SelectChapterName = string.Empty;
	public string g_SelectedCharaName = string.Empty;
	public GameObject g_SelectedItem;
	public GameObject g_SelectedItemBase;
	public GameObject g_SelectedStatusItem;
	/// <summary>
	/// GachaBtn writes the int value of its enGachaType here before opening the gacha scene.
	/// </summary>
	public int GachaSelectFlg;
	public WebviewMode g_WebviewMode;
	public MenuMode g_MenuMode;
	public bool isDailyTicketGet;

	// セーブデータ
	public Dictionary<string, MapStageData> dictSaveMapStageData = new Dictionary<string, MapStageData>();
	public Dictionary<string, ChapterOpendList> dictSaveChapterOpendList = new Dictionary<string, ChapterOpendList>();
	public Dictionary<string, OwnedItems> dictSaveOwnedItems = new Dictionary<string, OwnedItems>();
	// チーム編成　枠番号→キャラ名、枠番号→戻り先ItemBase名
	public Dictionary<string, string> g_CharaLine = new Dictionary<string, string>();
	/// <summary>
	/// Keyed by slot number with the ItemBase name as the value; setCharaLineRetObj takes the name
	/// first and the slot second.
	/// </summary>
	private Dictionary<string, string> m_CharaLineRetObj = new Dictionary<string, string>();

	/// <summary>
	/// 起動時　キャラマスタを読み込み、セーブデータがあれば読み込み、無ければ新規ゲームの値を入れる
	/// </summary>
	public override void OnInitialize() {
		// The object and its instance data stay alive across scene loads.
		DontDestroyOnLoad(gameObject);

		dictCharaStatus = new Dictionary<string, CharaStatus>();
		// On the scene's data object this instance already is a CharaStatusInitLoad; otherwise one
		// is added to the same object to do the loading.
		CharaStatusInitLoad loader = this as CharaStatusInitLoad;
		if (loader == null) {
			loader = gameObject.AddComponent<CharaStatusInitLoad>();
		}
		loader.createCharaStatusInitFromGDE();

		// A missing key reads as "no" and starts a new game. Any other stored value loads, and
		// AllDataSave stores "yes".
		if (PlayerPrefs.GetString(SAVEKEY_COMPLATED, "no") == "no") {
			NewGameData();
		} else {
			AllDataLoad();
		}
	}

	/// <summary>
	/// 新規ゲーム　行動力、ジュエリー、最初のチャプターとステージ、最初のキャラ（マスタのレア度Nのサポーター）
	/// </summary>
	private void NewGameData() {
		// A new SaveGameData clears everything before the starting values are set: 20 action
		// points, 100 jewels (all counted as present jewels), and level 1 for every enhancement.
		gSaveGameData = new SaveGameData();
		gSaveGameData.ActionPointMax = 20;
		gSaveGameData.ActionPointNow = 20;
		gSaveGameData.JewelyNow = 100;
		gSaveGameData.JewelyPresent = 100;
		gSaveGameData.ManaMaxInit = 100;
		gSaveGameData.ManaChargeSpeedLvAmount = 0.05f;
		gSaveGameData.ManaChargeLevelupPoint = 50;
		gSaveGameData.pwLevelMax = 30;
		gSaveGameData.pwActionPointLv = 1;
		gSaveGameData.pwBombAttackLv = 1;
		gSaveGameData.pwBombLengthLv = 1;
		gSaveGameData.pwCanonChargeSpeedLv = 1;
		gSaveGameData.pwCastleHPLv = 1;
		gSaveGameData.pwCharaProductSpeedLv = 1;
		gSaveGameData.pwEnemyManaCostLv = 1;
		gSaveGameData.pwManaChargeSpeedLv = 1;
		gSaveGameData.pwManaMaxLv = 1;
		gSaveGameData.pwStageClearExpLv = 1;
		gSaveGameData.pwTonBombAttackLv = 1;
		gSaveGameData.BattleItemMaxHolding = 1;

		// 最初のステージとそのチャプターを開放
		GDEStageDataData firstStage;
		// The lines below read firstStage, so the GDE data has to contain FIRST_STAGE_NAME; it
		// supplies the stage's clear experience and its chapter.
		GDEDataManager.DataDictionary.TryGetCustom<string, object, GDEStageDataData>(FIRST_STAGE_NAME, out firstStage);
		MapStageData stageData = new MapStageData();
		stageData.StageName = FIRST_STAGE_NAME;
		stageData.StageClearExp = firstStage.StageClearExp;
		// The first stage is flagged for tutorial play.
		stageData.isTutorialPlay = true;
		dictSaveMapStageData = new Dictionary<string, MapStageData>();
		dictSaveMapStageData.Add(FIRST_STAGE_NAME, stageData);

		ChapterOpendList chapter = new ChapterOpendList();
		chapter.ChapterName = firstStage.ChapterName;
		dictSaveChapterOpendList = new Dictionary<string, ChapterOpendList>();
		dictSaveChapterOpendList.Add(chapter.ChapterName, chapter);
		gSaveGameData.CurrentStageName = FIRST_STAGE_NAME;
		gSaveGameData.CurrentChapterName = chapter.ChapterName;

		dictSaveOwnedItems = new Dictionary<string, OwnedItems>();
		dictSaveCharaStatus = new Dictionary<string, saveCharaStatus>();
		g_CharaLine = new Dictionary<string, string>();
		m_CharaLineRetObj = new Dictionary<string, string>();
		// Creates slots "1" to "6", each holding an empty name, which marks a free slot.
		for (int i = 1; i <= CHARALINE_MAX; i++) {
			g_CharaLine.Add(i.ToString(), string.Empty);
		}

		// 最初のキャラはチームにも入れる
		foreach (CharaStatus chara in dictCharaStatus.Values) {
			// Every supporter of rarity N in the master is granted. newCharaAdd returns false for
			// one already owned, so each name is added once. A granted character takes a free slot
			// while one is left; once all six are used, later ones are owned but not in the team.
			if (chara.isSupporter && chara.Rarity == (int)enRarity.N && newCharaAdd(chara.key_CharaName)) {
				string line = CharaLineNumbering();
				if (line != string.Empty) {
					setTeamJoinFlg(chara.key_CharaName, true);
					// The first character joined gets slot "1" and ItemBase1, the second gets "2"
					// and ItemBase2, and so on.
					setCharaLineRetObj(CharaLineBaseNumbering(), line);
					setCharaLine(line, chara.key_CharaName);
				}
			}
		}
	}

	/// <summary>
	/// 全データ保存
	/// </summary>
	public void AllDataSave() {
		SaveAll data = new SaveAll();
		data.SaveGameData = gSaveGameData;
		data.SaveCharaStatus = dictSaveCharaStatus;
		data.StageData = dictSaveMapStageData;
		data.ChapterList = dictSaveChapterOpendList;
		data.Items = dictSaveOwnedItems;
		data.CharaLine = g_CharaLine;
		data.CharaLineRetObj = m_CharaLineRetObj;
		// Everything goes into one JSON string; the completion flag is written after it, and Save
		// writes both to storage.
		PlayerPrefs.SetString(SAVEKEY_DATA, JsonSerializer.Serialize(data, m_JsonOptions));
		PlayerPrefs.SetString(SAVEKEY_COMPLATED, "yes");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 全データ読み込み
	/// </summary>
	private void AllDataLoad() {
		// Every save collection is replaced by the deserialized one, including the static
		// gSaveGameData and dictSaveCharaStatus.
		SaveAll data = JsonSerializer.Deserialize<SaveAll>(PlayerPrefs.GetString(SAVEKEY_DATA), m_JsonOptions);
		gSaveGameData = data.SaveGameData;
		dictSaveCharaStatus = data.SaveCharaStatus;
		dictSaveMapStageData = data.StageData;
		dictSaveChapterOpendList = data.ChapterList;
		dictSaveOwnedItems = data.Items;
		g_CharaLine = data.CharaLine;
		m_CharaLineRetObj = data.CharaLineRetObj;
	}

	/// <summary>
	/// ログイン情報の保存
	/// </summary>
	public void setCloudData(Dictionary<string, string> cloudData) {
		// The default options are enough here, because a string dictionary has no fields to
		// include.
		PlayerPrefs.SetString(SAVEKEY_CLOUD, JsonSerializer.Serialize(cloudData));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// ログイン情報の取得　無ければ空
	/// </summary>
	public Dictionary<string, string> getCloudData() {
		// Without stored login data an empty dictionary is returned, not null.
		if (!PlayerPrefs.HasKey(SAVEKEY_CLOUD)) {
			return new Dictionary<string, string>();
		}
		return JsonSerializer.Deserialize<Dictionary<string, string>>(PlayerPrefs.GetString(SAVEKEY_CLOUD));
	}

	/// <summary>
	/// ジュエリー消費　プレゼント分から先に使い、足りない分は購入分から使う
	/// </summary>
	public void decJeweLry(int jewely) {
		// Present jewels are used first. With 30 present, 50 purchased and 40 spent, JewelyNow
		// drops by 40, present becomes 0 and purchased becomes 40.
		gSaveGameData.JewelyNow -= jewely;
		int fromPresent = Mathf.Min(jewely, gSaveGameData.JewelyPresent);
		gSaveGameData.JewelyPresent -= fromPresent;
		gSaveGameData.JewelyPurchase -= jewely - fromPresent;
	}

	/// <summary>
	/// キャラ追加　マスタにあって未所持のキャラだけ追加してtrueを返す
	/// </summary>
	public bool newCharaAdd(string charaName) {
		// A null name, a name missing from the master, or one already owned returns false and
		// changes nothing.
		if (charaName == null || !dictCharaStatus.ContainsKey(charaName) || dictSaveCharaStatus.ContainsKey(charaName)) {
			return false;
		}
		CharaStatus master = dictCharaStatus[charaName];
		saveCharaStatus chara = new saveCharaStatus();
		chara.key_CharaName = charaName;
		chara.isGetFlg = true;
		chara.NewDispFlg = true;
		// HP and attack come from the master scaled by level, while the production cost starts at
		// the master's initial cost.
		chara.nowHP = calcSupporterLevelup(master.HitPoint, chara.Level);
		chara.nowAttackPoint = calcSupporterLevelup(master.AttackPoint, chara.Level);
		chara.nowProductCost = master.ProductCostInit;
		dictSaveCharaStatus.Add(charaName, chara);
		return true;
	}

	/// <summary>
	/// レベルに応じたステータス　1レベルごとに基本値の1割増し
	/// </summary>
	public int calcSupporterLevelup(int baseValue, int level) {
		// Integer arithmetic truncates: base 55 at level 4 gives 55 + 165 / 10 = 55 + 16 = 71.
		return baseValue + baseValue * (level - 1) / 10;
	}

	/// <summary>
	/// 戦闘のキャラボタン用　チームの枠順に1枠1件（空き枠はボタン無効）
	/// </summary>
	public List<SupporterCharInfo> getSupporterCharaInfo() {
		List<SupporterCharInfo> list = new List<SupporterCharInfo>();
		// There is one entry per slot in g_CharaLine; an empty or unknown name gives an entry with
		// its button disabled and default values, so list positions follow the slots.
		foreach (KeyValuePair<string, string> line in g_CharaLine) {
			SupporterCharInfo info = new SupporterCharInfo();
			if (dictSaveCharaStatus.ContainsKey(line.Value) && dictCharaStatus.ContainsKey(line.Value)) {
				CharaStatus master = dictCharaStatus[line.Value];
				saveCharaStatus chara = dictSaveCharaStatus[line.Value];
				info.isCharaBtnEnabled = true;
				info.nowProductCost = chara.nowProductCost;
				info.CharaProductTime = master.ProductTime;
				info.ItemSpriteName = getCharaSpriteName(line.Value);
				info.AnimeSpriteName = selectClass(chara.Class, master.SpriteNameClass1, master.SpriteNameClass2, master.SpriteNameClass3);
			}
			list.Add(info);
		}
		return list;
	}

	/// <summary>
	/// キャラのアイコン名（今のクラスのもの）
	/// </summary>
	public string getCharaSpriteName(string charaName) {
		if (!dictCharaStatus.ContainsKey(charaName)) {
			return string.Empty;
		}
		CharaStatus master = dictCharaStatus[charaName];
		// A character that is not owned uses its first-class icon.
		int charaClass = dictSaveCharaStatus.ContainsKey(charaName) ? dictSaveCharaStatus[charaName].Class : (int)enClass.First;
		return selectClass(charaClass, master.ItemNameClass1, master.ItemNameClass2, master.ItemNameClass3);
	}

	private string selectClass(int charaClass, string class1, string class2, string class3) {
		switch (charaClass) {
		case (int)enClass.Second:
			return class2;
		case (int)enClass.Third:
			return class3;
		}
		// Any class value other than 2 or 3 gives the first-class name.
		return class1;
	}

	/// <summary>
	/// 空いている枠番号　空きが無ければstring.Empty
	/// </summary>
	public string CharaLineNumbering() {
		// Returns the first slot whose name is empty. A slot holding any name, owned or not,
		// counts as used.
		foreach (KeyValuePair<string, string> line in g_CharaLine) {
			if (line.Value == string.Empty) {
				return line.Key;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// どの枠にも使われていないItemBase名
	/// </summary>
	public string CharaLineBaseNumbering() {
		for (int i = 1; i <= CHARALINE_MAX; i++) {
			// Checks the values of the slot map: with ItemBase1 and ItemBase3 in use it returns
			// ItemBase2, and it returns empty once all six are in use.
			if (!m_CharaLineRetObj.ContainsValue("ItemBase" + i)) {
				return "ItemBase" + i;
			}
		}
		return string.Empty;
	}

	public void setTeamJoinFlg(string charaName, bool isJoin) {
		// Names that are not owned are ignored.
		if (dictSaveCharaStatus.ContainsKey(charaName)) {
			dictSaveCharaStatus[charaName].isTeamJoin = isJoin;
		}
	}

	public bool getTeamJoinFlg(string charaName) {
		return dictSaveCharaStatus.ContainsKey(charaName) && dictSaveCharaStatus[charaName].isTeamJoin;
	}

	public void setCharaLine(string lineNo, string charaName) {
		// The indexer also adds the slot key if it is not there yet.
		g_CharaLine[lineNo] = charaName;
	}

	public void setCharaLineRetObj(string baseObjName, string lineNo) {
		m_CharaLineRetObj[lineNo] = baseObjName;
	}

	public string getChraLineRetObj(string lineNo) {
		string baseObjName;
		// An unknown slot gives an empty name, not an exception.
		return m_CharaLineRetObj.TryGetValue(lineNo, out baseObjName) ? baseObjName : string.Empty;
	}

	/// <summary>
	/// キャラタイプの表示名
	/// </summary>
	public string setCharaAttribute(string charaType) {
		// Only the six base types have names here; the Baster types, Gimmick and anything else
		// fall through to the last return.
		switch (charaType) {
		case CHARATYPE_IKKAKU:
			return "一角族";
		case CHARATYPE_FLOATING:
			return "浮遊族";
		case CHARATYPE_OCEAN:
			return "海族";
		case CHARATYPE_UNDEAD:
			return "アンデッド族";
		case CHARATYPE_FOREST:
			return "森林族";
		case CHARATYPE_DRAGON:
			return "ドラゴン族";
		}
		return "ノーマル";
	}

	/// <summary>
	/// 戦闘データの初期化（使用アイテムはuseItemPaymentで精算するので残す）
	/// </summary>
	public void BattleDataRest() {
		// A new BattleData also empties the collected item lists.
		g_BattleData = new BattleData();
		g_CharaApperCountSupporter = 0;
		g_CharaApperCountEnemy = 0;
		g_ScoreEndless = 0;
		dictEnemyAppearCount.Clear();
		// 戦闘画面のダイアログ（リザルト・ポーズ）は閉じたので、マップのタップを受け付ける
		g_isLocalDialogDispFlg = false;
		g_isScenAddDialogDispFlg = false;
	}

	/// <summary>
	/// 戦闘に持ち込んだアイテムを所持数から引き、選択を空にする
	/// </summary>
	public void useItemPayment() {
		// Each stock is kept at zero or above: a stock of 2 with 3 selected becomes 0.
		gSaveGameData.useItemSpeedUpStock = Mathf.Max(0, gSaveGameData.useItemSpeedUpStock - g_UseItemList.SpeedUp);
		gSaveGameData.useItemTreasureHunterStock = Mathf.Max(0, gSaveGameData.useItemTreasureHunterStock - g_UseItemList.TreasureHunter);
		gSaveGameData.useItemManaMaxStock = Mathf.Max(0, gSaveGameData.useItemManaMaxStock - g_UseItemList.ManaMax);
		gSaveGameData.useItemAutoBattleStock = Mathf.Max(0, gSaveGameData.useItemAutoBattleStock - g_UseItemList.AutoBattle);
		gSaveGameData.useItemBombStock = Mathf.Max(0, gSaveGameData.useItemBombStock - g_UseItemList.Bomb);
		gSaveGameData.useItemExpStock = Mathf.Max(0, gSaveGameData.useItemExpStock - g_UseItemList.Exp);
		gSaveGameData.useItemTonBombStock = Mathf.Max(0, gSaveGameData.useItemTonBombStock - g_UseItemList.TonBomb);
		// The selection is cleared, so a second call takes nothing more.
		g_UseItemList = new BattleUseItemSelectedList();
	}
}
