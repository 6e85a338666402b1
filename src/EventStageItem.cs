/*
 * One row of the event stage list. EventStageSelect fills the public fields right after creating
 * the row, and Start then finds scene objects, prepares the shared action-point dialog, and sets
 * the badges and deadline text. A click spawns an isBattleDialog that calls back
 * isBattleDialogResult. On confirmation the row spends action points and loads the stage, or opens
 * the shortage dialog. Update polls that dialog each frame to handle jewel refills.
 */
using UnityEngine;
using System;

public class EventStageItem : MonoBehaviour {

	public UILabel m_TitleLabel;
	public UILabel m_DescriptionLabel;
	public GameObject m_StatusNewLabel;
	public GameObject m_StatusClearLabel;
	public UILabel m_SutaminaLabel;
	public UILabel m_DeadlineLabel;

	/// <summary>
	/// These fields are set by EventStageSelect before Start reads them.
	/// </summary>
	public string m_TargetSceneName;
	public int m_stageActionPoint;
	public string m_CurrentChapterName;
	public int m_StageClearTimes;
	public bool m_FirstTouchFlg;

	public DateTime m_DeadlineDate;
	public string m_EventType;

	/// <summary>
	/// Found by name, so every row shares one dialog. Whichever row's Update reads a result first
	/// handles it and resets it.
	/// </summary>
	private GameObject m_ActionPointMaxDialog;
	private GameObject m_ActionPointCamera;
	private GameObject m_StageSelectPanel;

	private SceneManager m_SceneManager;
	private GameObject m_UIRoot;
	/// <summary>
	/// Step of the Yes flow. 0 means the refill offer is showing, and 1 means the jewel-shortage
	/// prompt is showing.
	/// </summary>
	private int m_Checktimes;

	public isBattleDialog isBattleDialogOrg;
	private isBattleDialog m_isBattleDialog;
	// Use this for initialization
	void Start () {
		m_StageSelectPanel = GameObject.Find("StageSelectPanel");
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
		m_UIRoot = GameObject.Find ("UI Root");
		m_ActionPointMaxDialog = GameObject.Find ("ActionPointMaxDialog");

		init ();

		// The cost is shown as negative: a cost of 10 reads "-10".
		m_SutaminaLabel.text = "-" + m_stageActionPoint.ToString ();

		//クリア状態
		if (m_StageClearTimes > 0) {
			m_StatusNewLabel.gameObject.SetActive(false);
			m_StatusClearLabel.gameObject.SetActive(true);
		} else if (m_FirstTouchFlg){
			m_StatusNewLabel.gameObject.SetActive(false);
			m_StatusClearLabel.gameObject.SetActive(false);//New表示消す
		} else {
			m_StatusNewLabel.gameObject.SetActive(true);
			m_StatusClearLabel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Rebuilds the shared dialog as the refill offer and resets the Yes step. Max minus current is
	/// labelled as minutes: 40/50 shows 10.
	/// </summary>
	private void init() {
		int tempNow = GlobalDataManager.gSaveGameData.ActionPointNow;
		int tempMax = GlobalDataManager.gSaveGameData.ActionPointMax;
		int tempMinutes =  tempMax - tempNow;

		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("行動力回復");
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリー２０個で" + Environment.NewLine + "行動力を満タンにしますか？" + Environment.NewLine + "行動力：" + tempNow + "/" + tempMax + "、全回復時間：" + tempMinutes + "分");
		// FindChild searches only the dialog's direct children.
		m_ActionPointCamera = m_ActionPointMaxDialog.transform.FindChild("ActionPointCamera").gameObject;

		m_Checktimes = 0;

		timeleftDisp ();
	}

	void OnClick () {
		//ボタン無効化
		PopupBtnCtrl (false);
		//g_SelectChapterName更新
		MonoSingleton<GlobalDataManager>.Instance.g_SelectChapterName = "EventStage";
		GlobalDataManager.gSaveGameData.CurrentStageName = m_TargetSceneName;
		// The dialog is created at the origin, reparented under the stage select panel and given
		// unit local scale. Its parent object is set to this row so it can call
		// isBattleDialogResult.
		m_isBattleDialog = Instantiate( isBattleDialogOrg , Vector3.zero , transform.rotation) as isBattleDialog;
		
		m_isBattleDialog.transform.parent = m_StageSelectPanel.transform;
		m_isBattleDialog.transform.localScale = Vector3.one;
		m_isBattleDialog.setHeaderNameLabel(m_TitleLabel.text);
		m_isBattleDialog.m_parentObject = this.gameObject;
		m_isBattleDialog.setInfoLabel(m_DescriptionLabel.text);
		m_isBattleDialog.setActionPointLabel(m_SutaminaLabel.text.ToString());
	}

	/// <summary>
	/// A false result does nothing. Example with current 5 and cost 10: if the max is 50, the
	/// refill offer (0) shows. If the max is 8, the stage can never be afforded, so the ok-only
	/// level-up message (1) shows.
	/// </summary>
	public void isBattleDialogResult(bool result){
		if(result){
				
			// Equal counts as enough: current 10 with cost 10 plays and leaves 0.
			if(GlobalDataManager.gSaveGameData.ActionPointNow - m_stageActionPoint >= 0){
			//行動力が足りている場合
				Time.timeScale = 1.0f;
				GlobalDataManager.gSaveGameData.ActionPointNow -= m_stageActionPoint;
				MonoSingleton<GlobalDataManager>.Instance.g_BattleData.TargetStageActionPoint = m_stageActionPoint;
				GlobalDataManager.gSaveGameData.CurrentStageName = m_TargetSceneName;
				MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;

				//ドアキー獲得に提携するTouchFlgをステージスタートしたタイミングでTURUにする
				if(MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey(m_TargetSceneName)){
					MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[m_TargetSceneName].isFirstTouchFlg = true;
				}

				// Loads the stage scene with the chapter name EventStageSelect copied from the
				// event record.
				MonoSingleton<SceneManager>.Instance.AssetBundleSceneDownload (m_TargetSceneName ,m_CurrentChapterName);

			} else if(m_stageActionPoint <= GlobalDataManager.gSaveGameData.ActionPointMax){
			//行動力が足りない場合、行動力がステージの消費量より、行動力の最大を超えないとき
				setDialog(0);
				// Activating this camera displays the dialog. Update then waits for its answer.
				m_ActionPointCamera.SetActive (true);
				
			} else  {
			//行動力の最大を超えるステージをプレイしようとしているとき
				setDialog(1);
				m_ActionPointCamera.SetActive (true);
			}

		}
	}

	private void setDialog(int no){
		int tempNow = GlobalDataManager.gSaveGameData.ActionPointNow;
		int tempMax = GlobalDataManager.gSaveGameData.ActionPointMax;
		int tempMunites =  tempMax - tempNow;
		m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("行動力不足");

		if( no == 0 ){
			// 消費量が最大を超えないとき
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリー２０個で" + Environment.NewLine + "行動力を満タンにしますか？" + Environment.NewLine + "行動力：" + tempNow + "/" + tempMax + "、全回復時間：" + tempMunites + "分");
		} else {
			// 消費量が最大を超えるとき
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("行動力が不足しています。" + Environment.NewLine + "レベルアップが必要です。");
		}
	}

	/// <summary>
	/// Toggles both the UIButton and its collider, so every object tagged PopupButton1 neither
	/// reacts nor receives touches.
	/// </summary>
	private void PopupBtnCtrl(bool setEnabled) {
		GameObject[] buttonlist = GameObject.FindGameObjectsWithTag("PopupButton1");

		foreach (GameObject button in buttonlist) {
			UIButton tempButton = button.GetComponent<UIButton>();
			if (tempButton != null) {
				tempButton.enabled = setEnabled;
				tempButton.collider.enabled = setEnabled;
			}
		}
	}

	void Update(){
		// The result is polled every frame, since the dialog only stores the answer.
		CommonYesNoDialog.RESULT result = m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().getResult();
		
		if(result != CommonYesNoDialog.RESULT.none) {
			switch(result){
			case CommonYesNoDialog.RESULT.Yes:

				// On the first Yes, 20 or more jewels refill the points to max, spend 20 and hide
				// the dialog. With fewer, the text switches to a shop prompt and the step
				// advances, keeping the dialog open. A second Yes opens the shop scene additively
				// and resets.
				if(m_Checktimes == 0){
					if (GlobalDataManager.gSaveGameData.JewelyNow >= 20){
						GlobalDataManager.gSaveGameData.ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointMax;
						MonoSingleton<GlobalDataManager> .Instance.decJeweLry(20);
						m_ActionPointCamera.SetActive (false);
					} else {
							m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setTitle("ジュエリー不足");
							m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリーが不足しています。" + Environment.NewLine + "ジュエリーショップへ移動しますか？");
							m_Checktimes ++;
					}
				} else {
					Application.LoadLevelAdditive("SceneShopBillingBattleEnd");
					m_Checktimes = 0;
					m_ActionPointCamera.SetActive (false);
				}

				break;
			case CommonYesNoDialog.RESULT.ok:
			case CommonYesNoDialog.RESULT.No:
				// Re-running init restores the refill text and the step, so the next opening
				// starts from the refill offer.
				this.init();
				m_ActionPointCamera.SetActive (false);
				break;
			}

			// Clearing the result keeps the same answer from being handled again on the next
			// frame.
			m_ActionPointMaxDialog.GetComponent<CommonYesNoDialog>().resetResult();
		}
	}

	/// <summary>
	/// "DayOfWeek" events count down to the next local midnight: at 21:15 the row shows 02:45.
	/// Other events show hours and minutes when less than a full day remains, a day count from 1 to
	/// 90 days, and empty text beyond 90 days.
	/// </summary>
	private void timeleftDisp(){
		if (m_EventType.Equals ("DayOfWeek")) {
			DateTime tempNextDate = DateTime.Today;
			tempNextDate = tempNextDate.AddDays(1);

			TimeSpan tempTimeLeft = tempNextDate - DateTime.Now;
			m_DeadlineLabel.text = "残り "+string.Format("{0:D2}:{1:D2}", tempTimeLeft.Hours, tempTimeLeft.Minutes);

		} else {
			TimeSpan timeleft = m_DeadlineDate - DateTime.Now;

			if(timeleft.Days <= 0){
				m_DeadlineLabel.text = "残り "+string.Format("{0:D2}:{1:D2}", timeleft.Hours, timeleft.Minutes);//イベント残り日数
			} else {
				m_DeadlineLabel.text = string.Empty;
				if (timeleft.Days <= 90) {
					m_DeadlineLabel.text = "残り "+string.Format("{0:D2}", timeleft.Days)+"日";
				}
			}
		}
	}
}
