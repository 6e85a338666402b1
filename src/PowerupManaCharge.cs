/*
 * Runs the mana charge speed upgrade button, with a free tutorial step. When the stored navi step
 * "PoweupNavi_No" equals POWSPEUPGUIDE, a click raises the level without spending TotalExpNow and
 * moves the step on by one. After that, clicks follow the paid path used by the other upgrade
 * buttons: check the total, deduct, increment the saved and local levels, flash and reprice.
 */
using UnityEngine;

public class PowerupManaCharge : MonoBehaviour {
	private UILabel m_levelLabel;
	private UILabel m_ManaLabel;
	private UILabel	m_PowerUpLabel;
	private TweenAlpha	m_FlashSprite;

	/// <summary>
	/// Mirror of pwManaChargeSpeedLv, raised alongside it on both the free and the paid path.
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

		level = GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv;
		CostExp = calcExp();
		
		disp( CostExp );
	}
	
	public void OnClick(){

		// If the key has never been saved, the step reads as NONE.
		int powerupNo = PlayerPrefs.GetInt("PoweupNavi_No",(int)PowerupNaviManager.POWERNAVI_NUM.NONE);
		if( powerupNo == (int)PowerupNaviManager.POWERNAVI_NUM.POWSPEUPGUIDE ) {
	
			// The tutorial grant skips the TotalExpNow check and deduction entirely.
			GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv++;
			level++;
		
			m_FlashSprite.ResetToBeginning();
			m_FlashSprite.enabled = true;
			m_FlashSprite.PlayForward();
			
			CostExp = calcExp();
			
			disp( CostExp );
			
			// Moving the step past POWSPEUPGUIDE sends every later click into the paid branch, so
			// the free upgrade happens once per tutorial run.
			powerupNo = (int)PowerupNaviManager.POWERNAVI_NUM.POWSPEUPGUIDE + 1;
			PlayerPrefs.SetInt("PoweupNavi_No", powerupNo);
		}
		else if( GlobalDataManager.gSaveGameData.TotalExpNow - CostExp >= 0 ) {
			GlobalDataManager.gSaveGameData.TotalExpNow -= CostExp;
			GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv++;
			level++;

			m_FlashSprite.ResetToBeginning();
			m_FlashSprite.enabled = true;
			m_FlashSprite.PlayForward();

			CostExp = calcExp();

			disp( CostExp );
		}
		else{
			//Not enough mana
			return;
		}
	}

	private void disp(int  costexp ){
		// Above level 29 the button and the PowerUpLabel are hidden and the label reads "Lv.Max".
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
	/// For example, level 8 costs 8000, level 20 costs 24000 and level 29 costs 43500; level 30 and
	/// above returns 0.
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
