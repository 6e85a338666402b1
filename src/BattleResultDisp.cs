/*
 * Builds the stage result screen once the battle scene ends, using the win flag and the item lists
 * left in GlobalDataManager's battle data. Start drives the whole flow and calls the other methods
 * in a fixed order. On a win it raises the clear count, opens the next stages, saves, reports
 * progress to the server, then adds EXP, fills the item grid and records picked-up item UIDs. It
 * then either schedules the treasure popup or rolls the event-stage present. On a loss it raises
 * the failure count, reports it and schedules the continue dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultDisp : MonoBehaviour
{
	/// <summary>
	/// Start makes exactly one of these two visible, chosen by the battle win flag.
	/// </summary>
	public GameObject m_WinSprite;
	public GameObject m_LoseSprite;
	private SceneManager m_SceneManager;

	public UIGrid m_GetItemGrid;
	public UILabel m_EXPlabel;

	/// <summary>
	/// Handed to ServerManager in Start, so server calls made from this screen can show their
	/// dialog.
	/// </summary>
	public GameObject m_CommonServerDialog;
	/// <summary>
	/// Banner for a stage-clear present. Hidden in Start, shown by runStageClearPresent and hidden
	/// again 8 seconds later.
	/// </summary>
	public GameObject m_ItemInvocationSprite;

	private BattleManager m_BattleManager;

	void Start ()
	{

		// Scene objects are found by name, so Start fails if an object called "SceneManager" or
		// "BattleManager" is missing.
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager> ();
		
		m_ItemInvocationSprite.SetActive (false);

		m_BattleManager = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();

		MonoSingleton<ServerManager>.Instance.setCommonServerDialog (m_CommonServerDialog);

		Application.targetFrameRate = 30;
		// The Invoke timers scheduled below run on scaled time, so a time scale left at 0 would
		// stop them from ever firing.
		Time.timeScale = 1.0f;

		// Removes icons left in the grid before getItemToList adds this battle's items.
		GridClear ();

		MonoSingleton<SoundManager>.Instance.StopBGM ();
		MonoSingleton<SoundManager>.Instance.StopSE ();

		//ステージ名
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		
		m_BattleManager.CharaAllEnable (false);

		// Win path. The order matters: the clear count is raised before CalcExp reads it, and new
		// stages are added before AllDataSave writes them.
		if (MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg) {
			MonoSingleton<SoundManager>.Instance.PlaySE ((int)SoundManager.SEID.WIN_STAGE);
			m_WinSprite.SetActive (true);
			m_LoseSprite.SetActive (false);
			m_EXPlabel.gameObject.SetActive (true);

			// In debug mode nothing is saved or sent, and the clear count stays unchanged. CalcExp
			// then reads the old count.
			if (!MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg) {
				//クリア回数増加
				MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageClearTimes++;

				//次の稼働ステージ表示処理
				OpenNextStage (CurrentStageName);

				// Runs after OpenNextStage, so stage and chapter entries added for the unlocked
				// stages are included in this save.
				MonoSingleton<GlobalDataManager>.Instance.AllDataSave ();

				//クリア回数をサーバに送信
				int ClearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageClearTimes;
				// Sends the new total clear count together with a failure count of 0.
				setStageProgress (CurrentStageName,ClearTimes,0);
			} 
			//EXP の計算表示処理
			CalcExp (CurrentStageName);
			//取得したアイテムを直近クリアしたステージの所持アイテムの中に入れてゆく
			float getItemListCount = getItemToList ();
			//クリアしたステージの未取得アイテムリストから取得したアイテムを削除する
			UnacquiredItemSituation (CurrentStageName);
			// Falls back to type 0 (treasure popup) when the stage has no saved entry.
			int StageType = 0;
			if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey (CurrentStageName)) {
				StageType = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].StageType;
			}
			
			// The popup waits half a second plus one second per entry in the item list, counting
			// empty entries. For example, 3 items give 3.5 s.
			if (StageType == 0) {
				//お宝ゲットの処理
				Invoke ("showTreasureDialog", 0.5f + getItemListCount);
			} else {
				//レアお宝ゲットの処理
				ItemInvocationDisp ();
			}


			switch (CurrentStageName) {
			case "BattleGrassland001_01_01":
				// Only raises the saved navigation number to 4 and never lowers it. A value of 2
				// becomes 4, while 6 stays 6.
				if (PlayerPrefs.GetInt ("WorldMapNavi_No", 0) <= 4) {
					PlayerPrefs.SetInt ("WorldMapNavi_No", 4);
				}
				break;
			}
			
		} else {
			// Loss path. The failure count is raised even when the debug flag is set, unlike the
			// clear count.
			MonoSingleton<SoundManager>.Instance.PlaySE ((int)SoundManager.SEID.LOSE_STAGE);
			m_WinSprite.SetActive (false);
			m_LoseSprite.SetActive (true);
			m_EXPlabel.gameObject.SetActive (false);
			//コンティニューダイアログ
			Invoke ("showContineDialog", 2f);

			//負け回数増加
			MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageFaildTimes++;

			//負け回数をサーバに送信
			int FaildTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageFaildTimes;
			// Sends the new failure total with a clear count of 0.
			setStageProgress (CurrentStageName,0,FaildTimes);
		}
	}


	/// <summary>
	/// EXPの計算を行い、リザルト画面のEXPに表示する
	/// </summary>
	private void CalcExp (string CurrentStageName) 
	{
		// Stays 0 when no base EXP is found: a main-story stage with no saved entry, or an event
		// stage missing from the server list.
		int StageClearExp = 0;
		
		
		//ステージ名
		string CurrentEndStageName = GlobalDataManager.gSaveGameData.CurrentStageName;

		// Main-story stages read base EXP from the saved map data. Any other type uses the first
		// matching entry in the server's event stage list.
		if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].StageType == 0) {
			//メインストーリーのステージの場合
			if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey (CurrentEndStageName)) {
				StageClearExp = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentEndStageName].StageClearExp;
			}
		} else {

			//イベントステージの場合
			foreach (var item in MonoSingleton<ServerManager>.Instance.m_EventStageList) {
				if (item.EventStageSceneName != CurrentStageName) {
					continue;
				}
				StageClearExp = item.StageClearExp;
				break;
			}
		}

		//EXP増加スキル + ECO EXP用
		int EXPSkill = GlobalDataManager.gSaveGameData.treStageClearExp;

		//ステージクリア回数からEXPを増減させる処理
		int ClearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[CurrentStageName].CurrentStageClearTimes;

		//パワード用
		int EXPSkillPw = GlobalDataManager.gSaveGameData.pwStageClearExpLv;

		//クリア回数調整
		if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].StageType == 0) {
			// Repeat clears lower EXP by one twelfth of the base per clear after the first, up to
			// 10 clears. For example, base 120, skill 20, power level 1 and 3 clears give
			// 120*1.3=156, minus 120/12*2=20, which is 136. Event stages force 1, so they get no
			// reduction.
			if (ClearTimes > 10) {
				ClearTimes = 10;
			}
		} else {
			ClearTimes = 1;
		}
		
		//スキルなし時のステージ一度でEXP
		//参照先：ゲーム内経験値仕様_201307271_67.xlsx
		//========================== 計算式============================
		StageClearExp = (int)(StageClearExp * (1f + 1.5f * ((float)EXPSkill / 100f) + (EXPSkillPw - 1) / 20f)) - (StageClearExp / 12 * (ClearTimes - 1));

		
		//戦闘中のファンファーレを使用してたらEXPを上げる
		if (MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.Exp > 0) {
			// The EXP item used in battle doubles the result after the repeat reduction. In the
			// example above, 136 becomes 272.
			StageClearExp *= 2;
		}
		
		m_EXPlabel.text = StageClearExp.ToString ();
		// The shown value is also added to the saved total, and the base info is then sent to the
		// server.
		GlobalDataManager.gSaveGameData.TotalExpNow += StageClearExp;
		
		
		//サーバに送信
		MonoSingleton<ServerManager>.Instance.sendBaseInfo ();
	}
	
	/// <summary>
	/// 未取得のアイテム情報を最新にする
	/// </summary>
	/// <param name="CurrentStageName">Current stage name. 現在闘っている最中のステージ名</param>
	private void UnacquiredItemSituation (string CurrentStageName) 
	{
		// Each UID picked up in battle is appended to the stage's PlacementItemUID list. The
		// Contains check keeps a UID from being stored twice.
		List<string> getItemsUid = MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItemsUid;

		foreach (string itemUid in getItemsUid) {

			if (!MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].PlacementItemUID.Contains (itemUid)) {
				MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].PlacementItemUID.Add (itemUid);
			}
			
		}
	}
	
	/// <summary>
	/// どのアイテムを獲得したかを表示する
	/// </summary>
	private float getItemToList () 
	{
		// Adds each non-empty item name to the owned-item dictionary and adds one icon per name to
		// the grid.
		List<string> getItems = MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItems;
		
		int num = 0;
		
		foreach (string item in getItems) {// foreach はListの一番上から順に値を取り出して変数(今回はitem)に入れ、最後に行ったら処理を終わる。
			//空だったらスルー
			if (item == string.Empty) {
				continue;
			}
			
			//持っているアイテムだったら1増やす
			if (MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.ContainsKey (item)) {
				// Item names are the dictionary keys, so a name that appears twice in the battle
				// list adds 2 to the count.
				MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems [item].RetentionNumber++;
			} else {
				// A first-time item is stored with a count of 1.
				GlobalDataManager.OwnedItems getOwnedItems = new GlobalDataManager.OwnedItems ();
				getOwnedItems.Name = item;
				getOwnedItems.GetOder++;
				getOwnedItems.RetentionNumber = 1;
				MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.Add (item, getOwnedItems);
				
			}
			// num only advances for non-empty names, so display indexes stay contiguous.
			DispItems (item, num);
			++num;
		}
		
		
		m_GetItemGrid.repositionNow = true;
		m_GetItemGrid.Reposition ();

		// Returns the raw list size, empty entries included. Start uses it to set the treasure
		// popup delay.
		return getItems.Count;
	}
	
	
	/// <summary>
	/// アイテムのIconを生成して取得アイテム欄を埋める
	/// </summary>
	/// <param name="itemName">Item name.</param>
	/// <param name="itemCount">Item count.</param>
	private void DispItems (string itemName , int itemCount) 
	{		
		// The icon prefab is created from Resources under this object, then moved into the grid.
		// Nothing is added if loading or creation gives null.
		GameObject icon = NGUITools.AddChild (gameObject, Resources.Load<GameObject> ("GetItemStageResult"));
		if (icon != null) {
			icon.GetComponent<GetItemStageResult> ().m_spriteName = itemName;
			icon.GetComponent<GetItemStageResult> ().m_ItemDispNo = itemCount;
			m_GetItemGrid.AddChild (icon.transform);
			// Scale is reset after the object is added to the grid.
			icon.transform.localScale = Vector3.one;
		}
		
	}
	
	/// <summary>
	/// Grid内を綺麗にする
	/// </summary>
	private void GridClear () 
	{
		// Each child is detached from the grid before it is destroyed, then the grid re-lays out
		// what remains.
		List<Transform> children = m_GetItemGrid.GetChildList ();
		foreach (Transform child in children) {
			m_GetItemGrid.RemoveChild (child);
			NGUITools.Destroy (child.gameObject);
		}
		m_GetItemGrid.Reposition ();
	}
	
	
	/// <summary>
	/// クリア後次の置かれる次ステージを表示状態にする
	/// </summary>
	private void OpenNextStage (string StageName)
	{

		//GDE拡張処理
		GameDataEditor.GDEDataManager.Init("gde_data");
		
		//GDE拡張処理
		GameDataEditor.GDEStageDataData sitem;
		// The stage definition comes from the GDE data keyed by scene name. A null NextStageName
		// list ends the method before any state changes.
		GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDEStageDataData> (GameDataEditor.GDEDataManager.DataDictionary, StageName, out sitem);
		
		List<string> NextStageName = sitem.NextStageName;
		
		//次ステージが無ければ帰る
		if (NextStageName == null) {
			print ("NextStageがありません。Gde_Dataディクショナリを確認してください");
			return;
		}
		
		// Clearing a chapter's last stage marks that chapter as cleared. The chapter must already
		// exist in the open-chapter dictionary.
		if (sitem.isChaperLastStage == true) {//チャプターの最後のマップだったら同時にチャプター解放
			//現在のチャプター
			string CurrentChapterName = sitem.ChapterName;
			MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList [CurrentChapterName].isChapterClearFlg = true;
		}
		
		
		int No = 0;
		// Each listed next stage is registered with its position in the list, which becomes the
		// open order of any chapter it unlocks.
		foreach (var item in NextStageName) {
			
			//GDE拡張処理
			GameDataEditor.GDEStageDataData nstageItem;
			GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDEStageDataData> (GameDataEditor.GDEDataManager.DataDictionary, item, out nstageItem);
			
			//次ステージデータを記載する
			AppearancNextStage (nstageItem,No);
			++No;
			// Set inside the loop, so an empty next-stage list leaves the flag unchanged.
			MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [StageName].isNextStageOpenedFlg = true;
		}
	}
	
	/// <summary>
	/// 次ステージの情報を記載する
	/// </summary>
	/// <param name="nextStageData">Next stage data.</param>
	/// <param name="No">No.</param>
	public void AppearancNextStage (GameDataEditor.GDEStageDataData nextStageData,int No) 
	{
		
		// Adds a fresh save entry for the next stage only if the stage is not already saved and
		// its name is not empty. Re-clearing a stage therefore never resets progress on stages it
		// already opened.
		string stageName = nextStageData.SceneName;
		
		//InspectorでDictionary\GdeStageDataにかかれている完全な情報を書き込む
		if (!MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey (stageName) && stageName != string.Empty) {
			GlobalDataManager.MapStageData mapStagedata = new GlobalDataManager.MapStageData ();
			mapStagedata.CurrentStageClearTimes = 0;
			mapStagedata.isNextStageOpenedFlg = false;
			mapStagedata.StageClearExp = nextStageData.StageClearExp;
			mapStagedata.StageNo = 0;
			mapStagedata.StageName = stageName;
			mapStagedata.isTutorialPlay = false;
			mapStagedata.isTutorialComplate = false;
			mapStagedata.Conditions = string.Empty;

			MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.Add (stageName, mapStagedata);
		}
		
		//次のチャプターも一緒に解放する必要がある場合
		if (nextStageData.ChapterAddFlg) {
			// A next stage flagged with ChapterAddFlg also opens its named chapter. As with
			// stages, an existing chapter or an empty name is skipped.
			string chapterName = nextStageData.NextOpenChapterName;
			if (!MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList.ContainsKey (chapterName) && chapterName != string.Empty) {
				GlobalDataManager.ChapterOpendList chapterOpendList = new GlobalDataManager.ChapterOpendList ();
				chapterOpendList.ChapterName = chapterName;
				chapterOpendList.ChapterOpenOrder = No;
				MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList.Add (chapterName, chapterOpendList);
			}
		}
	}
	
	//ダイアログシーン出現
	void showContineDialog () 
	{
		
		m_SceneManager.ShowPopupSceneAdd ("SceneContineDialog");
		// Freezes scaled time once the continue popup is open.
		Time.timeScale = 0f;
	}
	
	void showTreasureDialog () 
	{
		//そのチャプターがテレビ取材に行けるかチェック
		if (!TresureTargetStageCheck ()) {
			// Both checks must pass before the random roll: the current chapter must belong to a
			// treasure list group, and a type-3 stage requires an active TreasureHunter item.
			return;	
		}
		
		//ステージのお宝タイプを判定してタイプ3の場合、お宝ハンタースキル所持判定を通過しなければ、番組表示をしない
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].getTreasureType == 3 && MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.TreasureHunter == 0) {
			return;
		}
		
		
		//乱数
		int i = Random.Range (1, 100);
		
		//すでにそのチャプター取材済みかアイテム「おたから発見」を使用しているかで取材のモンスターが現れるかを確認する。
		if (i <= 30 || MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.TreasureHunter > 0) {
			
			// Random.Range with int bounds excludes the upper bound, so i runs from 1 to 99 and i
			// <= 30 succeeds for 30 of 99 values. Any TreasureHunter count above 0 skips the roll.
			m_SceneManager.ShowPopupSceneAdd ("SceneGetTreasure");
			
			return;
		} else {
			return;
		}
		
	}
	
	/// <summary>
	/// Scans the TreasureList keys in sorted order and stops at the first ChapterGroup that
	/// contains the current chapter name.
	/// </summary>
	bool TresureTargetStageCheck () {
		bool TresureTargetStage = false;
		string TresureTargetFindMsg  = "TresureTargetStageCheck System Error!!\n";

		GameDataEditor.GDEDataManager.Init("gde_data"); //Gdeの予約語
		
		//GDE拡張処理
		GameDataEditor.GDETreasureListData treasureListData; //予約語

		List<string> dataKeys;
		GameDataEditor.GDEDataManager.GetAllDataKeysBySchema ("TreasureList" , out dataKeys);//データのキー取り例：TreasureListに記載している値が取れる。example:dataKeysの中身は、001_01なら01_01ダブルの中身は、00101と00102
		dataKeys.Sort ();
		
		foreach (var key in dataKeys) {
			GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDETreasureListData> (GameDataEditor.GDEDataManager.DataDictionary, key, out treasureListData);

			// Every key checked is added to the message, so a failed search reports all keys and
			// groups that were tried.
			TresureTargetFindMsg += key + " " + treasureListData.ChapterGroup + "\n";
			
			if (treasureListData.ChapterGroup.Contains (GlobalDataManager.gSaveGameData.CurrentChapterName)) {// .Contains でその中に文字が含まれてるか判定しif文だったら真偽（true,か,false)を判定し、含まれているのでしたら、続行。

				TresureTargetStage = true;
				break;

			}

		}
		if (!TresureTargetStage) {
			// Shows the error only when no group matched.
			BaseSystemErrorDisp.CallErrDispRsFnc (TresureTargetFindMsg);
		}

		return TresureTargetStage;
		
	}
	
	/// <summary>
	/// 決められたアイテムはこれで表示する
	/// </summary>
	private void ItemInvocationDisp () 
	{
		// Random.Range(1, 100) gives 1 to 99, so a present rate of 30 succeeds for 30 of those
		// values, and a rate of 100 or more always succeeds.
		int rate = Random.Range (1, 100);//王国・氷原の下層の洞窟のステージクリア時に、確率で獲得出来る可能性もあります。
		
		//ステージ名
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		
		GameDataEditor.GDEDataManager.Init("gde_data");
		
		//GDE拡張処理
		GameDataEditor.GDEStageDataData stageBaseData;
		GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDEStageDataData> (GameDataEditor.GDEDataManager.DataDictionary, CurrentStageName, out stageBaseData);
		
		
		// If the current stage is not in the event list, these defaults remain. Rate 0 never
		// passes the roll, and with TreasureHunter the empty name matches no branch, so nothing is
		// granted.
		string StageClearPresentName = string.Empty;
		int StageClearPresentQuantity = 0;
		int StageClearPresentRate = 0;
		
		foreach (var item in MonoSingleton<ServerManager>.Instance.m_EventStageList) {
			if (item.EventStageSceneName != CurrentStageName) {
				continue;
			}
			StageClearPresentName = item.StageClearPresentName;
			StageClearPresentQuantity = item.StageClearPresentQuantity;
			StageClearPresentRate = item.StageClearPresentRate;
			break;
		}
		
		//成功率判定
		if (rate <= StageClearPresentRate 
			|| MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.TreasureHunter > 0) {
			//成功
			runStageClearPresent (StageClearPresentName, StageClearPresentQuantity);
		}
	}
	
	
	/// <summary>
	/// それぞれの特殊アイテム発動時の効果をつける
	/// </summary>
	private void runStageClearPresent (string StageClearPresentName , int StageClearPresentQuantity) 
	{
		// Each known present name adds its quantity to one saved stock, but only if the total
		// stays at 999 or less. For example, stock 995 plus 5 is refused in full, and no banner is
		// shown.
		int MAX_STOCK = 999;
		bool getSpecialItemFlg = false;
		string name = string.Empty;
		string type = "item";
		
		if (StageClearPresentName.Equals ("BattleItemSpeedUp")) {
			//SpeedUP
			if (GlobalDataManager.gSaveGameData.useItemSpeedUpStock + StageClearPresentQuantity <= MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemSpeedUpStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "SpeedUp";
				type = "item";
			}			
		} else if (StageClearPresentName.Equals ("BattleItemTreasureHunter")) {
			//おたから発見
			if (GlobalDataManager.gSaveGameData.useItemTreasureHunterStock + StageClearPresentQuantity <= MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemTreasureHunterStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "メダル/ドロップアイテム発見";
				type = "item";
			}
		} else if (StageClearPresentName.Equals ("BattleItemManaMax")) {
			//Mana
			if (GlobalDataManager.gSaveGameData.useItemManaMaxStock + StageClearPresentQuantity <=MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemManaMaxStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "マナMax";
				type = "item";
			}
		} else if (StageClearPresentName.Equals ("BattleItemBomb")) {
			//爆弾
			if (GlobalDataManager.gSaveGameData.useItemBombStock + StageClearPresentQuantity <= MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemBombStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "爆弾";
				type = "item";
			}
		} else if (StageClearPresentName.Equals ("BattleItemExp")) {
			//Exp2倍
			if (GlobalDataManager.gSaveGameData.useItemExpStock + StageClearPresentQuantity <= MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemExpStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "Exp 2x";
				type = "item";
			}			
		} else if (StageClearPresentName.Equals ("BattleItemTonBomb")) {
			//TonBomb
			if (GlobalDataManager.gSaveGameData.useItemTonBombStock + StageClearPresentQuantity <= MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemTonBombStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "重量弾";
				type = "item";
			}			
		} else if (StageClearPresentName.Equals ("BattleItemAutoBattle")) {
			//Auto戦闘
			if (GlobalDataManager.gSaveGameData.useItemAutoBattleStock + StageClearPresentQuantity <= MAX_STOCK ) {
				GlobalDataManager.gSaveGameData.useItemAutoBattleStock += StageClearPresentQuantity;
				getSpecialItemFlg=true;
				name = "オートバトル";
				type = "item";
			}
		} else if (StageClearPresentName.IndexOf ("DropChara_") >= 0) {
			// Every occurrence of the prefix is removed, leaving the character key passed to
			// newCharaAdd.
			string dropCharaName = StageClearPresentName.Replace ("DropChara_", "");
			bool ret = MonoSingleton<GlobalDataManager>.Instance.newCharaAdd (dropCharaName);

			// The banner uses the character's display name. It is shown only when newCharaAdd
			// returns true and the key exists in the status dictionary.
			if ((ret == true) && GlobalDataManager.dictCharaStatus.ContainsKey (dropCharaName)) {
				name = GlobalDataManager.dictCharaStatus [dropCharaName].CharaNameClass1;
				getSpecialItemFlg=true;
				type = "chara";
			}
		}

		
		if(getSpecialItemFlg==true){
			string typeMsg = "アイテム";
			if(type.Equals("chara")){
				typeMsg = "モンスター";
			}
			
			// The banner appears only if something was granted, and it hides itself after 8
			// seconds of scaled time.
			m_ItemInvocationSprite.SetActive (true);
			m_ItemInvocationSprite.transform.FindChild ("ItemInvocationDisp").GetComponent<UILabel> ().text = typeMsg+"「" + name + "」ＧＥＴ！";
			Debug.Log ("お宝発動表示");
			
			Invoke ("HideItemInvocationSprite", 8f);
		}

	}
	
	private void HideItemInvocationSprite () 
	{
		m_ItemInvocationSprite.SetActive (false);
		
	}
	
	
	private void setStageProgress (string stageName,int clearTimes,int faildTimes) 
	{
		// Packs the progress fields as strings keyed by name, with ProgressMode fixed to
		// StageProgress, for the ServerManager call.
		Dictionary<string,string> Progressparameters = new Dictionary<string, string> ();
		
		//ProductsテーブルにアクセスProgressModeで他叩くメソッドへ振り分ける
		Progressparameters.Add ("ProgressMode","StageProgress");
		
		//ステージ番号。ID
		Progressparameters.Add ("StageName",stageName);
		
		//クリア回数
		Progressparameters.Add ("ClearTimes",clearTimes.ToString ());
		
		//負け回数
		Progressparameters.Add ("FaildTimes",faildTimes.ToString ());
		
		
		MonoSingleton<ServerManager>.Instance.sendProgressInfo (Progressparameters);
	}
	
	private void UnLock () {
		// Re-enables paused UI buttons and clears the local dialog flag.
		MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl (false);
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = false;
	}

}
