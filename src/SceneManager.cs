using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BackendlessAPI.Async;
using isotope;
/// <summary>
/// SceneAで行われる処理を記述するクラス
/// また、全てのシーン共通の上で動く処理もここに記載。
/// (例、ゲームスタート時にSceneBに移動して情報を更新しSceneERに遷移する)
/// </summary>
public class SceneManager : MonoSingleton<SceneManager> {

	public GameObject m_PlayerNamePanel;
	public float m_timeScale = 1.0f;

	/// <summary>
	/// Real seconds between action-point ticks, also the first delay. Each tick adds one point, so a
	/// full refill of N missing points takes N minutes.
	/// </summary>
	private float m_RecoveryTimer = 60.0f;//行動力回復までにない時間
	private float m_RecoveryTime;// realtimeSinceStartup of the next tick

	public override void OnInitialize( ) {
		Debug.Log( "SceneManager：OnInitialize" );
		// Keeps this controller alive across scene loads, so the recovery timer and pause handlers
		// outlive the map and battle scenes.
		DontDestroyOnLoad( gameObject );

	}

	void Start( ) {
		// Resets any speed left by a pause before play starts; a return from a battle is reset in
		// OnLevelWasLoaded, as this object outlives the levels.
		Time.timeScale = 1.0f;
		Debug.Log( "SceneManager：Start" );

		//全画面
		SA_Singleton<ImmersiveMode>.instance.EnableImmersiveMode( );

		//プレイヤー名のパネルを取得して非表示
		m_PlayerNamePanel = GameObject.Find( "PlayerNamePanel" );
		// Hidden until GameStart finds no completed save. GameStart uses this reference without a
		// null check.
		if ( m_PlayerNamePanel != null ) {
			m_PlayerNamePanel.transform.position = Vector3.zero;
			m_PlayerNamePanel.SetActive( false );
		}

		//BGMBGM停止
		MonoSingleton<SoundManager>.Instance.StopBGM( );

		//行動力回復のメソッドをよびだして発火
		m_RecoveryTime = Time.realtimeSinceStartup + m_RecoveryTimer;

		//基本的にデバック情報などは出さない
		bool DbDispHitFlg = MonoSingleton<GlobalDataManager>.Instance.g_DebugFlg;

		DialogManager.Instance.SetLabel( "Yes", "No", "Close" );

		// Subscribe before requesting the launch id, otherwise the callback could fire with no
		// handler attached.
		SA_Singleton<AndroidNotificationManager>.instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		SA_Singleton<AndroidNotificationManager>.instance.LocadAppLaunchNotificationId( );

		// Clears notices from an earlier session; the current point count is restored from the
		// launch id or from the save instead.
		SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications( );
		SA_Singleton<AndroidNotificationManager>.instance.HideAllNotifications( );

	}


	// The ticks are counted in real time, so a battle's speed (1.5 or 3) or a pause (0) does not
	// change the minute.
	void Update( ) {
		if ( Time.realtimeSinceStartup >= m_RecoveryTime ) {
			m_RecoveryTime += m_RecoveryTimer;
			ActionPointRecoveryAdd( );
		}
	}

	/// <summary>
	/// 行動力の回復処理
	/// </summary>
	private void ActionPointRecoveryAdd( ) {
		//現在の行動力が最大値より低い場合は+1する
		if ( GlobalDataManager.gSaveGameData.ActionPointNow < GlobalDataManager.gSaveGameData.ActionPointMax ) {
			// Never pushes past the maximum; a tick at full points does nothing.
			GlobalDataManager.gSaveGameData.ActionPointNow++;
		}
	}
	/// <summary>
	/// シーンロード
	/// </summary>
	void OnLevelWasLoaded( ) {
		// Resets any speed left by a battle (1.5 or 3) or by a pause; the battle scene sets its
		// speed again during the fade, after transBattleEndtoWorldMap has set 1.
		Time.timeScale = 1.0f;
		// The day's ticket, marked as sent on the server at login, is handed over in its dialog
		// when the world map opens after the first-start guide; DailyTicketGetBtn clears the flag.
		if ( Application.loadedLevelName == "worldmap" && MonoSingleton<GlobalDataManager>.Instance.isDailyTicketGet
			&& bool.Parse( PlayerPrefs.GetString( "isTutorial_Complate", "false" ) ) ) {
			ShowBaseSceneAdd( "SceneCommonGiftsDialog" );
		}
	}


	/// <summary>
	/// ゲームスタートボタン
	/// </summary>
	public void GameStart( ) {
		//プレイヤー名をまだ登録していない場合はプレイヤー名登録パネルを表示
		//そうでなければ都市マップに遷移

		if ( PlayerPrefs.GetString( "SaveGameDataComplated", "no" ) == "no" ) {
			// The "no" default means a first run, or any run before the save flag is written,
			// always shows the name panel.
			m_PlayerNamePanel.SetActive( true );
		} else {
			MonoSingleton<FadeManager>.Instance.LoadLevel( "worldmap", 1.0f );
		}
	}

	///<summary>
	///都市マップへ遷移する処理
	///</summary>
	public void ExitCityMap( ) {
		//プレイヤー名のパネルで入力された名前を保存 (the panel is the title's; it is gone in the city)
		if ( m_PlayerNamePanel != null ) {
			GlobalDataManager.gSaveGameData.PlayerName = m_PlayerNamePanel.GetComponentInChildren<UIInput>( ).value;
			MonoSingleton<GlobalDataManager>.Instance.AllDataSave( );
		}
		MonoSingleton<FadeManager>.Instance.LoadLevel( "worldmap", 1.0f );
	}

	/// <summary>
	/// エンディング終了後、ワールドマップを呼び出す
	/// </summary>
	public void transBattleEndtoWorldMap( ) {
		Time.timeScale = 1.0f;
		// The pause flag is cleared together with the time scale so battle logic and input resume
		// in step.
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;

		//効果音は全てとめて決定音を鳴らす
		MonoSingleton<SoundManager>.Instance.StopSE( );
		MonoSingleton<SoundManager>.Instance.PlaySE( 0 );

		//ずっとなってるのでBGMだけ止める
		MonoSingleton<SoundManager>.Instance.StopBGM();

		//BATTEL情報をリストア
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg = false;//戦闘画面を終了したのでFlgオフ
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg = false;//戦闘画面を終了したのでFlgオフ
		// Re-enables the buttons disabled while the battle result was shown.
		UIButtonPauseCtrl (false);

		// Battle data is reset before item use is charged and before the world map loads, so the
		// map never sees stale battle state.
		MonoSingleton<GlobalDataManager>.Instance.BattleDataRest( );//戦闘情報を初期化

		//バットルで使用したアイテム分は減らす
		MonoSingleton<GlobalDataManager>.Instance.useItemPayment();

		// The world map name is passed both as scene and as chapter, so its asset-bundle key must
		// equal the scene name.
		AssetBundleSceneDownload(AssetBundleReferenceManager.gSceneWorldMap,AssetBundleReferenceManager.gSceneWorldMap);

	}

	/// <summary>
	/// ポーズからの戦闘再開
	/// </summary>
	public void BattlePauseCancel( ) {
		// Resuming a battle runs at 1.5x, or 3x while a SpeedUp item is held, never at 1x.
		if ( MonoSingleton<GlobalDataManager>.Instance.g_UseItemList.SpeedUp > 0 ) {
			Time.timeScale = 3.0f;
		} else {
			Time.timeScale = 1.5f;
		}
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;

		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg = false;//戦闘画面を終了したのでFlgオフ
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg = false;//戦闘画面を終了したのでFlgオフ
		UIButtonPauseCtrl (false);
	}

	/// <summary>
	/// Same enable and disable rule as UIButtonPauseCtrl, but only for objects tagged "OptionBtn".
	/// </summary>
	public void OptionButtonPauseCtrl(bool isPause) {
		bool isButtonEnabled;

		if(isPause) {
			isButtonEnabled = false;
		} else {
			isButtonEnabled = true;

		}
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("OptionBtn");
		foreach (GameObject gameObject in gameObjects) {

			UIButton button = gameObject.GetComponent<UIButton>();

			if (button != null) {

				button.enabled = isButtonEnabled;
				button.collider.enabled = isButtonEnabled;

			}
		}
	}

	/// <summary>
	/// isPause true disables every "UIButton"-tagged button and its collider. MapMarkCtrl gets the
	/// same enabled value, so map marks stop taking touches too.
	/// </summary>
	public void UIButtonPauseCtrl (bool isPause) {
		bool isButtonEnabled;

		if(isPause) {
			isButtonEnabled = false;
		} else {
			isButtonEnabled = true;

		}
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("UIButton");
		foreach (GameObject gameObject in gameObjects) {

			UIButton button = gameObject.GetComponent<UIButton>();
			MapMarkCtrl markCtrl = gameObject.GetComponent<MapMarkCtrl>();

			if (button != null) {

				button.enabled = isButtonEnabled;
				button.collider.enabled = isButtonEnabled;

			}
			if(markCtrl != null) {

				markCtrl.setToutchEnable (isButtonEnabled);
			}
		}
	}

	/// <summary>
	/// ポーズ機能　ポップアップ表示の追加
	/// </summary>
	/// <param name="SceneName">表示するシーン</param>
	public void ShowPopupSceneAdd(string SceneName) {
		// Unlike ShowBaseSceneAdd, this leaves the buttons underneath enabled.
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;//ポーズフラグを立てる
		MonoSingleton<GlobalDataManager>.Instance.g_isScenAddDialogDispFlg = true;

		Application.LoadLevelAdditive(SceneName);
	}

	/// <summary>
	/// ポーズ機能　ポップアップ表示の追加
	/// </summary>
	/// <param name="SceneName">表示するシーン</param>
	public void ShowBaseSceneAdd(string SceneName) {
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;//ポーズフラグを立てる
		MonoSingleton<GlobalDataManager>.Instance.g_isScenAddDialogDispFlg = true;
		// Buttons must be disabled here so the base scene cannot take taps through the added
		// scene. ClosePopup re-enables them.
		UIButtonPauseCtrl (true);

		Application.LoadLevelAdditive(SceneName);
	}

	/// <summary>
	/// ポーズ機能　ポップアップ表示の追加　二重ポップアップ機能add非対応シーン向け
	/// </summary>
	/// <param name="SceneName">表示するシーン</param>
	public void ShowPopupSceneSecond(string SceneName) {
		// Sets neither the dialog flag nor the button lock, so ClosePopupSceneSecond only has to
		// clear the pause flag.
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = true;//ポーズフラグを立てる
		Application.LoadLevelAdditive(SceneName);
	}
	/// <summary>
	/// ポーズ機能　二重ポップアップ非対応アイテムの閉じる処理
	/// </summary>
	public void ClosePopupSceneSecond() {
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
	}

	void OnApplicationPause(bool pauseStatus) {

		if(pauseStatus) {
			
			Debug.Log( "SceneManager：バックグラウンド入ったよー" );
			MonoSingleton<GlobalDataManager>.Instance.AllDataSave( );
			// Stops ticks while in the background. Missed minutes are added back in one step by
			// ActionPointCale on resume.
			m_RecoveryTime = float.MaxValue;
			MonoSingleton<GlobalDataManager>.Instance.g_ApplicationPauseTime = Time.realtimeSinceStartup;
			// Wall-clock time is saved because realtimeSinceStartup does not survive the process
			// being killed. ActionPointCale needs this key to exist.
			PlayerPrefs.SetString( "saveTime", System.DateTime.Now.ToBinary( ).ToString( ) );


			//ローカルプッシュ通知の解除と設定
			//現在の設定を取得
			bool isDispData = Boolean.Parse(PlayerPrefs.GetString( "ActionPointLocalNotification", "true" ));
			// Number of points missing. Zero or less means full, so no notice is scheduled.
			int notificationTime = GlobalDataManager.gSaveGameData.ActionPointMax - GlobalDataManager.gSaveGameData.ActionPointNow;
			SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications( );
			if ( isDispData && notificationTime > 0 ) {
				// One minute per point. For example, 4 missing points give a delay of 4 × 60 =
				// 240.
				notificationTime = notificationTime * 60;//1時間回復ではなく1分回復の仕様なので時間をかけています
				int notificationId = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification( "モンブレ", "行動力が全回復しました！", notificationTime );
				// The id is kept so resume and launch can cancel this exact notice.
				PlayerPrefs.SetInt( "NotificationId", notificationId );
			}

		} else {

			Debug.Log( "SceneManager：バックグラウンドから戻ったよー" );
			// The quit check runs only on device builds; in the editor a missing user is ignored.
			if(
				Application.platform == RuntimePlatform.Android 
				|| Application.platform == RuntimePlatform.IPhonePlayer) {
				
			//画面を再度表示した時に使用情報セットに失敗していたらアプリケーション終了
			if(BackendlessAPI.Backendless.UserService.CurrentUser == null) {
				Application.Quit();
			}
			}
			int notificationId = PlayerPrefs.GetInt( "NotificationId" );
			SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( notificationId, true );
			SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications( );
			SA_Singleton<AndroidNotificationManager>.instance.HideAllNotifications( );

			// Runs after the notices are cleared so points are recomputed from the saved time, not
			// from a notice.
			ActionPointCale( );
		}
		
		// Runs on both pause and resume.
		TapjoyUnity.Tapjoy.GetCurrencyBalance();
	}

	private void OnNotificationIdLoaded( int notificationid ) {

		Debug.Log( "App was laucnhed with notification id: " + notificationid );
		// -1 means an ordinary launch. Any other id means the app was opened from the "fully
		// recovered" notice, so points are set straight to the maximum.
		if ( notificationid != -1 ) {
			GlobalDataManager.gSaveGameData.ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointMax;

		}

		int notificationId = PlayerPrefs.GetInt( "NotificationId" );
		SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification( notificationId, true );
	}


	void OnApplicationQuit( ) {
		MonoSingleton<GlobalDataManager>.Instance.AllDataSave( );
	}


	/// <summary>
	/// 戻ってきた時に行動力の計算をする
	/// </summary>
	private void ActionPointCale( ) {

		//保存してある時間文字列を元に日付型に戻す
		string rowTime = PlayerPrefs.GetString( "saveTime" );
		// Expects "saveTime" to have been written by a previous pause; an empty or missing value
		// makes Convert.ToInt64 throw.
		DateTime oldTime = DateTime.FromBinary( Convert.ToInt64( rowTime ) );

		//今現在の時間とアプリケーションをポーズした時間の差をとる
		TimeSpan diffTime = DateTime.Now - oldTime;

		//分単位のｚでも計算でるように変更にしました　行動力の回復が追いついてない
		//20140623
		int deff = (int)diffTime.TotalMinutes;
		// Leftover seconds do not count. A pause of 7 min 50 s adds 7 points, and the next tick
		// waits a full 60 s.
		int diffSec = diffTime.Seconds;

		int actionSum = GlobalDataManager.gSaveGameData.ActionPointNow + deff;

		// Clamped to the maximum. For example, now 5, max 10, 7 minutes away gives 12, which is
		// stored as 10.
		if ( actionSum >= GlobalDataManager.gSaveGameData.ActionPointMax ) {
			GlobalDataManager.gSaveGameData.ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointMax;

		} else {
			GlobalDataManager.gSaveGameData.ActionPointNow = GlobalDataManager.gSaveGameData.ActionPointNow + deff;
		}

		//行動力回復のメソッドをよびだして発火
		m_RecoveryTime = Time.realtimeSinceStartup + m_RecoveryTimer;
	}

	private void AutoFinish( ) {
		Application.Quit( );
	}

	/// ////////////////////////////////////////////////////////////////////////////////////
	//////////////////////////Button Action ////////////////////////////////////////////////

	/// <summary>
	/// スタートメニューに戻るボタン
	/// </summary>
	/// <param name="go">開いているポップアップ</param>

	public void ReturnBtn_onClick( GameObject go ) {
		TapjoyUnity.Tapjoy.GetCurrencyBalance();
		UIButtonPauseCtrl (false);
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
		// The popup object is destroyed only after input and the pause flag are restored.
		Destroy( go );
	}

	/// <summary>
	/// 開いているポップアップを閉じる処理
	/// </summary>
	/// <param name="go">開いているポップアップ</param>
	public void ClosePopup(GameObject go) {
		UIButtonPauseCtrl (false);
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;

		//UIの再描画
		MonoSingleton<GlobalDataManager>.Instance.g_isScenAddDialogDispFlg = false;
		// The dialog flag is cleared here but not in ReturnBtn_onClick.
		Destroy(go);
	}
	/// <summary>
	/// シーン移行前の準備をする
	/// AssetBundle管理クラスで指定されているURLを引き出して必要な場合はダウンロード処理してからシーンに移行する
	/// </summary>
	/// <param name="SceneName"></param>
	/// <param name="ChapterName"></param>
	public void AssetBundleSceneDownload(string SceneName,string ChapterName) {
		Dictionary<string, string> LoadValue = new Dictionary<string, string>();
		LoadValue.Add("SceneName",SceneName);
		LoadValue.Add("ChapterName",ChapterName);
		
		//アセットバンドルを使用する場合はダウンロード
		if(AssetBundleReferenceManager.gAssetBundleUseMode){
			// The arguments are swapped to match AssetBundleSceneLoad's (chapter, scene) order.
			StartCoroutine(AssetBundleSceneLoad (ChapterName,SceneName));
		}else{
			MonoSingleton<FadeManager>.Instance.LoadLevel (SceneName, 1.0f);
		}
	}

	/// <summary>
	/// ダウンロード処理が終わったらシーンを移行する
	/// </summary>
	/// <returns>The scene load.</returns>
	/// <param name="AssetBundleChapterName">Asset bundle chapter name.</param>
	/// <param name="SceneName">Scene name.</param>
	private IEnumerator  AssetBundleSceneLoad(string AssetBundleChapterName,string SceneName) {
		AssetBundleContainer container = null;
		AssetBundleManageData data = AssetBundleManager.GetManageData(true);
		
		// AssetBundleファイルの作成が無効の場合は処理しない
		if ((data) && data.notUseBundleOnEditor) {
			// Editor setting that skips bundles: the scene loads directly, the same as when bundle
			// mode is off.
			MonoSingleton<FadeManager>.Instance.LoadLevel (SceneName, 1.0f);
			yield break;
		} else {
			//今ChapterName格納時にアセットバンドルと完全一致してないと失敗する仕組みになっている
			string keyName = AssetBundleChapterName;

			AssetBundleReferenceManager.AssetBundleRef abRef;
			
			// The chapter name must match a registered key exactly. If it doesn't, no scene loads
			// and nothing is logged.
			if (AssetBundleReferenceManager.dictAssetBundleRefs.TryGetValue (keyName,out abRef)) {
				
				container = AssetBundleManager.Instance.LoadBundleFromCacheOrDownloadAsync (abRef.url, abRef.version);
				// AssetBundleのダウンロード待ち
				while (container.IsReady == false) {
					// Waits one frame per check until the cache or download finishes.
					yield return 0;
				}
				//ダウンロードエラー
				if (container.IsError == true) {
					Debug.LogError (container.ErrorMsg);
					// On error the current scene stays loaded; the error is only logged.
					yield break;
				}

				MonoSingleton<FadeManager>.Instance.LoadLevel (SceneName, 1.0f);
			}
		}
	}
}
