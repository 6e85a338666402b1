/*
 * Runs the first-battle tutorial as numbered steps, with the current step saved in PlayerPrefs
 * under "FirstStageTutorial_No". FirstStageTutorialMode fills the message panel for the step and
 * sets its arrows, its collider, Time.timeScale, and whether a tap loads the next message. OnClick
 * increments and saves the step. Update rereads the saved step every frame and redraws the steps
 * that no tap on this panel leads into. Step 13 saves 14 and destroys the object, and Start
 * disables it when 14 or the tutorial-complete flag is already saved.
 */
using UnityEngine;

public class TutorialNaviCtrl : MonoBehaviour {

	public UILabel m_NaviLabel;
	public UISprite m_NaviInfoSprite;
	public UISprite m_CharaBtnArrowSprite;
	public UISprite m_ManaArroeSprite;
	public GameObject m_FingerNavi;
	public CannonController m_UICannonBtn;
	public UIButton m_PowerupBtn;
	public GameObject m_PowerupBtnArrowSprite;
	public GameObject m_NaviDispSprite;
	public UISprite m_BackSprite;
	
	private string m_JoinMonsterName;
	private bool m_isMonsterJoinMode;
	/// <summary>
	/// Working copy of the saved step; Update reloads it from PlayerPrefs each frame and OnClick
	/// writes it back.
	/// </summary>
	private int FirstStageTutorial_No;
	
	/// <summary>
	/// True means a tap draws the next step's message at once; false means a tap only closes the
	/// panel.
	/// </summary>
	private bool m_nextMsg;
	/// <summary>
	/// Shows the tap hint, but a tap still just closes the panel and saves the next step number.
	/// </summary>
	private bool m_nextArrowOnly;
	
	/// <summary>
	/// Set by each accepted tap so one message can't be advanced twice; steps drawn for a tap reset
	/// it.
	/// </summary>
	private bool m_OnceClick;
	
	private bool isTutorial_Complate;
	
	void Start () {
		// bool.Parse accepts only "true" or "false", ignoring case; the default makes a missing
		// key read as false.
		isTutorial_Complate = bool.Parse(PlayerPrefs.GetString("isTutorial_Complate", "false"));
		int howtoPlaystageNo = PlayerPrefs.GetInt("FirstStageTutorial_No", 0);
		
		// 14 is the value step 13 saves before destroying the object, so a finished sequence is
		// not restarted.
		if (isTutorial_Complate || howtoPlaystageNo >= 14)
		{
			gameObject.SetActive(false);
			return;
		}
			
		init();
		
		FirstStageTutorial_No = PlayerPrefs.GetInt("FirstStageTutorial_No", 0);
		FirstStageTutorialMode();
		TweenSet();
	}
	
	private void init()
	{	
		transform.localPosition = Vector3.zero;	
		
		m_NaviLabel.text = string.Empty;
		m_NaviDispSprite.SetActive(false);	
		m_NaviInfoSprite.gameObject.SetActive(false);	
		m_CharaBtnArrowSprite.gameObject.SetActive(false);
		m_ManaArroeSprite.gameObject.SetActive(false);
		m_FingerNavi.SetActive(false);
		
		m_PowerupBtnArrowSprite.SetActive(false);			
	}

	private void TweenSet()
	{
		// Begin ensures a TweenScale component exists; the lines below make it grow from zero to
		// full size over one second after a half-second delay.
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
		
		FirstStageTutorial_No = PlayerPrefs.GetInt("FirstStageTutorial_No", 0);
		// Steps 4, 7, 8 and 10 follow steps whose collider is off or whose tap only closes the
		// panel, so OnClick never draws them; they are redrawn here while saved.
		switch (FirstStageTutorial_No)
		{
			case 4:
			case 7:
			case 8:
			case 10:
				FirstStageTutorialMode();
				break;
				
			case 12: 
				// The closing message of step 12 appears after a five-second delay.
				Invoke("FirstStageTutorialMode", 5.0f);
				break;
				
			case 13:
				m_NaviDispSprite.SetActive(false);
				
				// Saving 14 before Destroy is what makes Start skip this object on later loads.
				FirstStageTutorial_No = 14;
				PlayerPrefs.SetInt("FirstStageTutorial_No", FirstStageTutorial_No);
				
				Destroy(gameObject);
				break;
		}

		// A join request from MonsterJoinMode causes the current step to be redrawn every frame
		// while the flag stays set.
		if (m_isMonsterJoinMode)
		{
			FirstStageTutorialMode();
		}
	}
	
	private void FirstStageTutorialMode()
	{
				
		transform.localPosition = Vector3.zero;	
		
		// Cleared only for step numbers without a case; the label is then empty, so the panel is
		// not switched on.
		bool isMsgSet = true;
		m_nextMsg = false;
		m_nextArrowOnly = false;
		
		m_NaviLabel.text = string.Empty;
		if (m_NaviInfoSprite != null)
		{
			m_NaviInfoSprite.gameObject.SetActive(false);	
		}
		
		switch (FirstStageTutorial_No) {
			case 0: 
			m_NaviLabel.text
				= "ルールは簡単！" + System.Environment.NewLine
					+ "モンスターを出撃して" + System.Environment.NewLine
					+ "敵の城を攻め落せば！" + System.Environment.NewLine
					+ "勝ちね！";
					
					// Steps 0–2 freeze the game with timeScale 0 and enable the collider so the
					// tap reaches OnClick, which sets timeScale back to 1 and draws the next
					// message.
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_nextMsg = true;
					Time.timeScale = 0;
					break;
				
				case 1: 
					m_NaviLabel.text
						= "この世界は重力があるの" + System.Environment.NewLine
							+ "高低差のある地形だから登ったり、" + System.Environment.NewLine
							+ "落ちたり、滑ったりするよ" + System.Environment.NewLine
							+ "気をつけてね！";
			
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_OnceClick = false;
					m_nextMsg = true;
					Time.timeScale = 0;
					break;
					
				case 2: 
					m_NaviLabel.text
						= "この数字が「マナ」よ！" + System.Environment.NewLine 
							+ "モンスターを出撃するときに必要な" + System.Environment.NewLine
							+ "パワーで自然に増えるの。" + System.Environment.NewLine 
							+ "モンスターごとにマナの量が違うからね。";
							
					m_ManaArroeSprite.gameObject.SetActive(true);	

					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_OnceClick = false;
					m_nextMsg = true;
					Time.timeScale = 0;
					break;
					
				case 3:
					m_NaviLabel.text
						= "このボタンでモンスターが" + System.Environment.NewLine
							+ "出撃するよ。" + System.Environment.NewLine
							+ "必要なマナは４０ね。"+ System.Environment.NewLine
							+ "溜まったらタップしてみて！";
							
					m_CharaBtnArrowSprite.gameObject.SetActive(true);
					m_ManaArroeSprite.gameObject.SetActive(false);
					// The collider is off and time runs again, so taps on the panel are not
					// received while the player uses the real monster button.
					gameObject.GetComponent<BoxCollider>().enabled = false;
					Time.timeScale = 1;
					break;
					
				case 4: 
					m_NaviLabel.text
						= "そうそう！いいね♪" + System.Environment.NewLine
							+ "その調子でどんどん出撃" + System.Environment.NewLine
							+ "させてね！";
					m_CharaBtnArrowSprite.gameObject.SetActive(false);
			
					m_OnceClick = false;
					gameObject.GetComponent<BoxCollider>().enabled = true;
					m_nextMsg = true;
					break;
			
				case 5: 
					m_NaviLabel.text
						= "画面はスワイプで移動、" + System.Environment.NewLine
							+ "ピンチイン・アウトで" + System.Environment.NewLine
							+ "拡大縮小もできるよ！";
			
					m_OnceClick = false;
					// m_nextMsg stays false, so the tap here closes the panel and saves 6; step 6
					// draws nothing, and step 7 is drawn by Update once 7 is saved.
					m_nextArrowOnly = true;
					gameObject.GetComponent<BoxCollider>().enabled = true;
					Time.timeScale = 0;
					break;
				case 6: 
					break;
					
				case 7:
						m_NaviLabel.text
							= "次はパワーアップね。" + System.Environment.NewLine
								+ "このボタンをタップすると" + System.Environment.NewLine
								+ "マナが溜まる速度がアップするよ" + System.Environment.NewLine
								+ "ボタンをタップして！";
			
						m_PowerupBtnArrowSprite.SetActive(true);	
						gameObject.GetComponent<BoxCollider>().enabled = false;
						break;
						
				case 8:
							m_NaviLabel.text
								= "そうそう！いいね♪" + System.Environment.NewLine
									+ "パワーアップすると" + System.Environment.NewLine
									+ "戦闘が有利になるから使ってね～";
						
							m_PowerupBtnArrowSprite.SetActive(false);
							gameObject.GetComponent<BoxCollider>().enabled = true;
							Time.timeScale = 0;
							
							m_OnceClick = false;
							m_nextArrowOnly = true;
						break;
						
				case 9:
						break;	
					
				case 10:
						m_NaviLabel.text 
							= "爆弾の発射準備ができたみたい。" + System.Environment.NewLine
								+ "引っ張ると軌跡が表示される" + System.Environment.NewLine
								+ "から狙って指を離して！";
							
						m_FingerNavi.gameObject.SetActive(true);
						gameObject.GetComponent<BoxCollider>().enabled = true;
						Time.timeScale = 0;
						
						m_OnceClick = false;
						m_nextArrowOnly = true;
						break;	
					
				case 11:
						break;
						
						
				case 12:
						m_NaviLabel.text = "オッケー♪" + System.Environment.NewLine
						 + "これで操作は分かったでしょ。" + System.Environment.NewLine
						 + "頑張ってね！" ;
						
						m_OnceClick = false;
						m_FingerNavi.gameObject.SetActive(false);
						gameObject.GetComponent<BoxCollider>().enabled = true;
						
						m_OnceClick = false;
						m_nextArrowOnly = true;
						break;
						
		default:
			isMsgSet = false;
			break;
		
		}
			
		// The tap hint appears only on steps that wait for a tap on this panel.
		if (m_NaviLabel.text != string.Empty && isMsgSet)
		{
			m_NaviDispSprite.SetActive(true);	
			
			if (m_nextMsg || m_nextArrowOnly)
			{
				m_NaviInfoSprite.gameObject.SetActive(true);	
			}
		}
	}
	
	/// <summary>
	/// Turns the power-up button and its collider back on and shows its arrow; either reference may
	/// be null.
	/// </summary>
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
	
	public bool MonsterJoinMode(string JoinMonsterName)
	{
		bool ret = false;
		// An empty name changes nothing and returns false.
		if (JoinMonsterName != string.Empty)
		{
			m_JoinMonsterName = JoinMonsterName;
			m_isMonsterJoinMode = true;
			ret = true;
		}
		
		return ret;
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
		
		// The step is saved before drawing, so the next Update reads the same new value.
		FirstStageTutorial_No++;
		PlayerPrefs.SetInt("FirstStageTutorial_No", FirstStageTutorial_No);

		m_OnceClick = true;
		
		// Undoes the freeze set when steps 0–2, 5, 8 or 10 were drawn.
		Time.timeScale = 1;
		if (m_nextMsg)
		{
			
			FirstStageTutorialMode();
		}
		else
		{
			gameObject.GetComponent<BoxCollider>().enabled = false;
			m_NaviDispSprite.SetActive(false);	
		}
	}
}
