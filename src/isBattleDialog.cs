/*
 * Stage-start confirmation dialog. The caller fills its three labels through the setters. Either
 * button re-enables every UIButton tagged PopupButton1, reports true or false to m_parentObject,
 * and then destroys the dialog.
 */
using UnityEngine;

/// <summary>
/// ステージ開始の確認ダイアログ
/// はい・いいえの結果を m_parentObject の isBattleDialogResult(bool) に返して閉じる
/// </summary>
public class isBattleDialog : MonoBehaviour {

	public UILabel m_HeaderNameLabel;		// ステージ名
	public UILabel m_InfoLabel;				// ステージの説明
	public UILabel m_ActionPointLabel;		// 消費する行動力

	/// <summary>
	/// 結果を返す相手（StageInfoItem, EventStageItem）
	/// </summary>
	public GameObject m_parentObject;

	public void setHeaderNameLabel( string text ) {
		m_HeaderNameLabel.text = text;
	}

	public void setInfoLabel( string text ) {
		m_InfoLabel.text = text;
	}

	public void setActionPointLabel( string text ) {
		m_ActionPointLabel.text = text;
	}

	//「はい」ボタンが押された時呼ばれる
	public void YesBtn_OnClick( ) {
		Close( true );
	}

	//「いいえ」ボタンが押された時呼ばれる
	public void NoBtn_OnClick( ) {
		Close( false );
	}

	void Close( bool result ) {
		// 開く時に止めたステージ選択のボタンを戻す
		foreach ( GameObject popupbtn in GameObject.FindGameObjectsWithTag( "PopupButton1" ) ) {
			UIButton btn = popupbtn.GetComponent<UIButton>();
			if ( btn != null ) {
				btn.enabled = true;
				btn.collider.enabled = true;
			}
		}
		// SendMessage needs an isBattleDialogResult(bool) method on m_parentObject, or Unity logs
		// an error. The message goes out before Destroy, which only takes effect at the end of the
		// frame.
		m_parentObject.SendMessage( "isBattleDialogResult", result );
		Destroy( gameObject );
	}
}
