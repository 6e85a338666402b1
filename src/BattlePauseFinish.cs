/*
 * Drives the battle pause dialog and its stop-battle flow. Start fills the dialog through init,
 * freezes the game with Time.timeScale 0 and the shared pause flag, and records the whole seconds
 * elapsed since GlobalDataManager's BattleTime. The stop button swaps in Yes/No buttons and,
 * within 60 seconds, marks the stage's action points for refund. Yes applies the refund, unpauses,
 * clears battle data, repays items and loads the world map, while No returns the dialog to its
 * first state.
 */
using UnityEngine;

/// <summary>
/// 戦闘ポーズボックス　戦闘中止
/// </summary>
public class BattlePauseFinish : MonoBehaviour
{
	public UILabel			m_PauseInfoLabel ;						// ポーズラベル
	public GameObject		m_CloseObject;							// 閉じる対象

	SceneManager			m_SceneManager;							// シーン管理者
	public GameObject		m_Btnworldmap ;
	public GameObject		m_YesBtn ;
	public GameObject		m_NoBtn ;

	/// <summary>
	/// Debug用
	/// </summary>
	private string m_DispDebugTimeText = string.Empty ;

	private string time;
	
	private bool m_OneMinuteFlg ;

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// モード設定
		init();

		// ゲーム止める
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;
		Time.timeScale = 0;

		// 経過時間

		time =  ( Time.time - MonoSingleton<GlobalDataManager>.Instance.g_BattleData.BattleTime ).ToString( "f0" ) ;
		
		// テスト表示
		if (m_PauseInfoLabel != null && MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg == true) 
		{
			// init has already run before this text is built, so it appears only once
			// NoBtn_OnClick calls init again.
			m_DispDebugTimeText = "(経過時間:" + time ;
		}

		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
	}


	/// <summary>
	/// ポーズ画面の初期表示
	/// </summary>
	void init()
	{
		m_PauseInfoLabel.text = 
			  "戦闘を中止する場合は"	+System.Environment.NewLine
			+ "「戦闘中止」ボタンを押してください。" + System.Environment.NewLine
			+ "スタートから１分以内の場合は行動力が戻ります。"
			+ System.Environment.NewLine
			+ m_DispDebugTimeText;



		// ボタン表示設定
		m_Btnworldmap.SetActive( true );
		m_YesBtn.SetActive(false);
		m_NoBtn.SetActive(false);

		// 分処理フラグ設定
		m_OneMinuteFlg = false;
	}

	/// <summary>
	/// Yes/Noモードに設定
	/// </summary>
	void setYesNoMode()
	{
		// ボタン表示設定
		m_Btnworldmap.SetActive( false );
		m_YesBtn.SetActive(true);
		m_NoBtn.SetActive(true);
	}


	/// <summary>
	/// 戦闘中止ボタンが押されたとき
	/// </summary>
	public void BattleEndBtn_OnClick()
	{
		// time holds seconds rounded by "f0", so 59.6 s is stored as "60" and still counts as
		// within the minute.
		if ( int.Parse( time ) <= 60f )
		{
			m_PauseInfoLabel.text = "本当に戦闘を中止しますか？" + System.Environment.NewLine
				+ "使用・取得したアイテムは破棄されます。"
				+ System.Environment.NewLine + System.Environment.NewLine + "スタートから１分以内のため、行動力が戻ります。" ;
			
			// The flag is kept until Yes is pressed; choosing No runs init, which clears it.
			m_OneMinuteFlg = true ;
		}
		else
		{
			m_PauseInfoLabel.text = "本当に戦闘を中止しますか？" + System.Environment.NewLine + "使用・取得したアイテムは破棄されます。" ;
		}

		setYesNoMode();

	}
	
	
	/// <summary>
	/// 「YES」ボタンが押されたとき
	/// </summary>
	public void YesBtn_OnClick()
	{

		if (m_OneMinuteFlg)
		{
			// 行動力を返す処理
			{GlobalDataManager.gSaveGameData.ActionPointNow 
						+= MonoSingleton<GlobalDataManager>.Instance.g_BattleData.TargetStageActionPoint;

			// 所持行動力が規定値を超えたら 所持量＝最大
			if ( GlobalDataManager.gSaveGameData.ActionPointNow >  GlobalDataManager.gSaveGameData.ActionPointMax)
			{
				// For example, ActionPointNow 28 plus a stage cost of 5 with ActionPointMax 30
				// ends at 30.
				GlobalDataManager.gSaveGameData.ActionPointNow 
							= GlobalDataManager.gSaveGameData.ActionPointMax;
			}


			// This is zeroed after the refund, so the same stage cost is not returned again from
			// this data.
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.TargetStageActionPoint = 0;}
		}


		// ポーズ解除
		Time.timeScale = 1.0f;
		// SE再生
		MonoSingleton<SoundManager>.Instance.PlaySE(0) ;
		// ポーズフラグ解除
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
		// バトルシーンの時のbgmを流さない。
		MonoSingleton<GlobalDataManager>.Instance.g_isLocalDialogDispFlg = true;

		MonoSingleton<SoundManager>.Instance.StopBGM();
		m_SceneManager.UIButtonPauseCtrl(false);
		// ポーズフラグ解除
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
		
		
		// 戦闘データを引き継がせない処理
		MonoSingleton<GlobalDataManager>.Instance.BattleDataRest();
		MonoSingleton<GlobalDataManager>.Instance.useItemPayment();
		MonoSingleton<SceneManager>.Instance.AssetBundleSceneDownload( AssetBundleReferenceManager.gSceneWorldMap , AssetBundleReferenceManager.gSceneWorldMap );
		Destroy(m_CloseObject);
	}


	/// <summary>
	/// 「NO」ボタンが押された場合「YES」「NO」のボタンを非表示にして「戦闘中止・キャンセル」ボタンを表示する。
	/// </summary>
	public void NoBtn_OnClick()
	{
		init();
	}

}
