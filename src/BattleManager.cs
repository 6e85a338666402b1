/*
 * Runs the battle scene's life economy and battle-wide state. Start reads upgrade and castle
 * values from the save data and derives the starting cap, level-up cost and charge rate. It then
 * lets ItemUse apply the speed and max-life items on top. Each frame, Update refills life through
 * ManaChargeUpdate, toggles the level-up button, refreshes the label and sets Time.timeScale from
 * the frame rate. Other components spend life through isDecrimentNowMana and add it through
 * addEnemyDeadExp, and setBattleContinue revives a battle by resetting units, sound, items and
 * shared GlobalDataManager flags before forcing the maximum life level.
 */
using System;
using UnityEngine;

/// <summary>
/// 戦闘画面内の管理をするクラス
/// </summary>
public class BattleManager : MonoBehaviour 
{
	/// <summary>
	/// Levels run from 1 up to this value. Update and ClickPowerUpBtn stop offering level-ups once
	/// m_nowLevel reaches it, and ManaMaxMode jumps straight to it.
	/// </summary>
	private const int MANACHARGE_MAXLEVEL = 8;						// ライフチャージの最大Lv

	// Inspectorから調節できるようにUnity側で指定している変数
	public GlobalDataManager.BGMLIST	m_BattleBGM;										// バトル内で再生するBGM

	public UILabel						m_ManaLabelNow;					// 所持ライフ表示ラベル
	public UILabel 						m_CharaApperCountLbl;			// キャラの出現数表示ラベル
	public UIButton						m_PowerUpBtn;					// ライフレベリングボタン
	public UISprite						m_MaskSprite;					// ライフレベルアップボタンが押せないとき表示されるマスク
	public GameObject					m_ManaEffect;					// ライフレベルアップボタンのまわりのエフェクト
	public GameObject					m_Background;					// 燃料タンクの背景

	public int							m_InitManaMax;					// ライフ最大値初期値
	public int							m_LevelManaLimit;				// 現在のライフ最大値
	public int							m_LevelManaChengeInit;			// Lvアップに必要なライフの初期値
	public int							m_LevelManaChengeNow;			// Lvアップに必要なライフの現在値

	SceneManager						m_SceneManager;					// シーン管理を司る

	public UILabel						m_LevelLabel;					// Lv表示ラベル

	public UILabel						m_ProductCostLabe;				// Lvアップに必要なライフ表示ラベル

	// 計算用
	public float 						m_NowMana;						// 現在のライフ
	/// <summary>
	/// Starting at 1 makes the (m_nowLevel - 1) term in ManaChargeUpdate add nothing until the
	/// first level-up.
	/// </summary>
	public int							m_nowLevel			= 1;		// 現在のLv	m_ManaLevelupChargeSpeedに係わるので1にしといてください
	float 								m_ManaLevelupChargeSpeed	= 0.3f;	// Lvごとのライフ回復速度加算値

	int 								m_isCharaSlowCount;				// キャラクターのスロー特性に掛かっている数
	int									m_SlowLoopCount;				// スロウを一回しか呼ばないためのフラグ

	GameObject m_enemyCatle;	// 敵城
	CastleSupporterCtrl m_CastleSuppoter;	// 味方城

	public float						m_treManaChargeSpeed;			// 城によるライフ回復速度

	int									m_treManaMaxRate	= 20;		// 城によるライフ最大値ボーナスの倍率

	public float						m_pwManaChargeSpeedLv;			// 強化によるライフ回復速度

	/// <summary>
	/// ItemUse replaces this with 3 or 1.5. Update and setBattleContinue copy it into
	/// Time.timeScale whenever the frame rate allows.
	/// </summary>
	float 								m_SpeedUpContinue	= 1.5f;		// ゲーム速度
	CannonController					m_UICannonBtn;


	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		// Update measures the frame rate from unscaledDeltaTime, so at this target it normally
		// stays above the 20 threshold and runs at full game speed.
		Application.targetFrameRate = 30;
		// 戦闘開始時間の記録
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.BattleTime = Time.time;

		// Lvラベル初期値入力し
		m_LevelLabel.text = "Lv." + m_nowLevel.ToString ();

		// 所持ライフの最大値計算代入
		m_InitManaMax = GlobalDataManager.gSaveGameData.ManaMaxInit 
							* GlobalDataManager.gSaveGameData.pwManaMaxLv ;

		// 所持ライフ回復速度計算代入
		m_pwManaChargeSpeedLv = GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv
									* GlobalDataManager.gSaveGameData.ManaChargeSpeedLvAmount;

		// ライフレベルアップ計算用代入
		m_LevelManaChengeInit =  GlobalDataManager.gSaveGameData.ManaChargeLevelupPoint + (GlobalDataManager.gSaveGameData.pwManaMaxLv - 1) * 15;

		// Lvアップに必要なライフ表示
		m_ProductCostLabe.text = m_LevelManaChengeInit.ToString ();

		// バトル画面へ行ったら BGMを再生
		string BGML = GlobalDataManager.BGM_GlobalName[m_BattleBGM];
		MonoSingleton<SoundManager>.Instance.PlayBGM(BGML);
		// キャラクター初期化
		MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountSupporter = 0;
		MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountEnemy = 0;
		// ライフレベルアップボタンの稼働状態について
		m_PowerUpBtn.enabled = false;
		// ライフレベルアップボタンにかぶしてるマスクを有効にする
		m_MaskSprite.gameObject.SetActive(true);
		// ライフレベルアップボタンのまわりのエフェクトを無効にする
		m_ManaEffect.SetActive(false);

		// 今選択したステージの過去クリア履歴によって街にあるアイテムを隠す
		ItemSetting();

		// 城オブジェクトの取得
		m_enemyCatle = GameObject.Find ("CastleEnemy");
		m_CastleSuppoter = GameObject.Find ("CastleSuppoter").GetComponent<CastleSupporterCtrl>();

		// 味方キャラ参戦数ラベル初期化
		m_CharaApperCountLbl.text = string.Empty ;

		// ライフ最大値の計算
		m_LevelManaLimit = m_InitManaMax / 2 * m_nowLevel + m_InitManaMax;
		// With m_InitManaMax 100 at level 1, the cap is 100 / 2 * 1 + 100 = 150, and the first
		// level-up costs exactly m_LevelManaChengeInit; later costs come from ManaLevelupCalc.
		// ItemUse must run after these lines, because ManaMaxMode overwrites both values.
		m_LevelManaChengeNow = m_LevelManaChengeInit * m_nowLevel;


		// 今から戦う戦闘のアイテム使っているかの処理
		ItemUse();


		// 城によるライフ回復速度
		m_treManaChargeSpeed = GlobalDataManager.gSaveGameData.treManaChargeSpeed;

		// インスタンスのキャッシュ
		m_UICannonBtn = GameObject.Find("UICannonBtn").GetComponent<CannonController>();
		// m_SceneManager is cached last, so OnApplicationPause checks it for null and shows no
		// pause menu if the app pauses before this point.
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
	}

	/// <summary>
	/// Update
	/// </summary>
	void Update()
	{
		// ライフ回復処理更新
		ManaChargeUpdate ();
		// When life reaches the cost at the maximum level, neither branch touches the button, so
		// it keeps the off state left by ClickPowerUpBtn or ManaMaxMode. Below the cost, the
		// button is switched off again every frame.
		if ( m_NowMana >= m_LevelManaChengeNow )
		{
			// ライフが必要値に溜まっていると
			if ( m_nowLevel < MANACHARGE_MAXLEVEL )
			{
				// ライフレベルが最大値に到達していないなら ライフレベルがUPできるよ
				PowerupBtnOn();
			}
		}
		else
		{
			// ライフが足りないので無理
			PowerupBtnOff();
		}

		// ライフ表示
		m_ManaLabelNow.text = ((int)m_NowMana) + "/" + m_LevelManaLimit + " ";

		// 戦闘処理時
		if (MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg == false && !MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg)
		{
			// もろもろの数値
			float FpsDown = 10f;
			float FpsUp = 20f;
			float SlowFps = 0.5f;

			// フレームレートに応じたゲーム速度制限
			if ( 1f / Time.unscaledDeltaTime < FpsDown )
			{
				// The rate uses unscaled time, so the speed chosen here does not change its own
				// measurement. A 0.08 s frame is 12.5 fps, which is not below 10 but is below 20,
				// so time runs at 1.0; a 0.05 s frame (20 fps) gets m_SpeedUpContinue.
				Time.timeScale = SlowFps;
			}
			else if( 1f / Time.unscaledDeltaTime < FpsUp )
			{
				Time.timeScale = 1.0f;
			}
			else
			{
				Time.timeScale = m_SpeedUpContinue;
			}
		}
	}


	/// <summary>
	/// ライフ自動回復処理
	/// </summary>
	void ManaChargeUpdate()
	{
		// (回復初期値＋強化分＋Lv分＋城分) * deltaTime 
		m_NowMana += ((0.1f + m_pwManaChargeSpeedLv + (m_nowLevel - 1) * ( m_ManaLevelupChargeSpeed + GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv * 0.001f ) * GlobalDataManager.gSaveGameData.pwManaChargeSpeedLv * Time.deltaTime) * 60 + m_treManaChargeSpeed ) * Time.deltaTime ;

		// The bracket is a per-second rate before the outer deltaTime. At level 1 the level term
		// is zero, so with m_pwManaChargeSpeedLv 0.2 and no castle speed it gives (0.1 + 0.2) * 60
		// = 18 life per second. The level term is also multiplied by deltaTime inside the bracket.
		// Clamping holds life at or below the cap whatever the frame length.
		if (m_NowMana > m_LevelManaLimit)
		{m_NowMana = m_LevelManaLimit;}
	}


	/// <summary>
	/// ライフLv UPボタン押下時
	/// </summary>
	public void ClickPowerUpBtn()
	{
		// Lvアップ
		if (m_nowLevel 	< MANACHARGE_MAXLEVEL
		&&  m_NowMana 	>= m_LevelManaChengeNow )
		{
			// ライフ割り振り値
			{m_NowMana -= m_LevelManaChengeNow;}

			// ライフLvアップ
			{m_nowLevel++;}

			// ボタン無効化
			m_PowerUpBtn.enabled = false;
			// マスク有効
			m_MaskSprite.gameObject.SetActive(true);

			// pwボタンエフェクト無効
			m_ManaEffect.SetActive(false);

			// ライフLv Up.音
			MonoSingleton<SoundManager>.Instance.PlaySE(7);

			// ライフ割り振り値
			m_ProductCostLabe.text = ManaLevelupCalc().ToString ();

			// ライフ上限値
			ManaPowerupAnimePlay();

			// m_nowLevel is already incremented here, so the cost label and this cap both use the
			// new level. For m_InitManaMax 100, level 2 gives 100 / 2 * 2 + 100 = 200 and level 8
			// gives 500. Integer division drops the half for odd values, so 101 behaves like 100
			// in the first term.
			m_LevelManaLimit = m_InitManaMax / 2 * m_nowLevel + m_InitManaMax ;

			// This is recomputed after the increment, so the next purchase is priced at the new
			// level.
			m_LevelManaChengeNow = ManaLevelupCalc();

			// Lvテキスト表示
			if(m_nowLevel < MANACHARGE_MAXLEVEL){
				m_LevelLabel.text = "Lv." + m_nowLevel.ToString ();
			}
			else
			{
				// Reaching the maximum hides the cost label and keeps the mask on and the effect
				// off, since Update never calls PowerupBtnOn again at this level.
				m_LevelLabel.text = "Lv.Max";

				m_ProductCostLabe.enabled = false;
				m_MaskSprite.gameObject.SetActive(true);
				m_ManaEffect.SetActive(false);

				// 最大Lv到達時の城によるボーナス
				int treManaMax = GlobalDataManager.gSaveGameData.treManaMax * m_treManaMaxRate ;
				// The castle bonus is added to the cap only here and in ManaMaxMode; for example,
				// treManaMax 3 adds 3 * 20 = 60.
				m_LevelManaLimit += treManaMax;
			}

			// 初戦のみチュートリアルが走るのでその判定
			{
				// A level-up moves the stored tutorial step from 7 to 8, while PowerupBtnOn moves
				// it from 6 to 7, so the two steps happen in that order. Any other stored value is
				// left unchanged.
				int Tornum = UnityEngine.PlayerPrefs.GetInt( "FirstStageTutorial_No", 0 ) ;
				if( Tornum == 7 )
				{
					// チュートリアル番号を変更 これで違うページが開かれる
					UnityEngine.PlayerPrefs.SetInt( "FirstStageTutorial_No", 8 ) ;
				}
			}
		}
		else
		{m_PowerUpBtn.enabled = false;}

		// 背景のエフェクト初期化
		m_Background.GetComponent<TweenScale>().enabled = false;
		// This runs on every click, including a refused one, so the background tween always stops
		// and its scale returns to normal.
		m_Background.transform.localScale = Vector3.one;
	}


	/// <summary>
	/// ライフLv Upに必要なライフ計算
	/// </summary>
	/// <returns>ライフのLv Upに必要なライフ</returns>
	int ManaLevelupCalc()
	{
		// With m_LevelManaChengeInit 100, level 2 and pwManaMaxLv 1, this gives 100 * (2 + 2 *
		// 0.008) = 201.6, and flooring to tens yields 200. The first cost set in Start skips this
		// rounding.
		float ManaLevelUpCost = m_LevelManaChengeInit * ( m_nowLevel + m_nowLevel * ( 0.008f * GlobalDataManager.gSaveGameData.pwManaMaxLv ) ) ;
		ManaLevelUpCost = Mathf.Floor(ManaLevelUpCost / 10f)*10f;

		return (int)ManaLevelUpCost;
	}


	/// <summary>
	/// ライフのLv Upボタン有効化
	/// </summary>
	void PowerupBtnOn()
	{
		// This is called every frame while life covers the cost, so the same values are set again
		// each frame. The tutorial step only ever moves from 6 to 7 here.
		m_PowerUpBtn.enabled = true;
		m_MaskSprite.gameObject.SetActive(false);

		m_ManaEffect.SetActive(true);
		m_Background.GetComponent<TweenScale>().enabled = true;

		{
			// チュートリアルの該当ページにいた場合数値を変更
			if( PlayerPrefs.GetInt( "FirstStageTutorial_No", 0 ) == 6 ) {PlayerPrefs.SetInt( "FirstStageTutorial_No", 7 );}
		}
	}

	/// <summary>
	/// ライフLv Upボタン無効化
	/// </summary>
	void PowerupBtnOff()
	{
		// The scale is reset because the tween enabled in PowerupBtnOn may have stopped partway
		// through.
		m_PowerUpBtn.enabled = false;
		m_MaskSprite.gameObject.SetActive(true);

		m_ManaEffect.SetActive(false);
		m_Background.GetComponent<TweenScale>().enabled = false;
		m_Background.transform.localScale = Vector3.one;
	}


	/// <summary>
	/// ライフLvUp演出
	/// </summary>
	void ManaPowerupAnimePlay()
	{
		// Restarts the label's scale tween, then sets its endpoints so it pulses between normal
		// and 1.2 size in a ping-pong loop until ManaLabelNowInit replaces it. Invoke counts
		// scaled game time, so at timeScale 3 the three-second reset arrives after about one real
		// second.
		TweenScale.Begin(m_ManaLabelNow.gameObject , 0.2f , Vector3.one);

			// 到達地点
			m_ManaLabelNow.gameObject.GetComponent<TweenScale>().from = Vector3.one;
			m_ManaLabelNow.gameObject.GetComponent<TweenScale>().to = new Vector3(1.2f,1.2f,1f);
			m_ManaLabelNow.gameObject.GetComponent<TweenScale>().style = UITweener.Style.PingPong;

		// 演出カラー
		m_ManaLabelNow.color = Color.yellow ;

		// 時間がたったら戻す
		Invoke("ManaLabelNowInit" , 3 );
	}

	/// <summary>
	/// ライフラベルイニシャライズ
	/// </summary>
	void ManaLabelNowInit()
	{
		// Tweens once from the current pulsing scale back to normal, which ends the ping-pong
		// loop.
		TweenScale.Begin(m_ManaLabelNow.gameObject , 0.4f , Vector3.one);

		// 到達地点
		m_ManaLabelNow.gameObject.GetComponent<TweenScale>().to = Vector3.one;
		m_ManaLabelNow.gameObject.GetComponent<TweenScale>().style = UITweener.Style.Once;

		// イニシャルカラー
		m_ManaLabelNow.color = Color.white ;
	}

	/// <summary>
	/// 現在所持しているライフ数を返却
	/// </summary>
	/// <returns>The now mana.</returns>
	public int getNowMana()
	{
		// Fractional life is truncated, so 12.9 reports as 12.
		return (int)m_NowMana;
	}


	/// <summary>
	/// 所持ライフを消費
	/// </summary>
	/// <returns><c>true</c>, if decriment now mana was ised, <c>false</c> otherwise.</returns>
	/// <param name="ProductCost">Product cost.</param>
	public bool isDecrimentNowMana( int ProductCost )
	{
		bool ret = false;

		// Spending succeeds only when the whole cost is covered. With 50.4 life, a cost of 50
		// leaves 0.4 and returns true, while a cost of 51 leaves life untouched and returns false.
		if( m_NowMana - ProductCost >= 0 )
		{
			m_NowMana -= ProductCost;
			ret = true;
		}

		return ret;
	}

	/// <summary>
	/// バトル中に発動できるアイテムの処理
	/// </summary>
	void ItemUse()
	{


		// Both branches store the chosen speed in m_SpeedUpContinue, so Update and
		// setBattleContinue restore the same speed later.
		if( MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.SpeedUp > 0 )
		{
			Time.timeScale = 3;
			m_SpeedUpContinue = 3f;
		}
		else
		{
			Time.timeScale = 1.5f;
			m_SpeedUpContinue = 1.5f;
		}

		// ライフMAXアイテムの使用状況によるやつ
		if ( MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.ManaMax > 0 )
		{
			ManaMaxMode();
		}

		if ( MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.AutoBattle > 0 )
		{
			// オートバトル 未実装
		}

	}

	/// <summary>
	/// ライフMAXモードの設定
	/// </summary>
	void ManaMaxMode()
	{
		// This is used both at battle start for the max-life item and by setBattleContinue. It
		// skips the level-up path, so no life is spent.
		m_nowLevel = MANACHARGE_MAXLEVEL ;
		m_LevelLabel.text = "Lv." + m_nowLevel.ToString();
		// For example, m_LevelManaChengeInit 130 gives a cost of 1248. At the maximum level this
		// cost is only compared in Update, where life below it switches the button off.
		m_LevelManaChengeNow = (int)(m_LevelManaChengeInit * 9.6f);

		// 城によるボーナス
		int treManaMax = GlobalDataManager.gSaveGameData.treManaMax * m_treManaMaxRate;

		// ライフの最大値
		m_LevelManaLimit = m_InitManaMax / 2 * m_nowLevel + m_InitManaMax + treManaMax ;
		
		// This replaces the numeric level text set a few lines above.
		m_LevelLabel.text = "Lv.Max";

		// ボタンを消しておこう
		m_ProductCostLabe.enabled = false;
		PowerupBtnOff();
	}

	/// <summary>
	/// 敵キャラ死亡時に追加になるライフ数計算
	/// </summary>
	/// <param name="ExpPoint">Exp point.</param>
	public void addEnemyDeadExp(int ExpPoint)
	{
		// 城による加算
		float treEnemyManaCost = (float)GlobalDataManager.gSaveGameData.treEnemyManaCost * 0.02f;
		// 強化による加算
		float pwEnemyManaCost = (float)(GlobalDataManager.gSaveGameData.pwEnemyManaCostLv - 1) * 0.07f;

		// treEnemyManaCost 5 and pwEnemyManaCostLv 3 give 0.1 + 0.14 + 1 = 1.24, so ExpPoint 50
		// adds 62 life and 6.2 score. An upgrade level of 1 adds no bonus.
		float BuffManaRate = treEnemyManaCost + pwEnemyManaCost + 1f;

		m_NowMana += (float)ExpPoint * BuffManaRate;
		// ライフ最大値を超えないように
		if ( m_NowMana >= m_LevelManaLimit )
		{
			// The score below uses the unclamped amount, so kills still score while life is full.
			m_NowMana = m_LevelManaLimit ;
		}
		// スコア処理を加算する
		MonoSingleton<GlobalDataManager>.Instance.g_ScoreEndless += (float)ExpPoint * BuffManaRate * 0.1f;
	}


	/// <summary>
	/// アイテムの配置状態の初期化
	/// </summary>
	void ItemSetting()
	{
		string currentStageName = GlobalDataManager.gSaveGameData.CurrentStageName;

		// Items are hidden only for a stage that has a saved entry and at least one clear, and
		// only when an "Items" object exists.
		if( MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey( currentStageName ) == false )
			return;

		int clearTimes = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[currentStageName].CurrentStageClearTimes;

		if( GameObject.Find("Items") == null ) return ;

		//해제 횟수가 1회 이상인 경우
		if( clearTimes > 0 && GameObject.Find("Items").GetComponentsInChildren<ItemUID>() != null )
		{
			ItemUID[] hideitem = GameObject.Find("Items").GetComponentsInChildren<ItemUID>();
			// Each child ItemUID whose uid is in the stage's saved PlacementItemUID list is
			// deactivated; a null list hides nothing.
			foreach( ItemUID item in hideitem )
			{
				// クリア履歴のあるステージだけ処理
				// 該当ステージ読み込み記録からアイテム位置状態を取り出し
				System.Collections.Generic.List<string> hideitemList = MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[currentStageName].PlacementItemUID;
				if(hideitemList != null){
				if( MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[currentStageName].PlacementItemUID.Contains( item.uid ) )
					item.gameObject.SetActive( false ) ;
				}
			}
		}
	}


	/// <summary>
	/// バトルのコンティニュー処理
	/// </summary>
	public void setBattleContinue()
	{
		// Enemies are moved back to their castle before every unit is re-enabled below, so the
		// battle resumes from a reset front.
		EnemyInitPos();
		// 止める
		MonoSingleton<SoundManager>.Instance.StopImmediately();
		MonoSingleton<SoundManager>.Instance.StopSE();

		// SE再生
		MonoSingleton<SoundManager>.Instance.PlaySE(0) ;

		// flags
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg =  false;

		string BGML = GlobalDataManager.BGM_GlobalName[m_BattleBGM];

		// start
		MonoSingleton<SoundManager>.Instance.PlayBGM(BGML);

		// This reactivates every CharaController under both tags, then resets the character
		// buttons.
		CharaAllEnable(true);

		CharaBtnReset();

		// 戻らなきゃいけないアイテムを戻したりする
		MonoSingleton<GlobalDataManager>.Instance.useItemPayment();

		// ライフMAX
		ManaMaxMode();

		m_UICannonBtn.FullCharge();
		// 城のコンティニュー処理
		m_CastleSuppoter.setCastleContinueMode();

		// 戦闘データ初期化
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.BattleTime = Time.time ;
		// Restarting BattleTime makes BattlePauseFinish measure its one-minute window from the
		// continue, not from the first start.
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg = false;
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg = false;
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg = false;

		// Restores the speed chosen by ItemUse; Update may still lower it when frames slow down.
		Time.timeScale = m_SpeedUpContinue;
	}

		/// <summary>
		/// 敵キャラを敵城の位置に戻す
		/// </summary>
		void EnemyInitPos()
		{
			// This relies on m_enemyCatle found in Start. Objects whose name contains
			// "EnamyCastleBase" stay where they are.
			var EnemyGObject = GameObject.FindGameObjectsWithTag("enemy");

			foreach (var enemy in EnemyGObject) 
			{
				if( ! enemy.name.Contains("EnamyCastleBase") )
					enemy.transform.position = m_enemyCatle.transform.position;
			}
		}


	/// <summary>
	/// 全キャラクタの有効状態を設定する
	/// </summary>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	public void CharaAllEnable( bool flg )
	{
		// タグによるキャラクタの探索
		var FirstGObject 	= GameObject.FindGameObjectsWithTag("supporter");
		// Only CharaController components are switched; tagged objects without one are skipped.
		var SecondGObject 	= GameObject.FindGameObjectsWithTag("enemy");

		// 味方キャラクタの動きに関する挙動
		foreach (var First in FirstGObject ) 
		{
			CharaController charaEnable = First.GetComponent<CharaController>();
			if (charaEnable == null) 
				continue;
			charaEnable.enabled = flg;
		}

		// 敵キャラクタの動きに関する挙動
		foreach (var Second in SecondGObject ) 
		{
			CharaController charaEnable = Second.GetComponent<CharaController>();
			if (charaEnable == null) 
				continue;
			charaEnable.enabled = flg;
		}
	}


	/// <summary>
	/// UIの戻し
	/// 味方キャラクタのアイコンをタグを使って探している
	/// </summary>
	public void CharaBtnReset()
	{
		// BtnReset is called on each object tagged "UIButton" that carries a CharaBtnCtrl.
		var ButtonGObject = GameObject.FindGameObjectsWithTag("UIButton");

		foreach (var btn in ButtonGObject) 
		{
			CharaBtnCtrl buttonReset = btn.GetComponent<CharaBtnCtrl>();
			if (buttonReset == null) 
				continue;
			buttonReset.BtnReset();
		}
	}
	
	
	/// <summary>
	/// アプリにポーズがかかったときの処理
	/// </summary>
	/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
	void OnApplicationPause(bool pauseStatus)
	{
		// ポーズかかった
		if (pauseStatus)
		{
			// Only pausing is handled. On resume nothing runs here, so the pause menu stays up
			// until it is closed.
			Debug.Log ("BattleManager：SceneBattlePause Disp" );

			// バトルが終了した場合と、ポーズ中はポーズを出さない
			if( MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg == false 
				&& ! MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg
				&& m_SceneManager != null)
			{
				// ポーズメニュー呼び出し
				m_SceneManager.ShowBaseSceneAdd( "SceneBattlePause" ) ;
			}
		}
	}
}
