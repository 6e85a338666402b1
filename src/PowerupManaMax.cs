/*
 * Runs the maximum mana upgrade button. Start loads pwManaMaxLv, prices it and displays it.
 * OnClick refuses once the level passes 29; otherwise, if the total covers the cost, it pays,
 * levels up, flashes and redisplays.
 */
using UnityEngine;

public class PowerupManaMax : MonoBehaviour {
	private UILabel m_levelLabel;
	private UILabel m_ManaLabel;
	private UILabel	m_PowerUpLabel;
	private TweenAlpha	m_FlashSprite;
	
	/// <summary>
	/// Local copy of pwManaMaxLv, incremented together with the saved value.
	/// </summary>
	private int level;
	private int CostExp;
	// Use this for initialization
	void Start () {
		m_levelLabel = transform.parent.Find("LevelLabel").GetComponent<UILabel>();
		m_ManaLabel = transform.FindChild("ManaLabel").GetComponent<UILabel>();
		m_PowerUpLabel = transform.parent.Find("PowerUpLabel").GetComponent<UILabel>();
		m_FlashSprite = transform.FindChild("FlashSprite").GetComponent<TweenAlpha>();
		transform.FindChild("FlashSprite").GetComponent<UISprite>().alpha = 0;
		
		level = GlobalDataManager.gSaveGameData.pwManaMaxLv;
		CostExp = calcExp();
		
		disp( CostExp );
	}
	
	public void OnClick(){
		// Levels 30 and above stop here, before any cost check, because calcExp returns 0 there.
		if( level > 29 ){
			// パワーアップ終了
			return;
		}
		// The check allows equality, so spending the whole total is permitted.
		if( GlobalDataManager.gSaveGameData.TotalExpNow - CostExp >= 0 ) {
			GlobalDataManager.gSaveGameData.TotalExpNow -= CostExp;
			GlobalDataManager.gSaveGameData.pwManaMaxLv++;
			level++;
			
			m_FlashSprite.ResetToBeginning();
			m_FlashSprite.enabled = true;
			m_FlashSprite.PlayForward();
			
			CostExp = calcExp();
			
			disp( CostExp );
		}
		else{
			//Not enough mana
		}
	}
	
	private void disp(int  costexp ){
		// Reaching level 30 deactivates this button and the PowerUpLabel.
		if( level > 29 ){
			// Lv. Max
			m_levelLabel.text="Lv.Max";
			this.gameObject.SetActive(false);
			m_PowerUpLabel.gameObject.SetActive(false);
		}else{
			m_levelLabel.text="Lv."+level;
		}
		m_ManaLabel.text=costexp.ToString();
	}
	/// <summary>
	/// Cost is the level times 1000 up to 10, times 1200 up to 20, and times 1500 up to 29: level
	/// 12 costs 14400.
	/// </summary>
	private int calcExp(){
		int ret =0;
		if( level < 11 ){
			ret = level * 1000;
		}else if ( level < 21 ){
			ret = level * 1200;
		}else if ( level < 30 ){
			ret = level * 1500;
		}
		return ret;
	}
}
