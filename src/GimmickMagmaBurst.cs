using UnityEngine;
using System.Collections.Generic;

public class GimmickMagmaBurst : MonoBehaviour {

	/// <summary>
	/// 噴火のアニメーション
	/// </summary>
	public ParticleSystem m_MagmaBurstPlefabs;

	/// <summary>
	/// ダメージパーティクル
	/// </summary>
	public GameObject m_EffectDamageSprite;

	/// <summary>
	/// 爆発範囲内のオブジェクトのリスト
	/// </summary>
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();

	/// <summary>
	/// 爆発範囲内のオブジェクトのリスト
	/// </summary>
	protected List<Collider2D> m_SendDamageObjects = new List<Collider2D>();

	// ダメージ発生間隔
	public float m_DamageInterval = 1;

	// 攻撃力
	public int m_AttackPoint = 300;

	// 敵へのダメージ割合
	public float m_EnemyDmgRate = 0.5f;

	// ダメージ発生中かどうかフラグ
	private bool isDamageSendingFlg;

	// パラメータを生成する。
	GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam ();

	/// <summary>
	/// 爆発範囲内にはいっている場合、リストに格納する（敵、サポーターのみ）
	/// </summary>
	void OnTriggerStay2D( Collider2D col ){
		if(col.gameObject.tag == "enemy" || col.gameObject.tag == "supporter" ) { 
			// Stay and Enter add each collider once, so a unit is hit once a tick.
			if(!m_contactingObjects.Contains( col )){
				m_contactingObjects.Add( col );
			}
		}
	}

	/// <summary>
	/// 爆発範囲内にはいった場合、リストに格納する（敵、サポーターのみ）
	/// </summary>
	void OnTriggerEnter2D( Collider2D col ){
		if(col.gameObject.tag == "enemy" || col.gameObject.tag == "supporter" ) { 
			if(!m_contactingObjects.Contains( col )){
				m_contactingObjects.Add( col );
			}
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		m_EffectDamageSprite.GetComponent<ParticleSystem> ().Stop ();   
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// 攻撃の処理
		FireAttack ();
	}
	
	/// <summary>
	/// 爆発アタックの処理
	/// </summary>
	public void FireAttack () {

		// Damage is dealt once per m_DamageInterval; calls in between do nothing.
		if (isDamageSendingFlg) {
			return;
		}
		m_AttackParam.AbilityAttackRate = 0.0f;
		m_AttackParam.AbilityDefenceRate = 0.0f;
		m_AttackParam.AbilityProbability = 0.0f;
		m_AttackParam.CharaAbility = string.Empty;
		m_AttackParam.CharaType = GlobalDataManager.CHARATYPE_GIMMICK;
		
		foreach(Collider2D c in m_contactingObjects){
			if(c != null){
				if(c.gameObject.tag == "enemy"){
					// With the defaults an enemy takes 300 * 0.5 = 150 and a supporter 300 per
					// tick.
					m_AttackParam.AttackPoint = m_AttackPoint * m_EnemyDmgRate;
				}else{
					m_AttackParam.AttackPoint = m_AttackPoint;
				}
				c.gameObject.SendMessage ("ReceiveDamage", m_AttackParam,SendMessageOptions.DontRequireReceiver);

				// 送りました記録
				m_SendDamageObjects.Add(c);

				// ダメージ演出
				DamegeEffect(c);
			}
		}
		// リセット処理を呼び出し
		isDamageSendingFlg = true;
		// The list is kept until the reset, so units that left the area before it are still hit on
		// the next tick.
		Invoke ("reset", m_DamageInterval);
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	void reset () {
		// Units still inside are listed again by OnTriggerStay2D before the next tick.
		m_contactingObjects.Clear ();
		isDamageSendingFlg = false;
	}

	/// <summary>
	/// ダメージ演出
	/// </summary>
	void DamegeEffect(Collider2D co) {
		if (m_EffectDamageSprite == null) {
			return;
		}
		Vector3 cpo = co.transform.position;
		GameObject cpeffect = (GameObject)Instantiate (m_EffectDamageSprite, cpo, transform.rotation);
		// Parenting the effect to the unit makes it follow the unit for its 3 seconds.
		cpeffect.transform.parent = co.transform;
		Destroy (cpeffect, 3f);
	}

}
