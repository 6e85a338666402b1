/*
 * Builds the result screen for the endless battle variant, reading the same GlobalDataManager
 * battle data and following the same call order as BattleResultDisp. It differs in a few ways. A
 * single result sprite is shown and the win sound plays whatever the outcome. No next stages are
 * opened and no navigation number is stored. The treasure check fails quietly instead of showing
 * an error. On a win it raises and saves the clear count, reports it, adds EXP, fills the item
 * grid, records item UIDs, then schedules the treasure popup or rolls the event present. On a loss
 * it raises and reports the failure count.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultDispEndress : MonoBehaviour 
{
	
	public GameObject m_ResultSprite;//offの場合、勝ち負けのどちらも関係なくなる
	private SceneManager m_SceneManager;
	
	public UIGrid m_GetItemGrid;
	public UILabel m_EXPlabel;
	
	public GameObject m_CommonServerDialog;
	public GameObject m_ItemInvocationSprite;
	
	private BattleManager m_BattleManager;
	
	void Start () 
	{
		
		// Requires scene objects named "SceneManager" and "BattleManager".
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager> ();
		
		m_ItemInvocationSprite.SetActive (false);
		
		m_BattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		
		MonoSingleton<ServerManager>.Instance.setCommonServerDialog (m_CommonServerDialog);


		
		// Time scale is reset to 1 because the Invoke timers below use scaled time.
		Application.targetFrameRate = 30;
		Time.timeScale = 1.0f;
		
		GridClear ();
		
		MonoSingleton<SoundManager>.Instance.StopBGM (); //そのシーンのBGM
		MonoSingleton<SoundManager>.Instance.StopSE ();  //SEリスト（）ListManagerを参照してる
		
		
		//ステージ名
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		
		m_BattleManager.CharaAllEnable (false);
		
		
		// Shown and paired with the win sound before the outcome is checked.
		m_ResultSprite.SetActive (true);
		MonoSingleton<SoundManager>.Instance.PlaySE ((int)SoundManager.SEID.WIN_STAGE);

		// Only the EXP label and the follow-up steps depend on the win flag.
		if (MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg) {
			m_EXPlabel.gameObject.SetActive (true);
			
			// Debug mode skips the save and the server report and leaves the clear count as it
			// was, so CalcExp sees the earlier count.
			if (!MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg) {
				//クリア回数増加
				MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageClearTimes++;				
				
				// Only the raised clear count is new here, because this variant opens no stages.
				MonoSingleton<GlobalDataManager>.Instance.AllDataSave ();
				
				
				//クリア回数をサーバに送信
				int ClearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageClearTimes;
				setStageProgress (CurrentStageName,ClearTimes,0);
			} 
			//EXP の計算表示処理
			CalcExp (CurrentStageName);
			//取得したアイテムを直近クリアしたステージの所持アイテムの中に入れてゆく
			float getItemListCount = getItemToList ();
			//クリアしたステージの未取得アイテムリストから取得したアイテムを削除する
			UnacquiredItemSituation (CurrentStageName);
			int StageType = 0;
			if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey (CurrentStageName)) {
				StageType = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].StageType;
			}
			
			// Stage type 0, which is also the value when no saved entry exists, delays the
			// treasure popup by 0.5 s plus 1 s per item entry.
			if (StageType == 0) {
				//お宝ゲットの処理
				Invoke ("showTreasureDialog", 0.5f + getItemListCount);
			} else {
				//レアお宝ゲットの処理
				ItemInvocationDisp ();
			}
			
		} else {
			// Failure is counted whether or not the debug flag is set.
			m_EXPlabel.gameObject.SetActive (false);
			//コンティニューダイアログ
			Invoke ("showContineDialog", 2f);
			
			//負け回数増加
			MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageFaildTimes++;
			
			//負け回数をサーバに送信
			int FaildTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData [CurrentStageName].CurrentStageFaildTimes;
			setStageProgress (CurrentStageName,0,FaildTimes);		
		}
	}
	
	/// <summary>
	/// EXPの計算を行い、リザルト画面のEXPに表示する
	/// </summary>
	private void CalcExp (string CurrentStageName) 
	{
		// Base EXP is 0 unless found in saved map data (main story) or in the server event list
		// (other stage types).
		int StageClearExp = 0;
		
		//ステージ名
		string CurrentEndStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		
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
			// Up to 10 clears count toward the repeat reduction of one twelfth of the base per
			// clear after the first. For example, base 240 at 10 clears with no skills gives 240 -
			// 20*9 = 60.
			if (ClearTimes > 10) {
				ClearTimes = 10;
			}
		} else {
			ClearTimes = 1;
		}
		
		//スキルなし時のステージ一度でEXP
		//参照先：ゲーム内経験値仕様_201307271_67.xlsx
		//========================== 計算式============================
		StageClearExp = (int)(StageClearExp * (1f + 1.5f * ((float)EXPSkill / 100f) + (EXPSkillPw - 1) / 20f)) 
			- (StageClearExp / 12 * (ClearTimes - 1));
		
		
		//戦闘中のファンファーレを使用してたらEXPを上げる
		if (MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.Exp > 0) {
			// Doubling is applied last, after the clear reduction.
			StageClearExp *= 2;
		}
		
		m_EXPlabel.text = StageClearExp.ToString ();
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
		List<string> getItemsUid = MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItemsUid;
		
		// Adds picked-up UIDs to the stage's PlacementItemUID list, skipping any already present.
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
		// Adds or increments the owned item for each non-empty name and adds one grid icon for it.
		List<string> getItems = MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItems;
		
		int num = 0;
		
		foreach (string item in getItems) {// foreach はListの一番上から順に値を取り出して変数(今回はitem)に入れ、最後に行ったら処理を終わる。
			//空だったらスルー
			if (item == string.Empty) {
				continue;
			}
			
			//持っているアイテムだったら1増やす
			if (MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.ContainsKey (item)) {
				MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems [item].RetentionNumber++;
			} else {
				GlobalDataManager.OwnedItems getOwnedItems = new GlobalDataManager.OwnedItems ();
				getOwnedItems.Name = item;
				getOwnedItems.GetOder++;
				getOwnedItems.RetentionNumber = 1;
				MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.Add (item, getOwnedItems);
				
			}
			// Display indexes skip empty names, so icons are numbered 0, 1, 2 in order.
			DispItems (item, num);
			++num;
		}
		
		
		m_GetItemGrid.repositionNow = true;
		m_GetItemGrid.Reposition ();
		
		// The count includes empty entries and sets the treasure popup delay in Start.
		return getItems.Count;
	}
	
	
	/// <summary>
	/// アイテムのIconを生成して取得アイテム欄を埋める
	/// </summary>
	/// <param name="itemName">Item name.</param>
	/// <param name="itemCount">Item count.</param>
	private void DispItems (string itemName , int itemCount) 
	{		
		// The icon is created from the Resources prefab and moved into the grid. A null result
		// adds nothing.
		GameObject icon = NGUITools.AddChild (gameObject, Resources.Load<GameObject> ("GetItemStageResult"));
		if (icon != null) {
			icon.GetComponent<GetItemStageResult> ().m_spriteName = itemName;
			icon.GetComponent<GetItemStageResult> ().m_ItemDispNo = itemCount;
			m_GetItemGrid.AddChild (icon.transform);
			icon.transform.localScale = Vector3.one;
		}
		
	}
	
	/// <summary>
	/// Grid内を綺麗にする
	/// </summary>
	private void GridClear () 
	{
		// Detaches, then destroys, each existing grid child before the grid is repositioned.
		List<Transform> children = m_GetItemGrid.GetChildList ();
		foreach (Transform child in children) {
			m_GetItemGrid.RemoveChild (child);
			NGUITools.Destroy (child.gameObject);
		}
		m_GetItemGrid.Reposition ();
	}
	
	
	//ダイアログシーン出現
	void showContineDialog () 
	{
		
		m_SceneManager.ShowPopupSceneAdd ("SceneContineDialog");
		// Time is frozen after the continue popup is opened.
		Time.timeScale = 0f;
	}
	
	/// <summary>
	/// Leaves with no popup if the chapter is not in any treasure group, or if a type-3 stage has
	/// no active TreasureHunter.
	/// </summary>
	void showTreasureDialog () 
	{
		//そのチャプターがテレビ取材に行けるかチェック
		if (!TresureTargetStageCheck ()) {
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
			
			// Reached for i from 1 to 30 out of 1 to 99, or always when a TreasureHunter is
			// active.
			m_SceneManager.ShowPopupSceneAdd ("SceneGetTreasure");
			
			return;
		} else {
			return;
		}
		
	}
	
	/// <summary>
	/// Returns true for the first sorted TreasureList key whose ChapterGroup contains the current
	/// chapter name. Otherwise returns false without showing an error.
	/// </summary>
	bool TresureTargetStageCheck () {
		bool TresureTargetStage = false;
		
		GameDataEditor.GDEDataManager.Init("gde_data");
		
		//GDE拡張処理
		GameDataEditor.GDETreasureListData treasureListData;
		
		List<string> dataKeys;
		GameDataEditor.GDEDataManager.GetAllDataKeysBySchema ("TreasureList" , out dataKeys);
		dataKeys.Sort ();
		
		foreach (var key in dataKeys) {
			GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDETreasureListData> (GameDataEditor.GDEDataManager.DataDictionary, key, out treasureListData);
			
			if (treasureListData.ChapterGroup.Contains (GlobalDataManager.gSaveGameData.CurrentChapterName)) {
				
				TresureTargetStage = true;
				break;
			}
		}
		
		return TresureTargetStage;
	}
	
	/// <summary>
	/// 決められたアイテムはこれで表示する
	/// </summary>
	private void ItemInvocationDisp () 
	{
		// The upper bound is exclusive, so the roll runs from 1 to 99.
		int rate = Random.Range (1, 100);
		
		//ステージ名
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		
		GameDataEditor.GDEDataManager.Init("gde_data");
		
		//GDE拡張処理
		GameDataEditor.GDEStageDataData stageBaseData;
		GameDataEditor.DictionaryExtensions.TryGetCustom<string, object, GameDataEditor.GDEStageDataData> (GameDataEditor.GDEDataManager.DataDictionary, CurrentStageName, out stageBaseData);
		
		
		// Without a matching event stage, rate 0 never passes. A TreasureHunter still calls the
		// grant, but the empty name matches no branch.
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
		// A present is all-or-nothing: the quantity is added only if the stock stays at 999 or
		// below, and refused amounts leave no banner.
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
			// Prefix removal leaves the key used to add the character and to look up its display
			// name.
			string dropCharaName = StageClearPresentName.Replace ("DropChara_", "");
			bool ret = MonoSingleton<GlobalDataManager>.Instance.newCharaAdd (dropCharaName);
			
			if ((ret == true) && GlobalDataManager.dictCharaStatus.ContainsKey (dropCharaName)) {
				name = GlobalDataManager.dictCharaStatus [dropCharaName].CharaNameClass1;
				getSpecialItemFlg=true;
				type = "chara";
			}
		}
		
		
		// Shown only after a successful grant, labelled as item or monster.
		if(getSpecialItemFlg==true){
			string typeMsg = "アイテム";
			if(type.Equals("chara")){
				typeMsg = "モンスター";
			}
			
			m_ItemInvocationSprite.SetActive (true);
			m_ItemInvocationSprite.transform.FindChild ("ItemInvocationDisp").GetComponent<UILabel> ().text = typeMsg+"「" + name + "」ＧＥＴ！";
			Debug.Log ("お宝発動表示");
			
			// Hides after 8 s of scaled time, so it stays up while time is frozen.
			Invoke ("HideItemInvocationSprite", 8f);
		}
		
	}
	
	private void HideItemInvocationSprite () 
	{
		m_ItemInvocationSprite.SetActive (false);
		
	}
	
	
	private void setStageProgress (string stageName,int clearTimes,int faildTimes) 
	{
		// Progress is sent as string fields: mode, stage name, clear count and failure count.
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
		// Releases paused UI buttons and clears the local dialog flag.
		MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl (false);
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = false;
	}
	
}
