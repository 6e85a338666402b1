/*
 * Runs the world-map and stage-select part of the first-play tutorial as numbered steps saved in
 * PlayerPrefs under "WorldMapNavi_No", a value shared by both modes of this component. In
 * WorldMapNavi mode, FirstStageTutorialMode draws a step; in StageSelectNabi mode,
 * StageSelectNabiMode does; Update rereads the saved step every frame and redraws chosen steps
 * with either method. BtnCtrlOn locks or releases the scene's UI buttons and the global pause and
 * dialog flags around each message. Step 11 releases them, saves the tutorial-complete flag that
 * the other tutorial classes check in Start, and destroys the object.
 */
using UnityEngine;

public class WorldMapNaviCtrl : MonoBehaviour {
	/// <summary>
	/// Selects which drawing method Start and OnClick use.
	/// </summary>
	public enum Mode
	{
		WorldMapNavi,
		StageSelectNabi
	}
	
	public UILabel m_NaviLabel;
	public UISprite m_NaviInfoSprite;
	public UISprite m_ArrowSprite1;
	public UISprite m_ArrowSprite2;
	public GameObject m_TutorialArrowSprite;
	public UIButton m_PowerupBtn;
	public GameObject m_PowerupBtnArrowSprite;
	public GameObject m_NaviDispSprite;
	public UISprite m_BackSprite;
	
	public UISprite m_JoinCharaSprite;

	
	private string m_JoinMonsterName;
	private bool m_isMonsterJoinMode;
	
	public Mode m_Mode;
	
	/// <summary>
	/// Local copy of the saved step, overwritten from PlayerPrefs on every Update.
	/// </summary>
	private int WorldMapNavi_No;
	
	/// <summary>
	/// When true, a tap draws the next step instead of only closing the panel.
	/// </summary>
	private bool m_nextMsg;
	/// <summary>
	/// While true, a tap that hides the message leaves the UI buttons locked. Steps 0, 3 and 8 clear it.
	/// </summary>
	private bool m_isBtnRockFlg = true;
	
	/// <summary>
	/// Set by each accepted tap and cleared again only when step 6 or OTHERADVISECLEAR is drawn.
	/// </summary>
	private bool m_OnceClick;
	private bool isTutorial_Complate;
	
	void Start()
	{
		// bool.Parse accepts only "true" or "false"; the default makes a missing key read as
		// false.
		isTutorial_Complate = bool.Parse(PlayerPrefs.GetString("isTutorial_Complate", "false"));
		if (isTutorial_Complate)
		{
			gameObject.SetActive(false);
			return;
		}
		
		WorldMapNavi_No = PlayerPrefs.GetInt("WorldMapNavi_No", 0);
		m_NaviLabel.text = string.Empty;
		m_NaviDispSprite.SetActive(false);
		
		if (m_NaviInfoSprite != null)
		{
			m_NaviInfoSprite.gameObject.SetActive(false);	
		}
		
		if (m_JoinCharaSprite != null)
		{
			m_JoinCharaSprite.gameObject.SetActive(false);
		}

		
		if (m_ArrowSprite1 != null)
		{
			m_ArrowSprite1.gameObject.SetActive(false);	
		}
		
		if (m_ArrowSprite2 != null)
		{
			m_ArrowSprite2.gameObject.SetActive(false);	
		}
		
		if (m_TutorialArrowSprite != null)
		{
			m_TutorialArrowSprite.SetActive(false);		
		}
		
		if (m_PowerupBtnArrowSprite != null)
		{
			m_PowerupBtnArrowSprite.SetActive(false);			
		}
		
		// WorldMapNavi mode also plays the scale-in tween; StageSelectNabi shows the panel at
		// once.
		switch (m_Mode)
		{
			case Mode.WorldMapNavi:
					FirstStageTutorialMode();
					TweenSet();
				
				break;
				
			case Mode.StageSelectNabi:
					m_NaviDispSprite.gameObject.SetActive(true);
					StageSelectNabiMode();
				break;
		}
			
		// When the saved step is NONE, init runs 0.2 s later, moving the object to the world
		// origin and setting the global pause flag.
		if (PlayerPrefs.GetInt("WorldMapNavi_No", 0) == (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.NONE) 
		{
			Invoke("init", 0.2f);	
		}
	}
	
	private void init()
	{
		// Uses world position, unlike the localPosition resets in the drawing method.
		transform.position = Vector3.zero;
		initDelay();
	}
	
	private void initDelay()
	{
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;
	}
	
	private void TweenSet()
	{
		TweenScale.Begin(gameObject, 2.0f, new Vector3(0, 0, 0));
		gameObject.GetComponent<TweenScale>().from = new Vector3(0, 0, 0);
		gameObject.GetComponent<TweenScale>().to = new Vector3(1.0f, 1.0f, 0);
		gameObject.GetComponent<TweenScale>().duration = 1.0f;
		gameObject.GetComponent<TweenScale>().delay = 0.5f;
	}
	
	void Update()
	{
		if (isTutorial_Complate)
		{
			return;	
		}
		
		WorldMapNavi_No = PlayerPrefs.GetInt("WorldMapNavi_No", 0);
		// The WORLDMAPNAVI_NUM values come from WorldMapNaviManager, and case labels must stay
		// distinct, so they can't equal 2, 5, 6, 10 or 11. Steps 2 and 10 are stage-select steps,
		// redrawn here whatever m_Mode is.
		switch (WorldMapNavi_No)
		{
			case 2: 
				StageSelectNabiMode();
				break;
				
			case 5: 
				FirstStageTutorialMode();
				break;
				
			case 6: 
			case (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.POWERUPNAVI: 
				FirstStageTutorialMode();
				break;
				
			case (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.OTHERADVISECLEAR: 
				FirstStageTutorialMode();
				break;
				
			case 10: 
				StageSelectNabiMode();
				break;
				
			case 11: 
				// Buttons and pause flags are released before Destroy, and the saved complete flag
				// makes Start disable this class from then on.
				m_NaviDispSprite.SetActive(false);
				BtnCtrlOn(false);
				
				PlayerPrefs.SetString("isTutorial_Complate", "true");
				
				Destroy(gameObject);
				break;
		}

		if (m_isMonsterJoinMode)
		{
			FirstStageTutorialMode();
		}
	}

	private void FirstStageTutorialMode()
	{
		//初回の世界地図での挙動のみ
		transform.localPosition = Vector3.zero;	
		
		bool isMsgSet = true;
		m_nextMsg = false;
		// Reset on every draw so that, by default, the closing tap leaves the UI locked.
		m_isBtnRockFlg = true;
		
		m_NaviLabel.text = string.Empty;
		if (m_NaviInfoSprite != null)
		{
			m_NaviInfoSprite.gameObject.SetActive(false);	
		}
		
		switch (WorldMapNavi_No) {
			case (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.NONE: 
					m_NaviLabel.text
						= "モンスターブレイクへようこそ！" + System.Environment.NewLine
							+ "初めに真ん中の" + System.Environment.NewLine
							+ "アイコンをタップしてね！";

					if (m_TutorialArrowSprite != null)
					{
						m_TutorialArrowSprite.SetActive(true);
					}
					
					// This step locks directly rather than through BtnCtrlOn, and BtnCtrlOn(true)
					// below sets the same flags again once the label is filled.
					MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl(true);
					MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;
					
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_isBtnRockFlg = false;
					break;
				
				case 3:
					m_NaviLabel.text
						= "あら、難しかった？"
							+ System.Environment.NewLine
							+ "必ず勝てるから" + System.Environment.NewLine
							+ "もう一回チャレンジしてみてね。" + System.Environment.NewLine
							+ "同じようにアイコンをタップよ！";
							
					if (m_TutorialArrowSprite != null)
					{
						m_TutorialArrowSprite.SetActive(true);
					}
										
					MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl(true);
					MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;
					
					// Rewinds the saved step to NONE after drawing, so the next tap saves NONE + 1
					// and the sequence continues as after the first prompt.
					WorldMapNavi_No = (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.NONE;
					PlayerPrefs.SetInt("WorldMapNavi_No", WorldMapNavi_No);
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_isBtnRockFlg = false;
					break;
				
				case 4: 
					// Step 4 only hides the map arrow; no panel is shown.
					if (m_TutorialArrowSprite != null)
					{
						m_TutorialArrowSprite.SetActive(false);
					}
					isMsgSet = false;
					break;
				
				case 5: 
					if (m_JoinCharaSprite != null
						&& !string.IsNullOrEmpty(m_JoinMonsterName))
					{
						m_JoinCharaSprite.spriteName = m_JoinMonsterName;
						m_JoinCharaSprite.gameObject.SetActive(true);
							
						m_NaviLabel.text
							= "新しいモンスターが" + System.Environment.NewLine
								+ "仲間になったわ！" + System.Environment.NewLine
								+ "モンスターは特性が違うから" + System.Environment.NewLine
								+ "上手に使い分けてね！";
					}
					else
					{
						// With no joined monster (none joined since this map was loaded) the step
						// jumps to 6 and is saved, so the next Update shows step 6. The label stays
						// empty, so the panel stays hidden even though isMsgSet is forced true below.
						WorldMapNavi_No = 6;
						PlayerPrefs.SetInt("WorldMapNavi_No", WorldMapNavi_No);
						isMsgSet = false;
					}
					
					// The tap on step 5 draws the next step right away because m_nextMsg is set.
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_nextMsg = true;
					isMsgSet = true;
					break;
					
				case 6: 
					m_NaviLabel.text
						= "ステージクリアおめでとう♪" + System.Environment.NewLine
							+ "次はパワーアップしてみよう。" + System.Environment.NewLine
							+ "右下のアイコンをタップして！";
					
					m_OnceClick = false;
					m_JoinCharaSprite.gameObject.SetActive(false);
					gameObject.GetComponent<BoxCollider>().enabled = true;
					break;
					
				case (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.POWERUPNAVI:
					// The panel's collider is off, so the player has to tap the power-up button
					// that this call enables.
					DelayPowerUpBtnEnabled();
					gameObject.GetComponent<BoxCollider>().enabled = false;
					
					break;
					
				case (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.OTHERADVISECLEAR:
					m_NaviLabel.text
						= "次はいよいよギミックステージね"
							+ System.Environment.NewLine
							+ System.Environment.NewLine
							+ "真ん中のアイコンをタップして！";
					
					m_OnceClick = false;
					
					if (m_TutorialArrowSprite != null)
					{
						m_TutorialArrowSprite.SetActive(true);
					}
					
					if (m_PowerupBtnArrowSprite != null)
					{
						m_PowerupBtnArrowSprite.SetActive(false);		
					}
								
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_isBtnRockFlg = false;
					break;
						
					
				// Any other step releases the buttons and pause flags and shows nothing.
				default: 
					isMsgSet = false;
					BtnCtrlOn(false);				
					break;
		}
		
		// A pending join overrides the step: after this draw, 5 is saved, so the next Update reads
		// 5 and draws the join message through case 5.
		if (m_isMonsterJoinMode)
		{
			m_isMonsterJoinMode = false;
			WorldMapNavi_No = 5;
			PlayerPrefs.SetInt("WorldMapNavi_No", WorldMapNavi_No);
		}
			
		// While a message is visible, the UI is locked; the tap hint marks steps that move on to
		// the next message.
		if (m_NaviLabel.text != string.Empty && isMsgSet)
		{
			BtnCtrlOn(true);
			
			m_NaviDispSprite.SetActive(true);	
			
			if (m_nextMsg && m_NaviInfoSprite != null)
			{
				m_NaviInfoSprite.gameObject.SetActive(true);	
			}
		}		
	}

	private void DelayPowerUpBtnEnabled()
	{
		if (m_PowerupBtn != null)
		{
			m_PowerupBtn.enabled = true;
			m_PowerupBtn.collider.enabled = true;
		}
		
		if (m_PowerupBtnArrowSprite != null)
		{
			m_PowerupBtnArrowSprite.SetActive(true);			
		}
	}


	public void StageSelectNabiMode()
	{
		// Like the world-map method, an empty label after the switch means nothing is shown.
		bool isMsgSet = true;
		m_NaviLabel.text = string.Empty;
		m_nextMsg = false;
		
		// Steps 1 and 9 wait for a tap that saves 2 or 10; steps 2 and 10 point arrow 2 at the
		// battle button and don't set m_nextMsg.
		switch (WorldMapNavi_No) {
			case 1: 
				if (m_ArrowSprite1 != null)
				{
					m_ArrowSprite1.gameObject.SetActive(true);
				}
					
				m_NaviLabel.text
					= "ステージを選択するわよ。" + System.Environment.NewLine
						+ "ここをタップして！";
				
				m_nextMsg = true;

				break;
				
			case 2: 
				m_NaviLabel.text
					= "準備はいい？" + System.Environment.NewLine
						+ "このボタンを押すと戦闘開始よ。" + System.Environment.NewLine
						+ "ここをタップして！";
				if (m_ArrowSprite1 != null)
				{
					m_ArrowSprite1.gameObject.SetActive(false);	
				}
				
				if (m_ArrowSprite2 != null)
				{
					m_ArrowSprite2.gameObject.SetActive(true);	
				}
				break;
				
			case 9: 
				if (m_ArrowSprite1 != null)
				{
					m_ArrowSprite1.gameObject.SetActive(true);	
				}
				
				if (m_ArrowSprite2 != null)
				{
					m_ArrowSprite2.gameObject.SetActive(false);	
				}
				
				m_NaviLabel.text
					= "次はギミックステージよ！"
						+ System.Environment.NewLine
						+ "同じようにステージを選択"
						+ System.Environment.NewLine
						+ "して進めればＯＫよ。";
				
				m_nextMsg = true;
			break;
			
			case 10: 
					if (m_ArrowSprite1 != null)
					{
						m_ArrowSprite1.gameObject.SetActive(false);	
					}
				
					if (m_ArrowSprite2 != null)
					{
						m_ArrowSprite2.gameObject.SetActive(true);	
					}
				
				
					m_NaviLabel.text
						= "頑張ってね♪";
					break;
				
				default: 
					isMsgSet = false;
					BtnCtrlOn(false);
					break;
		}
		
		if (m_NaviLabel.text != string.Empty && isMsgSet)
		{
			BtnCtrlOn(true);
			
			m_NaviDispSprite.SetActive(true);	
		}
		else
		{
			// init sets the pause flag back to true, so in the default case the flag ends true
			// even though BtnCtrlOn(false) cleared it just before.
			init();
			m_NaviDispSprite.SetActive(false);	
		}
	}
	
	public bool MonsterJoinMode(string JoinMonsterName)
	{
		bool ret = false;
		if (JoinMonsterName != string.Empty)
		{
			m_JoinMonsterName = JoinMonsterName;
			m_isMonsterJoinMode = true;
			ret = true;
		}
		
		return ret;
	}
	
	private void DelayClearArrow()
	{
		if (m_ArrowSprite1 != null)
		{
			m_ArrowSprite1.gameObject.SetActive(false);	
		}
	}
	
	/// <summary>
	/// Sets the scene's UI button pause, the local-dialog flag and the global pause flag all to the
	/// same value.
	/// </summary>
	private void BtnCtrlOn(bool flg)
	{
		MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl(flg);
		
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = flg;
		
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = flg;
	}
	
	/// <summary>
	/// クリック時のイベント
	/// </summary>
	void OnClick()
	{		
		if (m_OnceClick)
		{
			return;	
		}
		
		// The step is saved before drawing, so both drawing methods and the next Update see the
		// new number.
		WorldMapNavi_No++;
		PlayerPrefs.SetInt("WorldMapNavi_No", WorldMapNavi_No);
		
		m_OnceClick = true;
		
		if (m_Mode.Equals(Mode.WorldMapNavi))
		{		
			if (m_nextMsg)
			{
				FirstStageTutorialMode();
			}
			else
			{
				gameObject.GetComponent<BoxCollider>().enabled = false;
				m_NaviDispSprite.SetActive(false);	
				// Buttons stay locked after the panel closes unless the step just closed cleared
				// m_isBtnRockFlg.
				if (!m_isBtnRockFlg){
					BtnCtrlOn(false);
				}
			}
		}
		else
		{
			// In stage-select mode, a tap without m_nextMsg only advances the saved step; steps 2
			// and 10 are still redrawn by Update.
			if (m_nextMsg)
			{
				StageSelectNabiMode();
			}
		}
	}
}
