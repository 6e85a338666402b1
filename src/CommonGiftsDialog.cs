/*
 * Holds the state of a gift dialog with one OK button. Callers pass a ticket kind and a selected
 * item, the OK button records ok, and a caller polls getResult and clears it with resetResult.
 */
using UnityEngine;

public class CommonGiftsDialog : MonoBehaviour {
	public enum RESULT
	{
		none,
		ok,
		No,
		Yes,
	}
	
	
	public RESULT m_Result;
	public GameObject m_OkBtn;
	public UILabel m_TitleLabel;
	public UILabel m_InfoLabel;
	
	//ドロップしたチケットに応じて表示を変えるスプライトの格納用
	public GameObject m_NomalticketSprite;
	public GameObject m_PlatinumTicketSprite;
	
	public useItemBtn.ItemName	m_SelectedItem;
	
	//プラチナチケットを手に入れたフラグ
	private bool m_isPlatinumTicketFlg = false;

	// Use this for initialization
	void Start () {
		m_OkBtn.SetActive(true);
		
		// The flag is read only here, so selectTicket must run before this Start to change which
		// sprite shows.
		if(m_isPlatinumTicketFlg){
			m_NomalticketSprite.SetActive(false);
			m_PlatinumTicketSprite.SetActive(true);
		}else{
			m_NomalticketSprite.SetActive(true);
			m_PlatinumTicketSprite.SetActive(false);
		}
	}

	public void setTitle(string TitleDispText){
		m_TitleLabel.text = TitleDispText;
	}
	
	public void setInfo(string InfoDispText){
		//特にガチャの説明等不要らしい
	}
	
	public void selectTicket(string Ticket){
		//プラチナならそれを表示する
		if(Ticket == "Platinum"){
			m_isPlatinumTicketFlg = true;
		//それ以外なら
		}else{
			m_isPlatinumTicketFlg = false;
		}
	}
	
	public void setSelectedItem(useItemBtn.ItemName SelectedItem){
		m_SelectedItem = SelectedItem;
	}
	public useItemBtn.ItemName getSelectedItem(){
		return m_SelectedItem;
	}
	
	public void OkBtn_OnClick(){
		m_Result = RESULT.ok;
	}
	
	public RESULT getResult(){
		return m_Result;
	}
	
	public void resetResult(){
		m_Result = RESULT.none;
	}
}
