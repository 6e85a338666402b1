/*
 * Closes a webview popup when its close button is clicked, first lifting the pause it was opened
 * under and then destroying the target object. Which pause is lifted depends on the menu and
 * webview modes copied from GlobalDataManager in Start.
 */
using UnityEngine;

//ウェブビュー画面でのGameObjectを削除

public class WebviewPopupClose : MonoBehaviour {
	public GameObject CloseObject;//閉じる対象オブジェクト

	private SceneManager sm;
	//オプション画面から起動か、裏画面呼び出しのウェブビュー画面からの起動か判定する用
	private GlobalDataManager.WebviewMode m_WebviewOpenMode;
	//メニュー画面のモード（オプション画面から起動の場合に使用）
	private GlobalDataManager.MenuMode m_MenuMode;

	/// <summary>
	/// The modes are copied once here, so a mode changed later while the popup is open is not seen
	/// by OnClick.
	/// </summary>
	void Start () {
		//現在起動しているのがオプション画面からか裏画面からかを保存
		m_WebviewOpenMode = MonoSingleton<GlobalDataManager>.Instance.g_WebviewMode;
		//メニュー画面のモードを確認
		m_MenuMode = MonoSingleton<GlobalDataManager>.Instance.g_MenuMode;
	}//Start_

	//右上のバツボタンをクリック時呼び出し
	private void OnClick()
	{
		//オプション画面から起動した場合はオプション用のボタン制御を呼ぶ
		if(m_MenuMode.Equals(GlobalDataManager.MenuMode.option))
		{
			switch(m_WebviewOpenMode)
			{
				//キャラマップからのウェブビューならポーズ状態を解除する
				case GlobalDataManager.WebviewMode.MAP_MODE:
					MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
					MonoSingleton<GlobalDataManager>.Instance.g_isScenAddDialogDispFlg = false;
					MonoSingleton<SceneManager>.Instance.UIButtonPauseCtrl(false);	//シーンマネージャのボタンポーズ解除
					break;

				// Stage mode and any other value share the option button unpause.
				case GlobalDataManager.WebviewMode.STAGE_MODE:
				default:
					MonoSingleton<SceneManager>.Instance.OptionButtonPauseCtrl(false);	//ステージ選択画面のボタンポーズ解除
					break;
			}
		}//end if
		else{
			//その他の画面からだったらメニュー用のボタン制御を呼ぶ
			MonoSingleton<SceneManager>.Instance.OptionButtonPauseCtrl(false);	//シーンマネージャのボタンポーズ解除
		}//end else

		Destroy(CloseObject);	//ターゲットのオブジェクトを破壊
	}//OnClick_
}//WebviewPopupClose_
