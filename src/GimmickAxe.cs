/*
 * Damages enemies and supporters that touch this trigger. OnTriggerEnter2D collects them, and on
 * the next Update each one gets a ReceiveDamage message before the list is emptied.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmickAxe : MonoBehaviour {
	
	/// <summary>
	/// 爆発範囲内のオブジェクトのリスト
	/// </summary>
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();

	/// <summary>
	/// 攻撃力
	/// </summary>
	public int m_AttackPoint = 300;

	// パラメータを生成する。
	GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam ();
	
	/// <summary>
	/// 爆発範囲内にはいった場合、リストに格納する（敵、サポーターのみ）
	/// </summary>
	void OnTriggerEnter2D( Collider2D col ){
		if(col.gameObject.tag == "enemy" || col.gameObject.tag == "supporter" ) { 
			m_contactingObjects.Add( col );
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		BombAttack();
		// Only OnTriggerEnter2D refills the list, so each unit is hit once per entry into the
		// trigger. Staying inside does not hit it again.
		m_contactingObjects.Clear ();
	}

	/// <summary>
	/// 爆発アタックの処理
	/// </summary>
	public void BombAttack () {
		m_AttackParam.AbilityAttackRate = 0.0f;
		m_AttackParam.AbilityDefenceRate = 0.0f;
		m_AttackParam.AbilityProbability = 0.0f;
		m_AttackParam.CharaAbility = string.Empty;
		m_AttackParam.CharaType = GlobalDataManager.CHARATYPE_GIMMICK;
		
		foreach(Collider2D c in m_contactingObjects){
			if(c != null){
				if(c.gameObject.tag == "enemy"){
					// Enemies take a tenth of m_AttackPoint: the default 300 gives enemies 30,
					// while supporters take the full 300.
					m_AttackParam.AttackPoint = m_AttackPoint * 0.1f;
				}else{
					m_AttackParam.AttackPoint = m_AttackPoint;
				}
				c.gameObject.SendMessage ("ReceiveDamage", m_AttackParam,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
