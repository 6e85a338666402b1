/*
 * Builds the endless-mode result screen once, in Start. It looks up the scene and battle managers,
 * stops all sound and disables battle characters, and then shows the result sprite and the EXP
 * label with the win sound. Outside debug mode it increments the stage's clear count, saves all
 * data and sends the new count to the server. CalcExp then turns the endless score into
 * experience, shows it, adds it to the saved total and sends base info.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultDispEndless : MonoBehaviour
{
	public GameObject	m_ResultSprite;
	private SceneManager	m_SceneManager;
	public UIGrid	m_GetItemGrid;
	public UILabel	m_EXPlabel;
	public GameObject	m_CommonServerDialog;
	
	public GameObject	m_ItemInvocationSprite;
	BattleManager	m_BattleManager;	

	void Start () {
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();	
		m_ItemInvocationSprite.SetActive(false);
		m_BattleManager = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();
		MonoSingleton<ServerManager>.Instance.setCommonServerDialog(m_CommonServerDialog);
		Application.targetFrameRate = 30;
		// Time.timeScale is set back to 1 here because a destroyed castle leaves the game running
		// at 0.5.
		Time.timeScale = 1f;
		// Any item entries already in the grid are removed before the result is shown.
		GridClear();
		MonoSingleton<SoundManager>.Instance.StopBGM();
		MonoSingleton<SoundManager>.Instance.StopSE();
		//ステージクリアをセーブ
		string CurrentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		m_BattleManager.CharaAllEnable(false);
		//リザルト画面表示
		m_ResultSprite.SetActive(true);
		MonoSingleton<SoundManager>.Instance.PlaySE((int)SoundManager.SEID.WIN_STAGE);
		m_EXPlabel.gameObject.SetActive(true);

		//デバッグモードじゃなければクリアをカウントする
		if (!MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg	){
			// The dictionary indexer throws KeyNotFoundException if the current stage name has no
			// entry, so the stage must already be registered.
			MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[CurrentStageName].CurrentStageClearTimes++;
			//データ保存しちゃう
			MonoSingleton<GlobalDataManager>.Instance.AllDataSave();

			int CurrentCrearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[CurrentStageName].CurrentStageClearTimes;
			// Failures are always reported as 0 from this screen.
			setStageProgress(CurrentStageName, CurrentCrearTimes, 0);
		}
		CalcExp (CurrentStageName);
	}
	

	/// <summary>
	/// 経験値の計算処理
	/// </summary>
	/// <param name="CurrentStageName">Current stage name.</param>
	private void CalcExp(string CurrentStageName){
		int expDefault = (int)MonoSingleton<GlobalDataManager>.Instance.g_ScoreEndless;
		int treStageClearExp = GlobalDataManager.gSaveGameData.treStageClearExp;
		int CurrentStageClearTimes= MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[CurrentStageName].CurrentStageClearTimes;
		int pwStageClearExpLv = GlobalDataManager.gSaveGameData.pwStageClearExpLv;		
		
		// The count read above is replaced by 1, so the penalty term at the end of the formula is
		// always zero.
		CurrentStageClearTimes = 1;//1とは、もらう経験値の補正をしない状態。

		//経験値の処理
		int resultExp =	(int)(expDefault*(1.0f+1.5f*((float)treStageClearExp/100f)+((pwStageClearExpLv-1)/20f)))-(expDefault/12)*(CurrentStageClearTimes-1);
		
		
		//2倍アイテムが選択されていたら、2倍にしちゃう
		if(MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.Exp > 0){
			// With the EXP item the 1680 from the example becomes 3360.
			resultExp *= 2;
		}

		m_EXPlabel.text = resultExp.ToString();

		// The total is changed in memory before sendBaseInfo, so the server receives the value
		// that already includes this battle's experience.
		GlobalDataManager.gSaveGameData.TotalExpNow += resultExp;
		MonoSingleton<ServerManager>.Instance.sendBaseInfo();
	}
	
	
	/// <summary>
	/// アイテムリストを削除する
	/// </summary>
	private void GridClear(){
		// The children are collected into a separate list first, so removing them inside the loop
		// does not disturb the iteration; Reposition then relayouts the empty grid.
		List<Transform> children = m_GetItemGrid.GetChildList ();
		
		foreach( Transform t in children ) {
			// Grid から Game Object を削除
			m_GetItemGrid.RemoveChild( t );
			NGUITools.Destroy( t.gameObject );
		}				
		m_GetItemGrid.Reposition();
	}
	
	
	/// <summary>
	/// ステージの進行状況を送信する
	/// </summary>
	/// <param name="stageName">Stage name.</param>
	/// <param name="clearTimes">Clear times.</param>
	/// <param name="faildTimes">Faild times.</param>
	private void setStageProgress( string stageName , int clearTimes , int faildTimes ){
		// The server tells this request apart by the ProgressMode value, and every count is sent
		// as a string.
		Dictionary<string, string> Progressparameters = new Dictionary<string, string>();
		Progressparameters.Add("ProgressMode"	, "StageProgress");
		Progressparameters.Add("StageName"		, stageName);
		Progressparameters.Add("ClearTimes"		, clearTimes.ToString());
		Progressparameters.Add("FaildTimes"		, faildTimes.ToString());		
		MonoSingleton<ServerManager>.Instance.sendProgressInfo(Progressparameters);
	}
	
	
	
	/// <summary>
	/// Opens the continue dialog as an added popup and freezes game time by setting timeScale to 0.
	/// </summary>
	private void showContineDialog(){
		m_SceneManager.ShowPopupSceneAdd ("SceneContineDialog");	
		Time.timeScale = 0f;			
	}
	
	
	//オブジェクトを非表示にする
	private void HideItemInvocationSprite(){
		m_ItemInvocationSprite.SetActive(false);
	}


	private void UnLock() {
		// Re-enables the pause button and clears the local-dialog flag together.
		MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl (false);
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = false;
	}
	

}
