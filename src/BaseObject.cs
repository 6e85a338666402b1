using UnityEngine;

/// <summary>
/// 街マップのイベントで扱うオブジェクト（主人公、街の人、パネルなど）
/// 名前で ObjectManager から探され、タップされると自分のイベントを始める
/// </summary>
public class BaseObject : MonoBehaviour {

	/// <summary>
	/// タップされた時に始めるイベント名（空ならイベントなし）
	/// </summary>
	public string m_EventName = string.Empty;

	/// <summary>
	/// タップされた（MouseDragRaycaster から呼ばれる）
	/// イベント中でもテキストパネルの表示中（アイテム取得のメッセージなど）でもなければ、このオブジェクトを相手にしてイベントを始める
	/// </summary>
	public void ObjectTouchFlgSet( ) {
		EventManager evman = GameObject.Find( "System" ).GetComponent<EventManager>();
		if ( m_EventName == string.Empty || evman.isExecutingEvents() || evman.m_TextPanel.activeSelf ) {
			return;
		}
		evman.startEvent( evman.getEventIndexByName( m_EventName ), this );
	}

	/// <summary>
	/// 主人公に触れたら、触っている相手として主人公に知らせる（イベント中に振り向かせるため）
	/// </summary>
	void OnCollisionEnter2D( Collision2D col ) {
		PlayerMapController player = col.gameObject.GetComponent<PlayerMapController>();
		if ( player != null ) {
			player.addContactingObject( gameObject );
		}
	}

	/// <summary>
	/// イベントからのメッセージを受ける。処理中の間 true を返す
	/// </summary>
	public virtual bool updateMessage( string message, string[] parameters ) {
		return false;
	}
}
