/*
 * A pickup on the city map that the player collects by clicking while touching it. Start hides it
 * when its ItemUID is already recorded for the current stage, and otherwise finds the Player and
 * the shared text panel of the System EventManager. GetItem adds the item to the saved inventory
 * and records its UID so it is not placed again. It also shows the message and freezes player
 * movement. onPressOkBtn, bound to the shared OK button, hides the panel, restores movement and
 * destroys the pickup.
 */
using UnityEngine;

public class GimmickCityItemGet : MonoBehaviour {
	
	/// <summary>
	/// 取得したアイテム名
	/// </summary>
	public string m_ThisItemName;

	/// <summary>
	/// 取得した場合のアニメ
	/// </summary>
	public GameObject m_ItemPickupAnime;

	public string m_DispText;

	/// <summary>
	/// OKボタン
	/// </summary>
	UIButton m_OkBtn;

	/// <summary>
	/// The event manager.
	/// </summary>
	EventManager m_EventManager;

	/// <summary>
	/// 一度取得したフラグ
	/// </summary>
	bool m_GetOnceFlg;

	/// <summary>
	/// とっさにぶつかっている状態を示す
	/// </summary>
	bool m_ContactingFlg;

	/// <summary>
	/// プレイヤーマップコントローラ
	/// </summary>
	PhysicPlayerBehaviour m_PlayerMapController;

	/// <summary>
	/// 破棄済みフラグ
	/// </summary>
	bool _isDestroy;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// 取得済みのアイテム（UniqueIDが現在のステージに記録済み）はマップに置かない
		string stageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		ItemUID itemUid = GetComponent<ItemUID>();
		// Items without an ItemUID component are always placed, since only a matching stored UID
		// hides them.
		if(itemUid != null && MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey(stageName)
			&& MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[stageName].PlacementItemUID.Contains(itemUid.uid)){
			this.gameObject.SetActive(false);
			return;
		}

		// プレイヤーを取得
		m_PlayerMapController = GameObject.Find("Player").GetComponent<PhysicPlayerBehaviour>();

		// アイテム取得アニメを非アクティブ化
		m_ItemPickupAnime.gameObject.SetActive (false);

		// イベントマネージャーを取得
		m_EventManager = GameObject.Find ("System").GetComponent<EventManager> ();

		// FindChild searches only direct children, so OkBtn must sit directly under the text panel
		// and OkBtnBackground directly under OkBtn.
		m_OkBtn = m_EventManager.m_TextPanel.transform.FindChild ("OkBtn").GetComponent<UIButton> ();
		m_OkBtn.transform.FindChild("OkBtnBackground").gameObject.SetActive(true);

		// The character-name frame is made fully transparent, so item messages show without a
		// speaker name.
		m_EventManager.m_TextPanel.transform.FindChild ("CharaNameFlame").GetComponent<UISprite> ().alpha = 0f;


	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {

		// アイテム取得
		if (Input.GetMouseButtonDown (0)) {
			// Any left click counts, wherever it lands. Only m_ContactingFlg ties the click to
			// this item, and m_GetOnceFlg blocks a second pickup.
			if(m_ContactingFlg){
				if (!m_GetOnceFlg) {
					GetItem ();	
				}
			}
		} 

	}

	/// <summary>
	/// Raises the ok button event.
	/// </summary>
	void onPressOkBtn () {
		m_EventManager.m_MessegeText.text = string.Empty;
		// テキストパネルを非表示
		m_EventManager.m_TextPanel.gameObject.SetActive (false);
		// This gives back the player movement that GetItem froze.
		m_PlayerMapController.setPlayerMoveFlgByCityItem(true);


		// アイテム自体を破棄
		if(!_isDestroy){
			// OnDestroy sets _isDestroy, so the delayed Destroy is skipped once this object is
			// already being destroyed.
			Object.Destroy (this.gameObject, 0.5f);
		}
	}

	/// <summary>
	/// オブジェクト登録時の処理
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D(Collider2D other) {
		// The player reference taken from the trigger replaces the one found by name in Start.
		if ( other.gameObject.tag == "Player" && !m_GetOnceFlg ) { 
			m_ContactingFlg = true;
			m_PlayerMapController = other.GetComponent<PhysicPlayerBehaviour>();
		}
	}
	
	/// <summary>
	/// オブジェクト登録解除時の処理
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerExit2D(Collider2D other) {
		// The flag is cleared when any collider leaves, not only the Player.
		m_ContactingFlg = false;
	}

	/// <summary>
	/// アイテムを取得
	/// </summary>
	void GetItem () {

		// テキストパネル表示
		m_EventManager.m_TextPanel.gameObject.SetActive (true);
		m_OkBtn.gameObject.SetActive (true);
		m_OkBtn.transform.FindChild("OkBtnBackground").gameObject.SetActive(true);
		// クリックイベント（OKボタンは他のアイテムや会話と共用なので、拾う時に付け直す）
		EventDelegate.Set (m_OkBtn.onClick, onPressOkBtn);
		m_PlayerMapController.setPlayerMoveFlgByCityItem(false);

		// アイテム獲得SE
		MonoSingleton<SoundManager>.Instance.PlaySE(11);
		
		// 保持データに足していく
		if(MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.ContainsKey(m_ThisItemName)){
			// An owned entry just gains one. A new entry starts with a count of 1, and its GetOder
			// is incremented once from its initial value.
			MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems[m_ThisItemName].RetentionNumber ++ ;
		}else{
			GlobalDataManager.OwnedItems newItem = new GlobalDataManager.OwnedItems();
			newItem.Name = m_ThisItemName;
			newItem.GetOder ++;
			newItem.RetentionNumber = 1;
			MonoSingleton<GlobalDataManager>.Instance.dictSaveOwnedItems.Add(m_ThisItemName,newItem);
		}

		// UniqueIDを使って、MapRoadから拾って、同時に消して置く
		// 現在のステージ情報を取得
		 string stageName = GlobalDataManager.gSaveGameData.CurrentStageName;
		// 対象となる Keyが存在する中で
		if(MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData.ContainsKey(stageName)){
			// The UID is recorded only when the stage already has saved map data and the UID is
			// not blank. Otherwise the item is placed again on the next load.
			if(this.gameObject.GetComponent<ItemUID>() != null && this.gameObject.GetComponent<ItemUID>().uid.Trim() != string.Empty){
				string itemUid = this.gameObject.GetComponent<ItemUID>().uid;
				MonoSingleton<GlobalDataManager>.Instance.dictSaveMapStageData[stageName].PlacementItemUID.Add(itemUid);

			}
		}
	
		// テキストの内容を書き換える
		m_EventManager.m_TextPanel.gameObject.SetActive (true);
		// The item's own message replaces the panel text; onPressOkBtn clears it again.
		m_EventManager.m_MessegeText.text = m_DispText;

		// アニメーション表示
		m_ItemPickupAnime.SetActive (true);
		// The pickup animation removes itself after 4 s, even if OK is never pressed.
		Object.Destroy (m_ItemPickupAnime, 4f);
		
		// アイテム取得フラグ
		m_GetOnceFlg = true;
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy(){
		_isDestroy = true;
	}
}
