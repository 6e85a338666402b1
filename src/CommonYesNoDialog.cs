/*
 * Reusable dialog that shows a title, body text and one of three button layouts, and records which
 * button was pressed. Callers set the type, text and context (use mode, selected item) before
 * showing it. They then poll getResult from their own Update and call resetResult once they have
 * handled the answer, since the result stays set until then.
 */
using UnityEngine;


public class CommonYesNoDialog : MonoBehaviour {
	
	/// <summary>
	/// init maps each value to visible buttons: yesno shows Yes and No, ok_only shows OK, and
	/// noting hides all three.
	/// </summary>
	public enum DIALOGTYPE
	{
		ok_only = 0,
		yesno,
		noting,
	};
	
	public enum RESULT
	{
		none,
		ok,
		No,
		Yes,
	};
	
	public DIALOGTYPE m_DIALOGTYPE;
	/// <summary>
	/// Keeps the last pressed button until resetResult; none means there is no unhandled answer.
	/// </summary>
	public RESULT m_Result;
	public GameObject m_YesBtn;
	public GameObject m_NoBtn;
	public GameObject m_OkBtn;
	public UILabel m_TitleLabel;
	public UILabel m_InfoLabel;
	
	//UI系ロック解除状態を保存
	private bool m_UIButtonUnLock = false;
	
	//ダイアログを呼び出したときに使ったのが"useItemBtn"なのか"ActionPointMaxDialog"なのか確定する
	public enum COMMONDIALOG_USEMODE{
		free,
		useItemBtn,
		ActionPointMaxDialog,
		StageInfoItem,
		ChangeExpBtn,
	};
	
	public useItemBtn.ItemName	m_SelectedItem;
	public ChangeExpBtn.ExpItem m_SelectedExpItem;
	
	/// <summary>
	/// Lets a caller check which feature opened the dialog before acting on its result.
	/// </summary>
	private COMMONDIALOG_USEMODE m_DialogUseMode;
	// Use this for initialization
	void Start () {
		init ();
	}
	
//初期化
	void init(){
		//"yesno"ダイアログ用
		if(m_DIALOGTYPE == DIALOGTYPE.yesno)
		{
			m_YesBtn.SetActive(true);
			m_NoBtn.SetActive(true);
			m_OkBtn.SetActive(false);
		//"ok"ダイアログ用
		}else if(m_DIALOGTYPE == DIALOGTYPE.ok_only){
			m_YesBtn.SetActive(false);
			m_NoBtn.SetActive(false);
			m_OkBtn.SetActive(true);
		//"noting"ダイアログ用
		}else{
			m_YesBtn.SetActive(false);
			m_NoBtn.SetActive(false);
			m_OkBtn.SetActive(false);
		}
	}
	
	//ダイアログのタイプを変更(t)
	public void setDialogType(DIALOGTYPE type){
		m_DIALOGTYPE = type;
		// init runs at once, so the buttons match the new type even while the dialog is already
		// shown.
		init();
	}
	
	//タイトル変更処理(s)
	public void setTitle(string TitleDispText){
		m_TitleLabel.text = TitleDispText;
	}
	
	//本文変更処理(s)
	public void setInfo(string InfoDispText){
		m_InfoLabel.text = InfoDispText;
	}
	
	public void setSelectedItem(useItemBtn.ItemName SelectedItem){
		m_SelectedItem = SelectedItem;
	}
	public useItemBtn.ItemName getSelectedItem(){
		return m_SelectedItem;
	}
	
	public void setSelectedExpItem(ChangeExpBtn.ExpItem SelectedItem){
		m_SelectedExpItem = SelectedItem;
	}
	public ChangeExpBtn.ExpItem getSelectedExpItem(){
		return m_SelectedExpItem;
	}
	
	//UI系ロック解除状態変更処理
	public void setUIButtonUnLock(bool unlock){
		m_UIButtonUnLock = unlock;
	}
	
	
	//ダイアログにおいて「はい」ボタンが押された時呼ばれる
	public void YesBtn_OnClick(){
		// Only records the answer; hiding the dialog is left to whoever polls getResult.
		m_Result = RESULT.Yes;
	}
	
	//ダイアログにおいて「いいえ」ボタンが押された時呼ばれる
	public void NoBtn_OnClick(){
		m_Result = RESULT.No;
	}
	
	//ダイアログにおいて「OK」ボタンが押された時呼ばれる
	public void OkBtn_OnClick(){
		m_Result = RESULT.ok;
	}
	
	//どのような結果が返されたか渡す
	public RESULT getResult(){
		return m_Result;
	}
	
	//結果をリセット(yesnoダイアログを何度も呼び出した際に使われることを想定して用意)
	public void resetResult(){
		m_Result = RESULT.none;
	}
	
	//呼び出した時点で使用ダイアログのモードをセットしておく
	public void setDialogUseMode(COMMONDIALOG_USEMODE mode){
		m_DialogUseMode = mode;
	}
	//返す
	public COMMONDIALOG_USEMODE getDialogUseMode(){
		return m_DialogUseMode;
	}
}
