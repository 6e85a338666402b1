/*
 * A battlefield item that a supporter collects by touching it. The first touch records the item
 * name and its ItemUID in the battle data, plays the pickup animation, and flies the item toward
 * the top left of the screen while shrinking it. When the object is destroyed, GetItemDispSprite
 * is notified through ItemGet.
 */
using UnityEngine;

public class GimmickItemGet : MonoBehaviour {
	
	/// <summary>
	/// 取得したアイテム名
	/// </summary>
	[Multiline]
	public string m_ItemName;

	/// <summary>
	/// アイテムゲット時のエフェクト
	/// </summary>
	public GameObject m_EffectAnime;

	/// <summary>
	/// 取得した場合のアニメ
	/// </summary>
	public GameObject m_ItemPickupAnime;

	/// <summary>
	/// 取得したかどうかのフラグ
	/// </summary>
	bool m_isAcquired;

	GetItemDispSprite m_GetItemDispSprite;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// エフェクトを非表示に
		m_ItemPickupAnime.gameObject.SetActive (false);
		try {
			m_GetItemDispSprite = GameObject.Find ("GetItemDispSprite").GetComponent<GetItemDispSprite> ();
		} catch (System.Exception) {
			throw;
		}
	}

	/// <summary>
	/// オブジェクト登録時の処理
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter2D(Collider2D other) {
		if ( other.gameObject.tag == "supporter" && ! m_isAcquired ) { 
			m_isAcquired = true;

			// グローバルデータにアイテムを登録
			string uid = this.gameObject.GetComponent<ItemUID>().uid;
			// The UID check keeps the same item from being added to getItems twice in one battle.
			if(!MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItemsUid.Contains(uid)){
				MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItems.Add(m_ItemName);
				MonoSingleton<GlobalDataManager>.Instance.g_BattleData.getItemsUid.Add(uid);
			}
			
			Object.Destroy ( m_EffectAnime );

			// アニメーション表示
			m_ItemPickupAnime.gameObject.SetActive (true);
			Object.Destroy (m_ItemPickupAnime, 4f);

			// 取得対象の図形を移動して、さり気なく表示してみる
			// カメラの視点からワールド座標を逆算
			Vector3 itemgetpos = Camera.main.ViewportToWorldPoint( new Vector3(0.15f,0.9f,0));
			itemgetpos.z = 0f;
			iTween.MoveTo(this.gameObject,itemgetpos,3f);
			iTween.ScaleTo(this.gameObject,
			               iTween.Hash(
				"x",0,
				"y",0,
				"time",5f)
			               );
			
			// The item is destroyed at 2.5 s, before the 3 s move and the 5 s shrink finish.
			Object.Destroy(this.gameObject,2.5f);
		} 
	}

	void OnDestroy(){
		// ItemGet is called whenever this object is destroyed, not only after a pickup.
		if(m_GetItemDispSprite != null){
			m_GetItemDispSprite.ItemGet();
		}
	}
}
