/*
 * A single stage row in the stage-select list. Start fills its labels from the fields
 * StageSelectCtrl set: the cost, a New, Clear or blank status, and a medal. It also sets up the
 * shared ActionPointMaxDialog. OnClick disables the tagged popup buttons and opens an
 * isBattleDialog that points back to this row, and isBattleDialogResult either spends action
 * points and loads the stage once, or sets up the shortage dialog. Update polls that dialog every
 * frame, handling the refill for 20 jewels, the offer to go to the shop, and the dismissals.
 */
using UnityEngine;
using System;

public class StageInfoItem : MonoBehaviour {
	
	public UILabel m_TitleLabel;
	public UILabel m_DescriptionLabel;
	public GameObject m_StatusNewLabel;
	public GameObject m_StatusClearLabel;
	
	public UILabel m_SutaminaLabel;
	public UILabel m_infoLabel;
	public string m_TargetSceneName;
	public int m_stageActionPoint;
	public string m_CurrentChapterName;
	public bool m_StageClearFlg=false;
	/// <summary>
	/// When a stage is not cleared but has been touched, this hides the New label.
	/// </summary>
	public bool m_FirstTouchFlg=false;
	public UISprite m_MedalSprite;
	public isBattleDialog isBattleDialogOrg;
	private isBattleDialog m_isBattleDialog;
	/// <summary>
	/// This dialog is shared by every row, and each row's Update polls it; whichever row runs first
	/// handles the answer and resets it.
	/// </summary>
	private GameObject m_ActionPointMaxDialog;
	
	private GameObject m_ActionPointCamera;
	private GameObject m_StageSelectPanel;
	private SceneManager m_SceneManager;
	
	private GameObject m_UIRoot;

	/// <summary>
	/// 0 means the next Yes offers a refill; 1 means the jewel-shortage message is showing, so the
	/// next Yes opens the shop.
	/// </summary>
	private int m_Checktimes=0;
	
	/// <summary>
	/// After a stage has started, later results are ignored, so the points are not spent twice.
	/// </summary>
	private bool OneTimeCallFlg = false;
	// Use this for initialization
	void Start () {
		m_StageSelectPanel = GameObject.Find("StageSelectPanel");
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		m_UIRoot = GameObject.Find("UI Root");
		
		m_ActionPointMaxDialog = GameObject.Find("ActionPointMaxDialog");
		init();
		
		// Example: a cost of 5 shows "-5", and this text is passed on to the battle dialog.
		m_SutaminaLabel.text = "-" + m_stageActionPoint;
		
		// A cleared stage shows Clear, a touched but uncleared stage shows nothing, and an
		// untouched stage shows New.
		if(m_StageClearFlg){
			m_StatusNewLabel.gameObject.SetActive(false);
			m_StatusClearLabel.gameObject.SetActive(true);
		}else{
			if(m_FirstTouchFlg){
				m_StatusNewLabel.gameObject.SetActive(false);
				m_StatusClearLabel.gameObject.SetActive(false);
			}else{
				m_StatusNewLabel.gameObject.SetActive(true);
				m_StatusClearLabel.gameObject.SetActive(false);
			}
		}
		
		m_MedalSprite.gameObject.SetActive (false);
		DispMedal();
		
	}

	
	private void init(){
		int ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointNow;
		int ActionPointMax = GlobalDataManager.gSaveGameData.ActionPointMax;
		// The gap between the maximum and current action points is shown as the full-recovery
		// time.
		int Jikan = ActionPointMax - ActionPointNow;
		
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("行動力不足");
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリー２０個で" + System.Environment.NewLine + "行動力を満タンにしますか？" + System.Environment.NewLine + "行動力：" + ActionPointNow + "/" + ActionPointMax + "、全回復時間：" + Jikan + "分");
		m_ActionPointCamera = m_ActionPointMaxDialog.transform.FindChild("ActionPointCamera").gameObject;
		// Starting at 0 makes the first Yes an offer to refill.
		m_Checktimes=0;
	}
	
	void OnClick() {
		// Disables every active button tagged PopupButton1, gift rows included, while the battle
		// dialog is up.
		PopupBtnCtrl(false);
		MonoSingleton<GlobalDataManager>.Instance.g_SelectChapterName = m_CurrentChapterName;
		m_isBattleDialog = (isBattleDialog)Instantiate(isBattleDialogOrg, Vector3.zero, transform.rotation);
		m_isBattleDialog.transform.parent = m_StageSelectPanel.transform;
		m_isBattleDialog.transform.localScale = Vector3.one;
		m_isBattleDialog.setHeaderNameLabel (m_TitleLabel.text);
		m_isBattleDialog.m_parentObject = this.gameObject;
		m_isBattleDialog.setInfoLabel (m_DescriptionLabel.text);
		m_isBattleDialog.setActionPointLabel (m_SutaminaLabel.text.ToString());
		
		int worldMapNaviNo = PlayerPrefs.GetInt ("WorldMapNavi_No", 0);
		//クエストが無い！
		if(worldMapNaviNo < 2){
			PlayerPrefs.SetInt ("WorldMapNavi_No", 2);
			
		}
		
		if(worldMapNaviNo == 9){
			PlayerPrefs.SetInt ("WorldMapNavi_No", 10);
		}
		
	}
	
	public void isBattleDialogResult(bool result){
		
		if(OneTimeCallFlg) return;
		
		if(result){
			
			// Example: with 10 points and a cost of 10, the result is 0, so the stage starts and 0
			// points remain.
			if(GlobalDataManager.gSaveGameData.ActionPointNow - m_stageActionPoint >= 0){
				
				Time.timeScale = 1;
				GlobalDataManager.gSaveGameData.ActionPointNow  =  GlobalDataManager.gSaveGameData.ActionPointNow - m_stageActionPoint;
				MonoSingleton<GlobalDataManager>.Instance.g_BattleData.TargetStageActionPoint = m_stageActionPoint;
				GlobalDataManager.gSaveGameData.CurrentChapterName = m_CurrentChapterName;
				GlobalDataManager.gSaveGameData.CurrentStageName = m_TargetSceneName;
				MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
				// The indexer throws if the stage has no saved record; StageSelectCtrl makes rows
				// only for stages that have one.
				MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[m_TargetSceneName].isFirstTouchFlg = true;
				MonoSingleton<SceneManager>.Instance.AssetBundleSceneDownload(m_TargetSceneName,m_CurrentChapterName);
				OneTimeCallFlg = true;
				
			}else{
				// A cost within the maximum gets the refill offer; a cost above the maximum gets
				// an OK-only message, since a refill could not cover it.
				if(m_stageActionPoint <= GlobalDataManager.gSaveGameData.ActionPointMax){
					
					setDialog(0);
					m_ActionPointCamera.SetActive(true);
				}else{
					setDialog(1);
					m_ActionPointCamera.SetActive(true);
				}
			}
		}else{
			
		}
		
	}
	
	
	private void setDialog(int no){
		
		// The text is rebuilt from the current values because the text init wrote may be out of
		// date.
		int ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointNow;
		int ActionPointMax = GlobalDataManager.gSaveGameData.ActionPointMax;
		int Jikan = ActionPointMax - ActionPointNow;
		
		
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("行動力不足");
		if(no == 0){
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリー２０個で" + System.Environment.NewLine + "行動力を満タンにしますか？" + System.Environment.NewLine + "行動力：" + ActionPointNow + "/" + ActionPointMax + "、全回復時間：" + Jikan + "分");
			
		}else{
			
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("行動力が不足しています。" + System.Environment.NewLine + "レベルアップが必要です。");
			
		}
		
	}

	private void DispMedal(){
		//ステージクリア後のメダル表示
		if(MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey(m_TargetSceneName)){
			int TreasureType = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[m_TargetSceneName].getTreasureType;
			// Types 1, 2 and 3 select the copper, silver and gold medals; 0 or less keeps the
			// medal hidden.
			if(TreasureType > 0){
				string medalName = string.Empty;
				switch (TreasureType) {
				case 1:
					medalName = "CopperMedal";
					break;
				case 2:
					medalName = "SilverMedal";
					break;
				case 3:
					medalName = "GoldMedal";
					break;
					
				}
				m_MedalSprite.spriteName = medalName;
				m_MedalSprite.gameObject.SetActive (true);
			}
		}
		
	}
	
	
	// ステージ選択画面のボタン制御
	private void PopupBtnCtrl(bool setEnabled) {
		// FindGameObjectsWithTag returns only active objects; both the UIButton and its collider
		// are switched, so clicks are blocked as well as the look changed.
		GameObject[] list = GameObject.FindGameObjectsWithTag("PopupButton1");//リストを動的に宣言
		foreach (GameObject poppupbtn in list) {
			UIButton popupbtn = poppupbtn.GetComponent<UIButton>();

			if(popupbtn != null){ 
				popupbtn.enabled    		= setEnabled;
				popupbtn.collider.enabled   =  setEnabled;
			}
		
		}
	}
	
	void Update () {
		CommonYesNoDialog.RESULT result = m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().getResult();
		if(result!= CommonYesNoDialog.RESULT.none){
			switch(result){
			case CommonYesNoDialog.RESULT.Yes:
				
				// On the first Yes, 20 or more jewels refill the points to the maximum and change
				// the dialog to an OK-only confirmation; fewer jewels ask about the shop, and a
				// second Yes loads the shop scene additively.
				if(m_Checktimes == 0){
					if(GlobalDataManager.gSaveGameData.JewelyNow >= 20){
						
						GlobalDataManager.gSaveGameData.ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointMax;
						MonoSingleton<GlobalDataManager>.Instance.decJeweLry(20);
						
						m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("行動力全回復完了");
						m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
						m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("行動力を満タンにしました。" + System.Environment.NewLine);
						
					}else{
						m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("ジュエリー不足");
						m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリーが不足しています。" + System.Environment.NewLine + "ジュエリーショップへ移動しますか？");
						m_Checktimes ++;
					}
				}else{
					Application.LoadLevelAdditive("SceneShopBillingBattleEnd");
					m_Checktimes = 0;
					m_ActionPointCamera.SetActive(false);
				}
				break;
			case CommonYesNoDialog.RESULT.No:
				// init restores the default refill text and sets the counter back to 0.
				init();
				m_ActionPointCamera.SetActive(false);
				break;
				
			case CommonYesNoDialog.RESULT.ok:
				m_ActionPointCamera.SetActive(false);
				break;
				
				
			}
			// Resetting the result stops the same answer from being handled again on the next
			// frame.
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().resetResult();
			result = CommonYesNoDialog.RESULT.none;
		}
	}
}
