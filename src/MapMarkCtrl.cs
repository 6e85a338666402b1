/*
 * Controls a chapter mark on the world map. On Start, initDisp hides the mark unless its chapter
 * is in the saved opened list: a newly opened chapter fades in after a delay, and an already open
 * one shows at once with its cleared sprite. Start then checks the next stages of the current
 * stage, and if one of them is in this chapter, has a monster-join event and the current stage has
 * been cleared, the monster joins the team. Clicking the mark opens the stage-select popup or the
 * city dialog, depending on OpenMode. Touch, visibility and the global dialog flags gate every
 * click.
 */
using UnityEngine;
using System;

public class MapMarkCtrl : MonoBehaviour {

	/// <summary>
	/// These codes match the Events field of the stage data; Start's switch acts only on
	/// EVENTS_MONSTERJOIN.
	/// </summary>
	private const int EVENTS_NO_EVENTS = 0;
	private const int EVENTS_MONSTERJOIN = 1;
	private const int EVENTS_FORMATIONOPEN = 2;
	private const int EVENTS_EVENTSTAGEOPEN = 3;

	public GameObject m_InfoNewSprite;
	public GameObject m_ClearedSprite;			//For Open Stage
	public GameObject m_ComplateSprite;			//For Open Stage


	public string m_ChapterName;
	public GameObject m_effect;
	public enum OpenMode{
		Battle,
		city,
		ComingSoon
	}
	public GameObject m_MonsterJoinDialog;
	private string m_JoinMonsterName;
	
	private GameObject m_CommonCityDialog; 
	private string m_CityDispName;

	private SceneManager m_SceneManager;
	private GameObject m_WorldPanel;
	private Camera mUICam;

	/// <summary>
	/// OnMouseDown ignores clicks until this is true.
	/// </summary>
	private bool isDispFlg = false;
	/// <summary>
	/// Once an appearance is scheduled, this makes initDisp skip the chapter-open branch.
	/// </summary>
	private bool isAppearanceFlg = false;
	public bool m_isTutorialPlay=false;

	public OpenMode m_OpenMode;					

	[HideInInspector]
	public bool isToutchEnableFlg=false;			//For toutch Sonidou

	/// <summary>
	/// A working copy of the sprite colour; alpha 0 hides the mark and 1 shows it.
	/// </summary>
	private Color color;
	
	void Awake(){
		// Looked up in Awake because GameObject.Find cannot find the dialog once it has been
		// deactivated, and OnMouseDown needs the reference to show it again.
		m_CommonCityDialog = GameObject.Find ("CommonCityDialog");
	}

	void Start () {

		isToutchEnableFlg = true;
		mUICam = NGUITools.FindCameraForLayer (gameObject.layer); 
		m_WorldPanel = GameObject.Find("WorldPanel");

		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
	
		m_effect.SetActive(false);
		//For Open Stage
		if(!MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg){
			initDisp();
		}else{
			// In debug mode the mark is clickable at once and the sprite colour is left as it is.
			isDispFlg = true;
		}

		//For　Welcome to the world
		if (GetComponent<TweenScale>() != null)
		{
						// The scale tween runs only on the mark whose chapter is the saved current
						// chapter.
						GetComponent<TweenScale> ().enabled = false;
						if (m_ChapterName == GlobalDataManager.gSaveGameData.CurrentChapterName)
				GetComponent<TweenScale> ().enabled = true;
				}
				
				
		GameDataEditor.GDEDataManager.Init("gde_data");
		string cKey;
		cKey = GlobalDataManager.gSaveGameData.CurrentStageName;
		GameDataEditor.GDEStageDataData StageData_cKey;
		GameDataEditor.DictionaryExtensions.TryGetCustom(GameDataEditor.GDEDataManager.DataDictionary, cKey, out StageData_cKey);
		// If the current stage has no next stages, there is no join event to check.
		if(StageData_cKey.NextStageName == null){
			return;
		}

		GameDataEditor.GDEStageDataData NextStageData;
		foreach (string pKey in StageData_cKey.NextStageName)
		{

			GameDataEditor.DictionaryExtensions.TryGetCustom(GameDataEditor.GDEDataManager.DataDictionary, pKey, out NextStageData);
			m_JoinMonsterName = NextStageData.JoinMonsterName;

			if(NextStageData.ChapterName == m_ChapterName){

					int _CurrentStageClearTimes = 0;
					// The clear count stays 0 when the current stage has no saved record, and then
					// no monster joins.
					if (MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey (cKey)) {
						_CurrentStageClearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[cKey].CurrentStageClearTimes;
					}
				
					int Events = NextStageData.Events;
					switch (Events) {
					case EVENTS_NO_EVENTS:

						break;

					case EVENTS_MONSTERJOIN:
					
						// Example: a next stage in this chapter with Events 1, after the current
						// stage has been cleared twice, calls MonsterJoin.
						if (m_JoinMonsterName != null && _CurrentStageClearTimes > 0) {
								MonsterJoin ();
						}
	
						break;

					}

				}
			
		}
		
	}
	/// <summary>
	/// 表示初期化
	/// </summary>
	private void initDisp(){
		// The alpha starts at 0, so the mark stays hidden unless the branch below makes it
		// visible.
		color = GetComponent<SpriteRenderer>().color;
		color.a=0;

		m_InfoNewSprite.SetActive (false);
		if (m_ClearedSprite != null) {
			m_ClearedSprite.SetActive(false);		
		}
		if (m_ComplateSprite != null) {
			m_ComplateSprite.SetActive(false);		
		}
		isDispFlg = false;

		if(MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList.ContainsKey(m_ChapterName) && !isAppearanceFlg){
			GlobalDataManager.ChapterOpendList _chapterObj = new GlobalDataManager.ChapterOpendList ();		
			_chapterObj = MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList[m_ChapterName];
			
			if (_chapterObj.isChapterNewFlg) {
				// Example: ChapterOpenOrder 2 gives 3.0 s, and AppearancNextChapter adds 2.0 s, so
				// DispStage runs after 5.0 s; chapters appear one after another.
				float delayTime = _chapterObj.ChapterOpenOrder * 1.5f;
				// Clearing the new flag means the next load shows the chapter directly.
				MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList[m_ChapterName].isChapterNewFlg = false;
				AppearancNextChapter(delayTime);
			} else {
				isDispFlg = true;
				color.a=1.0f;
				if(MonoSingleton<GlobalDataManager>.Instance.dictSaveChapterOpendList[m_ChapterName].isChapterClearFlg
				   && m_ClearedSprite != null){
					m_ClearedSprite.SetActive(true);
				}
			}
		}
		
		GetComponent<SpriteRenderer>().color = color;
	}


	void OnMouseDown () {
		//ソニドゥ禁止
		if (m_OpenMode.Equals(OpenMode.ComingSoon)){
			m_InfoNewSprite.SetActive (false);
			return;			
			
		}
		
		if(!isToutchEnableFlg) return;
		
		if (!isDispFlg) 
			return;

		if(MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg)
			return;
		if(MonoSingleton<GlobalDataManager>.Instance.g_isScenAddDialogDispFlg)
			return;
			
		// Pauses the UI buttons and sets the global pause flag before either popup opens.
		m_SceneManager.UIButtonPauseCtrl(true);
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;
			switch (m_OpenMode){
				case OpenMode.Battle:
					// StageSelectCtrl reads g_ChapterSelectNow to choose which stages to list.
					MonoSingleton<GlobalDataManager>.Instance.g_ChapterSelectNow		 = m_ChapterName;
					m_SceneManager.ShowPopupSceneAdd("SceneStageSelect");	//Stage



					break;
					
				case OpenMode.city:
					// For a city, the chapter name is itself a stage data key, and that record's
					// DispTitle becomes the city name.
					string pKey= m_ChapterName;
					GameDataEditor.GDEStageDataData StageData_pKey;
					GameDataEditor.DictionaryExtensions.TryGetCustom(GameDataEditor.GDEDataManager.DataDictionary, pKey, out StageData_pKey);
					m_CityDispName = StageData_pKey.DispTitle;	

					m_CommonCityDialog.SetActive(true);
					m_CommonCityDialog.GetComponent<CommonCityDialog>().setChapterName(m_ChapterName);
					m_CommonCityDialog.GetComponent<CommonCityDialog>().setDispCityName(m_CityDispName);
					
					break;
					
				case OpenMode.ComingSoon:
					
					break;
					
			}
		

	}

	public void AppearancNextChapter(float timer){
		
		// The flags are set at once, so the mark takes touches while it is still transparent,
		// before DispStage runs.
		isToutchEnableFlg = true;
		isAppearanceFlg = true;
		isDispFlg = true;
		Invoke("DispStage", (2.0f + timer));

	}

	private void MonsterJoin(){
		// Only a monster not yet in the saved character list joins; otherwise the name is logged
		// and navi step 4 moves to 6.
		if(!GlobalDataManager.dictSaveCharaStatus.ContainsKey(m_JoinMonsterName)){

			//新規追加処理、行数増、JoinFlgを立てる dictSaveTeamLine teamjoinflg charaline
			if(MonoSingleton<GlobalDataManager>.Instance.newCharaAdd(m_JoinMonsterName)){
				//追加可能行を探して
				string charaline = MonoSingleton<GlobalDataManager>.Instance.CharaLineNumbering();
				// A team line is assigned only if a free one is found, but the join dialog is
				// shown either way once newCharaAdd succeeds.
				if (charaline != string.Empty) {
					MonoSingleton<GlobalDataManager>.Instance.setTeamJoinFlg(m_JoinMonsterName,true);
					string BaseRetObjStr = MonoSingleton<GlobalDataManager>.Instance.CharaLineBaseNumbering();
					MonoSingleton<GlobalDataManager>.Instance.setCharaLine(charaline,m_JoinMonsterName);
					MonoSingleton<GlobalDataManager>.Instance.setCharaLineRetObj(BaseRetObjStr,charaline);
				}
				
				DispMonsterJoinDialog();
			}
			//newCharaAdd 新規追加お知らせ
		}else{
			Debug.Log ("★★★★★　newCharaAdd　Err：" + m_JoinMonsterName);
			if(PlayerPrefs.GetInt ("WorldMapNavi_No", 0) == 4){
				PlayerPrefs.SetInt ("WorldMapNavi_No", 6);
			}
			
		}
	}
	
	private void DispMonsterJoinDialog(){
		
		// The stored string defaults to "false"; Convert.ToBoolean accepts "true" or "false" in
		// any case and throws FormatException for any other text.
		bool isTutorialComplate  = System.Convert.ToBoolean(PlayerPrefs.GetString ("isTutorial_Complate","false"));	//Stringのnullチェック

		if(isTutorialComplate){

			Vector3 Pos = Vector3.zero;
			Pos.y = -200f;
			// The dialog is reparented under WorldPanel and its local scale is reset to 1, because
			// reparenting keeps the world scale; it then sits 200 units below the centre.
			GameObject obj =(GameObject)Instantiate (m_MonsterJoinDialog, Vector3.zero, transform.rotation);
			obj.transform.parent = m_WorldPanel.transform;
			obj.transform.localScale = new Vector3 (1, 1, 1);
			obj.transform.localPosition= Pos;
			obj.GetComponent<MonsterJoinDialog>().m_JoinMonsterName = m_JoinMonsterName;

		}else{

			// Before the tutorial is complete, the navi button announces the join instead of the
			// dialog.
			WorldMapNaviCtrl WorldMapNaviCtrlobj = GameObject.Find ("WorldMapNaviButton").GetComponent<WorldMapNaviCtrl> ();
			WorldMapNaviCtrlobj.MonsterJoinMode(m_JoinMonsterName); 

			
		}
	}


	void DispStage(){

		// iTween calls ValueChange with values going from 0 to 1 over one second, which fades the
		// mark in.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0 , "to", 1, "time",1.0f ,"onupdate","ValueChange"));

		m_effect.SetActive(true);

		isDispFlg = true;
		color.a=1.0f;
		m_InfoNewSprite.SetActive (true);
	}

	void ValueChange(float value) {

		// The colour is read again so that only the alpha changes.
		color = GetComponent<SpriteRenderer>().color;
		color.a = value;
		GetComponent<SpriteRenderer>().color = color;
	}
	//Externals
		/// <summary>
		/// Sets whether the mark accepts touches.
		/// </summary>
		/// <param name="flg">If set to <c>true</c> touches are accepted.</param>
			public void setToutchEnable(bool flg){

				isToutchEnableFlg = flg;
			}



}
