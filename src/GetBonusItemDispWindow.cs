/*
 * Shows a login-bonus result window. The caller sets the sprite, item count and day count, then
 * DispWindow shows the window and destroys it after 3.5 seconds.
 */
using UnityEngine;

public class GetBonusItemDispWindow : MonoBehaviour {
	public UISprite m_GetBonusItemSprite;
	public UILabel m_GetBonusItemLabel;
	public UILabel m_CharaGetLabel;

	private bool m_isCharaAlreadyGetFlg;

	public void setGetBonusItemSprite(string SpriteName){
		m_GetBonusItemSprite.spriteName = SpriteName;
	}
	public void setGetBonusItemLabel(int itemCount){
		m_GetBonusItemLabel.text = "+" + itemCount + " ＧＥＴしました！";
	}
	public void setRemainingDays(int days){
		// Days left count down from 30: days = 25 shows 5 days, while 30 or more reaches the
		// rare-character branch.
		int dispDays = 30 - days;
		if (dispDays <= 0) {
			string charaKey = "miele";
			if( GlobalDataManager.dictSaveCharaStatus.ContainsKey(charaKey) == false){
				m_CharaGetLabel.text = "Congratulations!! レアキャラＧＥＴ!";
			}else{
				m_isCharaAlreadyGetFlg = true;
				m_CharaGetLabel.text = string.Empty;
			}

		} else {
			m_CharaGetLabel.text = "レアキャラＧＥＴまであと、" + dispDays + "日";
		}
	}

	public void DispWindow(){
		if (m_isCharaAlreadyGetFlg) {
			close ();
		}
		gameObject.SetActive (true);
		Invoke ("close", 3.5f);
	}

	void close(){
		GameObject.Destroy (gameObject);
	}
}
