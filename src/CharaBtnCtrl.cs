/*
 * Drives one supporter summon button, picked by m_CharaBtnNo, in the battle HUD. Start reads the
 * slot's cost, sprite and production time from GlobalDataManager, hides the button when the list
 * has no such slot, and turns the production time into a cooldown counted in FixedUpdate steps.
 * Each FixedUpdate advances the counter, fills the progress bar, compares BattleManager's mana
 * with the cost and switches the button's look by changing sprite depths. OnClick spends mana,
 * restarts the cooldown and hands this button to SpawnerSupporter.
 */
using UnityEngine;

public class CharaBtnCtrl : MonoBehaviour
{
	public UIProgressBar m_pregressBar;
	public UIButton m_charaBtn;
	public UILabel m_ProductCostLabel;
	public UILabel m_ManaLabel;
	public UISprite m_ManaSprite;
	public UISprite m_BackGround;
	public UISprite m_FlameSprite;		/// Mana回復ゲージ
	public UISprite m_ShadowSprite;		/// 使用不可の所を黒く

	public BattleManager m_BattleManager;
	private SpawnerSupporter m_SpawnerSupporter;
	private int m_CharaProductCost;

	/// <summary>
	/// True while BattleManager's current mana covers the cost; refreshed every FixedUpdate.
	/// </summary>
	private bool m_isProductCostOver;
	public float m_waitingTime;
	/// <summary>
	/// False from a successful click until the counter passes m_waitingTime; only then can the
	/// button enable again.
	/// </summary>
	private bool m_isPregressComplate = true;
	
	private int m_depthOrg_ProductCostLabel;
	private int m_depthOrg_ManaLabel;
	private int m_depthOrg_ManaSprite;
	private int m_depthOrg_BackGround;

	public int m_CharaBtnNo;
	private bool m_isCharaBtnEnabled;

	private System.Collections.Generic.List<GlobalDataManager.SupporterCharInfo> m_CharaInfoList;

	public int m_FlameCounter;

	// ========================================================================
	// @name "Function"
	// ========================================================================
	void Start()
	{
		m_FlameCounter = 0;
		m_charaBtn.disabledColor = new Color (255, 255, 255);
		m_charaBtn.isEnabled = false;
		
		m_ProductCostLabel.enabled = false;
		m_pregressBar.enabled = false;
		m_ManaLabel.enabled = false;
		m_ManaSprite.enabled = false;
		m_BackGround.enabled = false;
		m_pregressBar.gameObject.SetActive (false);
		
		// The original depths are saved so that enableBtnDisp can restore the normal layering
		// after dimmed or cooling states change it.
		m_depthOrg_ProductCostLabel		= m_ProductCostLabel.depth;
		m_depthOrg_ManaLabel			= m_ManaLabel.depth;
		m_depthOrg_ManaSprite			= m_ManaSprite.depth;
		m_depthOrg_BackGround			= m_BackGround.depth;
		
		m_SpawnerSupporter	= GameObject.Find("SupporterObject").GetComponent<SpawnerSupporter>();
		m_BattleManager		= GameObject.Find("BattleManager").GetComponent<BattleManager>();

		m_CharaInfoList = MonoSingleton<GlobalDataManager>.Instance.getSupporterCharaInfo();

		// Without an entry for this slot, the button is hidden, and the early return leaves
		// m_isCharaBtnEnabled false.
		if (m_CharaInfoList.Count <= m_CharaBtnNo) {
			gameObject.SetActive (false);
			return;
		}

		m_CharaProductCost = m_CharaInfoList[m_CharaBtnNo].nowProductCost;
		m_ProductCostLabel.text = m_CharaProductCost.ToString();

		m_isCharaBtnEnabled = m_CharaInfoList[m_CharaBtnNo].isCharaBtnEnabled;

		if (m_isCharaBtnEnabled) {
			m_BackGround.enabled = true;

			m_charaBtn.normalSprite = m_CharaInfoList[m_CharaBtnNo].ItemSpriteName;
			float chara_ProductTime = m_CharaInfoList[m_CharaBtnNo].CharaProductTime;

			// For example, a production time of 600 and pwCharaProductSpeedLv 3 give 600 - 2 * 8 =
			// 584. Because 600 is over 420, treCharaProductSpeed 10 then removes (int)6.0 = 6,
			// leaving 578. Anything under 120 is raised to 120.
			m_waitingTime = chara_ProductTime - (GlobalDataManager.gSaveGameData.pwCharaProductSpeedLv - 1) * 8.0f;	//味方召喚クールタイム減少

			if (chara_ProductTime >420)
				m_waitingTime	-= (int)(GlobalDataManager.gSaveGameData.treCharaProductSpeed*0.6f);
			if (m_waitingTime <120)
				m_waitingTime = 120;
			
			m_BackGround.depth	= m_depthOrg_BackGround - 3;
			m_ProductCostLabel.depth 	= m_depthOrg_BackGround - 2;
			m_ManaLabel.depth			= m_depthOrg_BackGround - 1;
			m_ManaSprite.depth 			= m_depthOrg_BackGround - 1;
			
			m_ProductCostLabel.enabled = true;
			m_ManaLabel.enabled = true;
			m_ManaSprite.enabled = true;
			m_pregressBar.enabled = false;
		} else {
			m_BackGround.enabled = true;
			m_BackGround.transform.localScale = new Vector3 (1.05f, 1.05f, 1.0f);
			m_FlameSprite.gameObject.SetActive(false);
		}
	}

	void FixedUpdate()
	{
		if (m_isCharaBtnEnabled)
		{
			// The counter keeps running after completion and wraps here again, but the bar is
			// hidden by then.
			if(m_FlameCounter > m_waitingTime)
			{
				m_FlameCounter = 0;
				m_isPregressComplate = true;
			}
			
			// m_waitingTime is a float, so this divides as floats; for example, 289 of 578 gives
			// 0.5.
			m_pregressBar.value = m_FlameCounter/m_waitingTime;
			
			if(m_BattleManager.getNowMana() >= m_CharaProductCost)
			{
				m_isProductCostOver = true;
			}
			else
			{
				m_isProductCostOver = false;
			}
			isBtnEnableCheck();
		}
		
		m_FlameCounter++;
	}
	
	private void isBtnEnableCheck()
	{
		// During cooldown neither branch runs, which keeps the progress look that OnClick or
		// BtnReset set.
		if(m_isPregressComplate && m_isProductCostOver)
		{
			enableBtnDisp();
		}
		else if(m_isPregressComplate)
		{
			disEnableBtnDisp();
		}
	}
	
	private void enableBtnDisp()
	{
		m_charaBtn.isEnabled 		= true;
		m_pregressBar.enabled 		= false;
		m_ProductCostLabel.enabled 	= true;
		m_BackGround.depth			= m_depthOrg_BackGround;
		m_ProductCostLabel.depth	= m_depthOrg_ProductCostLabel;
		m_ManaLabel.depth			= m_depthOrg_ManaLabel;
		m_ManaSprite.depth 			= m_depthOrg_ManaSprite;
		m_pregressBar.gameObject.SetActive (false);
	}
	
	private void disEnableBtnDisp()
	{
		m_charaBtn.isEnabled = false;
		m_pregressBar.enabled = false;
		m_ProductCostLabel.enabled 	= true;
		m_BackGround.depth			= m_depthOrg_BackGround - 3;
		m_ProductCostLabel.depth 	= m_depthOrg_BackGround - 2;
		m_ManaLabel.depth			= m_depthOrg_BackGround - 1;
		m_ManaSprite.depth 			= m_depthOrg_BackGround - 2;
		m_pregressBar.gameObject.SetActive (false);
	}
	
	
	private void progressingBtnDisp()
	{
		m_charaBtn.isEnabled = false;
		m_pregressBar.enabled = true;
		m_ProductCostLabel.enabled 	= true;
		m_BackGround.depth			= m_depthOrg_BackGround - 3;
		m_ProductCostLabel.depth 	= 0;
		m_ManaLabel.depth			= 0;
		m_ManaSprite.depth 			= 0;
		m_pregressBar.gameObject.SetActive (true);
	}

	public void OnClick()
	{
		if(!m_isPregressComplate)
		{
			return;
		}
		
		if(!m_isProductCostOver)
		{
			return;
		}
		
		// The click is ignored once the supporter count is above the allowed maximum.
		if(MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter > MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountMax)
		{
			return;
		}

		// The tutorial moves from step 3 to step 4 here, before the mana check, so it advances
		// even if the spend below fails.
		if(PlayerPrefs.GetInt("FirstStageTutorial_No",0) == 3){
			PlayerPrefs.SetInt("FirstStageTutorial_No",4);
		}

		// The cooldown restarts and the spawner is notified only when BattleManager accepts the
		// spend; otherwise only the refusal sound plays.
		if(m_BattleManager.isDecrimentNowMana(m_CharaProductCost))
		{
			m_charaBtn.isEnabled	= false;
			m_isPregressComplate	= false;
			m_isProductCostOver 	= false;
			m_FlameCounter			= 0;
			progressingBtnDisp();

			m_SpawnerSupporter.selectBtn(gameObject);
			MonoSingleton<SoundManager>.Instance.PlaySE((int)SoundNumberManager.SE.RECV_OK);
		}
		else
		{
			MonoSingleton<SoundManager>.Instance.PlaySE((int)SoundNumberManager.SE.RECV_NG);
		}
	}
	
	/// <summary>
	/// Marks the cooldown as finished but shows the progress look. The next FixedUpdate replaces it
	/// with the enabled or dimmed look, depending on mana.
	/// </summary>
	public void BtnReset(){
		m_charaBtn.isEnabled	= false;
		m_isPregressComplate	= true;
		m_isProductCostOver 	= false;
		m_FlameCounter			= 0;
		progressingBtnDisp();
	}
}
