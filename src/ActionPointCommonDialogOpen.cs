/*
 * Offers to refill action points for 20 jewels through a dialog object held in
 * m_CommonYesNoDialog. A click locks the scene's UI, fills in the dialog text from the save data
 * and shows the dialog. Update then polls the dialog's result every frame, acts on it and clears
 * it. Every path that closes the dialog calls UnLock, and the No, ok and shop paths also call init
 * to restore the yes/no buttons, the title and the step counter.
 */
using UnityEngine;

public class ActionPointCommonDialogOpen :  MonoBehaviour {

	private CommonYesNoDialog.COMMONDIALOG_USEMODE m_UseMode = CommonYesNoDialog.COMMONDIALOG_USEMODE.ActionPointMaxDialog;
	private string m_setTitleText;
	private string m_setInfoText;
	
	public GameObject m_CommonYesNoDialog;
	
	/// <summary>
	/// Counts Yes answers in one session: 0 means the refill offer is showing, and 1 means the
	/// jewel-shortage prompt is showing, so the next Yes goes to the shop instead.
	/// </summary>
	private int m_Checktimes = 0;
	
	// Use this for initialization
	void Start () {
		init ();
	}
	
	//初期化
	void init(){
		//行動力回復確認ダイアログを生成する
		m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.yesno);
		m_CommonYesNoDialog.transform.position = new Vector3(0, 0, 0);
		m_CommonYesNoDialog.SetActive(false);
		
		m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("行動力回復");
		// Resetting the counter here means a later click starts again from the refill offer rather
		// than the shop prompt.
		m_Checktimes = 0;
	}
	
	//ダイアログ内容設定処理
	void setDialog(){
		int nowActionPoint = GlobalDataManager.gSaveGameData.ActionPointNow;
		int maxActionPoint = GlobalDataManager.gSaveGameData.ActionPointMax;
		// Missing points, also shown as minutes to full recovery; for example, 35 of 50 gives 15,
		// and the text reads 35/50 with 15分.
		int SubActionPoint = maxActionPoint - nowActionPoint;
		
		//満タンでないなら
		if(SubActionPoint > 0){
			//ダイアログ表示
			m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリー２０個で" + System.Environment.NewLine
				+ "行動力を満タンにしますか？" + System.Environment.NewLine
				+ "行動力：" + nowActionPoint + "/" + maxActionPoint + "、"
				+ "全回復時間：" + SubActionPoint + "分");
		}else{
			m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("行動力は満タンです。");
			// When already full there is nothing to buy, so only an OK button is shown; Update's
			// ok case then closes the dialog, and init turns it back into yes/no.
			m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setDialogType(CommonYesNoDialog.DIALOGTYPE.ok_only);
		}
	}
	
	// UIButtonとかのOnClick
	void OnClick(){
		//UIボタンを使用不可にする
		MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl(true);
		// This flag and the paused buttons are both undone only by UnLock, so each way of closing
		// the dialog must call it.
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = true;
		
		// Text and button type are set before the dialog becomes visible.
		setDialog();
		m_CommonYesNoDialog.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		//ダイアログの返答を取得
		CommonYesNoDialog.RESULT dig = m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().getResult();
		//ダイアログがこのオブジェクト関係で使用されているとき
		if(dig != CommonYesNoDialog.RESULT.none 
			&& m_UseMode == CommonYesNoDialog.COMMONDIALOG_USEMODE.ActionPointMaxDialog){
			switch(dig){
				case CommonYesNoDialog.RESULT.Yes:
					//1回目
					if(m_Checktimes == 0){
						// The balance is checked first; only then are the points filled and 20
						// jewels taken through decJeweLry.
						if(GlobalDataManager.gSaveGameData.JewelyNow >= 20){
							GlobalDataManager.gSaveGameData.ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointMax;
							MonoSingleton<GlobalDataManager>.Instance.decJeweLry(20);
							
							//ダイアログを閉じる
							m_CommonYesNoDialog.SetActive(false);
							UnLock();
							
						}
						else{
							m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setTitle("ジュエリー不足");
						
							//ダイアログ表示
							m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().setInfo("ジュエリーが不足しています。" + System.Environment.NewLine
								+ "ジュエリーショップへ移動しますか？");
							
							// The dialog stays open with the same Yes and No buttons, now asking
							// about the shop, so the next Yes takes the else branch.
							m_Checktimes++;
						}
					//2回目
					}else{
						//ダイアログを閉じる
						m_CommonYesNoDialog.SetActive(false);
						//ショップへボタンを押したならシーン切り替え処理
						Application.LoadLevelAdditive("SceneShopBillingBattleEnd");
						UnLock();
						init();
					}
					
					break;
				case CommonYesNoDialog.RESULT.No:
					//ダイアログを閉じる
					m_CommonYesNoDialog.SetActive(false);
					UnLock();
					
					//初期化
					init();
					break;
				case CommonYesNoDialog.RESULT.ok:
					//ダイアログを閉じる
					m_CommonYesNoDialog.SetActive(false);
					UnLock();
					
					//初期化
					init();
					break;
			}
			//ダイアログの返答をリセットして
			//さらにダイアログをもう一回出さないようにする
			m_CommonYesNoDialog.GetComponent<CommonYesNoDialog>().resetResult();
			dig = CommonYesNoDialog.RESULT.none;
		}
	}
	
	//シーンのタップアタックロックを解除
	void UnLock(){
		MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl(false);
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = false;
	}
	
}
