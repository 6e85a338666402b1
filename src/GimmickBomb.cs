using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gimmick bomb class.
/// </summary>
public class GimmickBomb : MonoBehaviour {

	/// <summary>
	/// Hskのエフェクトオブジェクト
	/// </summary>
	public ParticleSystem m_EffectObj;

	/// <summary>
	/// 爆発エフェクトオブジェクト
	/// </summary>
	public GameObject m_DestryEffectObj;

	/// <summary>
	/// The m_ cannon ball sprite.
	/// </summary>
	public GameObject m_CannonBallSprite;

	/// <summary>
	/// 爆発までの時間
	/// </summary>
	public float m_LifeTime;

	/// <summary>
	/// The controller.
	/// </summary>
	CannonController controller;

	float m_CanonBallMassPitch;
	
	/// <summary>
	/// 爆発範囲内のオブジェクトのリスト
	/// </summary>
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	/// <summary>
	/// 攻撃力
	/// </summary>
	[Range(0, 20000)]
	public int m_AttackPoint = 100;
	
	/// <summary>
	/// 攻撃パラメータ
	/// </summary>
	GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam ();

	private static string ATTACKPARA_CHARATYPE = "CharaType";
	private static string ATTACKPARA_ABILITY = "CharaAbility";
	private static string ATTACKPARA_ATTACKPOINT = "AttackPoint";

	/// <summary>
	/// オブジェクトに接触した場合の処理.
	/// </summary>
	/// <param name="col">Col.</param>
	void OnCollisionEnter2D(Collision2D col){
		try {
			m_EffectObj.Stop();
		} catch (System.Exception) {}
	}
	
	/// <summary>
	/// 爆発範囲内にはいった場合、リストに格納する（敵のみ）
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D( Collider2D col ){
		// The castle is tagged enemy too but is left out by name, so the bomb never damages it.
		if(col.gameObject.tag == "enemy" && col.gameObject.name != "CastleEnemy") { 
			m_contactingObjects.Add( col );
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
		// エフェクトを非表示を設定
		m_DestryEffectObj.SetActive ( false );

		// Both timers start here: the explosion runs one second before the object is removed, so
		// m_LifeTime must be above 1 or the object goes before it bursts.
		Destroy(gameObject, m_LifeTime);
		Invoke ( "DestroyAnime",m_LifeTime - 1);

		// 爆弾コリジョンも調整
		GetComponent<CircleCollider2D>().radius = 4;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
	}
	
	/// <summary>
	/// 爆発アタックの処理
	/// </summary>
	public void BombAttack () {
		// Only colliders that entered before this call are hit; destroyed ones show as null and
		// are skipped.
		foreach(Collider2D c in m_contactingObjects){
			if(c != null){
				m_AttackParam.AttackPoint = m_AttackPoint;
				m_AttackParam.AbilityAttackRate = 0.0f;
				m_AttackParam.AbilityDefenceRate = 0.0f;
				m_AttackParam.AbilityProbability = 0.0f;
				m_AttackParam.CharaAbility = string.Empty;
				m_AttackParam.CharaType = "CannonBall";
				c.gameObject.SendMessage ("ReceiveDamage", m_AttackParam,SendMessageOptions.DontRequireReceiver);
			}
		}
		//爆発!!
		DestroyAnime();
	}

	/// <summary>
	/// Destroies the anime.
	/// </summary>
	void DestroyAnime () {
		m_CannonBallSprite.SetActive (false);
		string effectObj = "2D_Hit_06_Lv1";
		int lv = GlobalDataManager.gSaveGameData.pwBombAttackLv;
		// Effect tier follows the saved attack level: below 10 is Lv1, 10 to 19 is Lv2, 20 and
		// above is Lv3.
		if (lv >= 20) {
			effectObj = "2D_Hit_06_Lv3";
		} else if (lv >= 10) {
			effectObj = "2D_Hit_06_Lv2";
		}
		GameObject go = Instantiate (Resources.Load<GameObject> (effectObj), transform.position, Quaternion.identity) as GameObject;
		// The effect outlives the bomb and is removed on its own one second later.
		Destroy (go, 1f);

		Destroy ( gameObject );
	}

	/// <summary>
	/// Recives the switch status.
	/// </summary>
	/// <param name="OnOff">If set to <c>true</c> on off.</param>
	public void ReciveSwitchStatus(bool OnOff){
		Debug.Log ("ReciveSwitchStatus");
	}
}
