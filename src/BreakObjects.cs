using UnityEngine;
using System.Collections;

public class BreakObjects : MonoBehaviour {
	
	public bool isHP_FirstShow;							//HPバー表示

	public float posX_Margine;			// 攻撃時のCS揺れ
	public float posY_Margine;			// 攻撃時のCS揺れ

	[Range(100, 50000)]
	public int m_BreakObjectsHP_Max;
	public int m_BreakObjectsHP_Now;

	public GameObject m_parentObject;			//本体リンク
	public GameObject m_BreakEffcts;			//破壊エフェクト
	public GameObject m_Canvas_Life;			//HPバー
	public CastleLife m_CastleLife;				//HPバー

	/////////////////////////////////////////////////////////////////////////////

	// Use this for initialization
	void Start () {
		m_BreakObjectsHP_Now		= m_BreakObjectsHP_Max;		//現在HP
		m_CastleLife.SetCastleLife(m_BreakObjectsHP_Max, m_BreakObjectsHP_Max);		//現在HP

		if(m_BreakEffcts != null)													//破壊エフェクト
			m_BreakEffcts.SetActive(false);

		//hp first show flag
		if(!isHP_FirstShow)
			m_Canvas_Life.SetActive(false);
	}

	///////////////////////////////////////////////////////////
	/// 攻撃処理用メソット..
	/// void ReceiveNockBack(float AttackPoint){...
	/// 攻撃時のアクション
	///////////////////////////////////////////////////////////
	public void ReceiveNockBack(float AttackPoint){
		if(!MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg)
			MonoSingleton<SoundManager>.Instance.PlaySE(8);

		// Damage only applies while HP is above zero, so hits landing after the object is broken
		// never push HP further negative.
		if (m_BreakObjectsHP_Now > 0)
			m_BreakObjectsHP_Now -= (int)AttackPoint;

		// The battle-complete check keeps the break effect and delayed destroy from running once
		// the battle has ended; HP then stays at or below zero with no effect. A hit while the
		// destroy is already pending breaks nothing again.
		if (m_BreakObjectsHP_Now <= 0 && !IsInvoking("DestroyObjects") && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
			m_BreakObjectsHP_Now = 0;
			breokenEffects();
		}

		// The HP bar is shown on the first hit even when isHP_FirstShow kept it hidden at start.
		m_Canvas_Life.SetActive(true);
		m_CastleLife.SetCastleLifeGradually(m_BreakObjectsHP_Now, m_BreakObjectsHP_Max);

		Hashtable	parameters = new Hashtable();
		parameters.Add("x",0.8);
		parameters.Add("y",0.2);
		parameters.Add("time",0.3);
		parameters.Add("islocal",true);

		iTween.ShakePosition(gameObject,parameters);
		// The shake lasts 0.3 seconds; resetting x at 0.31 seconds runs just after it ends, so any
		// leftover offset from the shake is cleared.
		Invoke("initPosition", 0.31f);
	}

	///////////////////////////////////////////////////////////
	/// 攻撃処理用メソット..
	/// void ReceiveDamage(GlobalDataManager.AttackParam AttackParam){...
	/// 攻撃時のアクション
	///////////////////////////////////////////////////////////
	public void ReceiveDamage(GlobalDataManager.AttackParam AttackParam){
		// Cannon-ball hits are ignored entirely: no sound, no damage and no shake.
		if(AttackParam.CharaType != "CannonBall") //大砲じゃない時
		ReceiveNockBack(AttackParam.AttackPoint);
	}

			
	///////////////////////////////////////////////////////////
	/// 攻撃処理用メソット..
	/// void initPosition(){...
	/// 位置を初期位置に戻す
	///////////////////////////////////////////////////////////
	private void initPosition(){
		// Only x is reset because the shake is applied in local space; y keeps whatever the shake
		// left.
		Vector3	pos = transform.localPosition;
		pos.x = 0;
		gameObject.transform.localPosition = pos;
    }

			
	///////////////////////////////////////////////////////////
	/// 攻撃処理用メソット..
	/// void breokenEffects(){...
	/// 攻撃時のアクション
	///////////////////////////////////////////////////////////
	private void breokenEffects(){
		if(m_BreakEffcts != null)													//破壊エフェクト
			m_BreakEffcts.SetActive(true);

		// The 1.5 second delay lets the break effect play before the parent, and this object with
		// it, is removed.
		Invoke("DestroyObjects", 1.5f);
		MonoSingleton<SoundManager>.Instance.PlaySE(12);
	}

			
	///////////////////////////////////////////////////////////
	/// 攻撃処理用メソット..
	/// void DestroyObjects(){..
	/// 消失処理
	///////////////////////////////////////////////////////////
	private void DestroyObjects(){
		Destroy(m_parentObject);
	}
}
